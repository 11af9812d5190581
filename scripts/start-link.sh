#!/usr/bin/env bash
# Starts the Link program (Ixdalin.Link) on 127.0.0.1 with its stand-ins: two Sense devices (stubs/SenseDevice), the cloud
# (stubs/Cloud), the sign-in service (stubs/SignIn) and the PC's Wi-Fi (stubs/WlanApi settings), then prints the address.
# Usage: scripts/start-link.sh; Ctrl+C stops everything. The stand-ins' settings and output go to $LINK_RUN.
set -euo pipefail
cd "$(dirname "$0")/.."

LINK_PORT=${LINK_PORT:-5070}
CLOUD_PORT=${CLOUD_PORT:-5190}
SIGNIN_PORT=${SIGNIN_PORT:-5453}
LAN_DEVICE_PORT=${LAN_DEVICE_PORT:-5181}   # on the home network, linked to the installer's account
NEW_DEVICE_PORT=${NEW_DEVICE_PORT:-5182}   # new: only its set-up Wi-Fi is in range, so it is what the PC reaches when it joins that Wi-Fi
DISCOVERY_PORT=${DISCOVERY_PORT:-49153}    # where the LAN search goes; the new device listens on the next port, off the LAN
LINK_RUN=${LINK_RUN:-${TMPDIR:-/tmp}/ixdalin-link}
mkdir -p "$LINK_RUN"

for project in stubs/SenseDevice/SenseDevice.csproj stubs/Cloud/Cloud.csproj stubs/SignIn/SignIn.csproj Ixdalin.Link/Ixdalin.Link.csproj; do
  dotnet build "$project" -nologo -v q >"$LINK_RUN/build-$(basename "$project" .csproj).log" \
    || { echo "build of $project failed: see $LINK_RUN" >&2; exit 1; }
done

# The stand-ins' settings, taken from their own files: the cloud's installer and its Sense device (seen on the LAN),
# and a second Sense device that the cloud knows but no account holds yet.
python3 - "$LINK_RUN" "$CLOUD_PORT" "$LAN_DEVICE_PORT" "$NEW_DEVICE_PORT" "$DISCOVERY_PORT" <<'EOF'
import copy, json, sys
run, cloud_port, lan_port, new_port, discovery = sys.argv[1], int(sys.argv[2]), int(sys.argv[3]), int(sys.argv[4]), int(sys.argv[5])
cloud = json.load(open('stubs/Cloud/cloud.json'))
installer = next(u for u in cloud['Users'] if u.get('CompanyId'))
devices = json.load(open('stubs/SenseDevice/devices.json'))['Devices']
lan = next(d for d in devices if d['Type'] == 'SENSE')
lan.pop('JoinedNetwork', None)  # Link's devices report no Wi-Fi joined at start (the Sense app's seed joins its Sense to Home)
known = next(d for d in cloud['Devices'] if d['SerialNumber'] == lan['State']['constellation']['global']['serial']['value'])
known['Roles'] = {installer['Id']: 'owner'}
for info in known.get('NetworkInfos', []):
    info['ipAddress'] = f'127.0.0.1:{lan_port}'  # where the cloud knows the device on the home network
new = copy.deepcopy(lan)
new['Mac'] = '24:0A:C4:00:00:04'
glob = new['State']['constellation']['global']
glob['serial']['value'], glob['warranty']['value'], glob['device_name']['value'] = 'SN-SENSE-0004', 'W-100004', 'Sense'
added = copy.deepcopy(known)
added.update(Id='d1000000-0000-4000-8000-000000000004', SerialNumber='SN-SENSE-0004', WarrantyNumber='W-100004',
             MacAddress=new['Mac'], Roles={})
for info in added['NetworkInfos']:  # where it will be on the home Wi-Fi; seen only once linked to an account
    info.update(ipAddress=f'127.0.0.1:{new_port}', macAddress=new['Mac'], id='b1000000-0000-4000-8000-000000000004')
cloud['Devices'].append(added)
cloud['Url'] = f'http://127.0.0.1:{cloud_port}'
json.dump(cloud, open(f'{run}/cloud.json', 'w'), indent=1)
for name, device, port, listen in (('lan', lan, lan_port, discovery), ('new', new, new_port, discovery + 1)):
    device['Port'] = port
    json.dump({'ListenAddress': '127.0.0.1', 'DiscoveryPort': listen, 'Devices': [device]}, open(f'{run}/device-{name}.json', 'w'), indent=1)
json.dump([{'Id': u['Id'], 'Email': u['EmailAddress'], 'Name': f"{u['FirstName']} {u['LastName']}", 'Password': u['Password']}
           for u in cloud['Users']], open(f'{run}/users.json', 'w'), indent=1)
home = next(n for n in lan['Networks'] if n['ssid'] == 'Home')
json.dump({'Connected': 'Home', 'Networks': [
    {'Ssid': 'Home', 'Authentication': 'WPA2PSK', 'Key': home['password']},
    {'Ssid': 'Guest', 'Authentication': 'open'},
    {'Ssid': 'SENSE_' + glob['warranty']['value'], 'Authentication': 'open'}]}, open(f'{run}/wifi.json', 'w'), indent=1)
print(f"Sign in as {installer['EmailAddress']} / {installer['Password']}")
EOF

pids=()
trap 'for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done' EXIT
run() { # run NAME PROJECT ARGS...: starts a build output in the background
  local name=$1 project=$2; shift 2
  dotnet "$(dirname "$project")/bin/Debug/net10.0/$(basename "$project" .csproj).dll" "$@" </dev/null >"$LINK_RUN/$name.log" 2>&1 &
  pids+=($!)
}
wait_port() { # wait_port PORT: until something listens on 127.0.0.1:PORT (at most 30 s)
  for _ in $(seq 300); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.1; done
  echo "nothing listens on 127.0.0.1:$1: see $LINK_RUN" >&2; exit 1
}

run device-lan stubs/SenseDevice/SenseDevice.csproj "$LINK_RUN/device-lan.json"
run device-new stubs/SenseDevice/SenseDevice.csproj "$LINK_RUN/device-new.json"
run signin stubs/SignIn/SignIn.csproj --Port="$SIGNIN_PORT" --Users="$LINK_RUN/users.json" --Certificate="$LINK_RUN/signin.pem"
wait_port "$SIGNIN_PORT"
# The app and the cloud trust the sign-in stand-in's certificate (made on its first start) besides the system's;
# the cloud accepts the tokens the sign-in stand-in signs.
cat /etc/ssl/certs/ca-certificates.crt "$LINK_RUN/signin.pem" >"$LINK_RUN/trusted.pem" 2>/dev/null || cp "$LINK_RUN/signin.pem" "$LINK_RUN/trusted.pem"
SSL_CERT_FILE="$LINK_RUN/trusted.pem" run cloud stubs/Cloud/Cloud.csproj "$LINK_RUN/cloud.json" --urls "http://127.0.0.1:$CLOUD_PORT" \
  --SignInAuthority="https://127.0.0.1:$SIGNIN_PORT/"
for port in "$LAN_DEVICE_PORT" "$NEW_DEVICE_PORT" "$CLOUD_PORT"; do wait_port "$port"; done

cloud="http://127.0.0.1:$CLOUD_PORT"
(
  cd Ixdalin.Link
  export SSL_CERT_FILE="$LINK_RUN/trusted.pem" LINK_WIFI_SETTINGS="$LINK_RUN/wifi.json"
  exec dotnet bin/Debug/net10.0/Ixdalin.Link.dll --urls "http://127.0.0.1:$LINK_PORT" \
    --CachePath "$LINK_RUN/link-cache.db" \
    --DeviceSearchService:BroadcastAddress 127.0.0.1 --DeviceSearchService:BroadcastPort "$DISCOVERY_PORT" \
    --SenseDeviceServiceSettings:DeviceIpAddress "127.0.0.1:$NEW_DEVICE_PORT" \
    --SenseDeviceServiceSettings:ApiConfigurationUrl "$cloud" \
    --SenseDeviceConfiguration:DataServiceUrl "$cloud/" --SenseDeviceConfiguration:UpdatePackageUrl "$cloud/" \
    --SignIn:Authority "https://127.0.0.1:$SIGNIN_PORT/"
) >"$LINK_RUN/link.log" 2>&1 &
pids+=($!)
wait_port "$LINK_PORT"
echo "Link is running: open http://127.0.0.1:$LINK_PORT/ (Ctrl+C stops it; output in $LINK_RUN)"
wait
