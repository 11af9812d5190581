#!/usr/bin/env bash
# Starts the Sense app in its host stand-in (stubs/SenseHost), with the device, cloud and sign-in stand-ins on 127.0.0.1.
# Usage: scripts/start-sense.sh [host options, e.g. --data-dir DIR --wifi Home]; the stand-ins' output goes to $SENSE_LOGS.
set -euo pipefail
cd "$(dirname "$0")/.."

DEVICE_PORT=${DEVICE_PORT:-5081}        # the first device of stubs/SenseDevice/devices.json: the one whose hotspot the phone joins
DISCOVERY_PORT=${DISCOVERY_PORT:-49152}
CLOUD_PORT=${CLOUD_PORT:-5180}
SIGNIN_PORT=${SIGNIN_PORT:-5443}
SENSE_LOGS=${SENSE_LOGS:-${TMPDIR:-/tmp}/ixdalin-sense-logs}
SIGNIN_CERT=${SIGNIN_CERT:-$SENSE_LOGS/signin.pem}
mkdir -p "$SENSE_LOGS"

projects=(stubs/SenseDevice/SenseDevice.csproj stubs/SignIn/SignIn.csproj stubs/SenseHost/SenseHost.csproj)
[ -f stubs/Cloud/Cloud.csproj ] && projects+=(stubs/Cloud/Cloud.csproj)
for project in "${projects[@]}"; do
  dotnet build "$project" -nologo -v q >"$SENSE_LOGS/build-$(basename "$project" .csproj).log" \
    || { echo "build of $project failed: see $SENSE_LOGS" >&2; exit 1; }
done

pids=()
trap 'for pid in "${pids[@]}"; do kill "$pid" 2>/dev/null || true; done' EXIT
run() { # run NAME PROJECT ARGS...: starts a stand-in's build output in the background
  local name=$1 project=$2; shift 2
  dotnet "$(dirname "$project")/bin/Debug/net10.0/$(basename "$project" .csproj).dll" "$@" </dev/null >"$SENSE_LOGS/$name.log" 2>&1 &
  pids+=($!)
}
wait_port() { # wait_port PORT: until something listens on 127.0.0.1:PORT (at most 30 s)
  for _ in $(seq 300); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.1; done
  echo "nothing listens on 127.0.0.1:$1: see $SENSE_LOGS" >&2; exit 1
}

run device stubs/SenseDevice/SenseDevice.csproj
run signin stubs/SignIn/SignIn.csproj --Port="$SIGNIN_PORT" --Certificate="$SIGNIN_CERT"
wait_port "$DEVICE_PORT"
wait_port "$SIGNIN_PORT"
# The phone and the cloud trust the sign-in stand-in's certificate (made on its first start) besides the system's.
cat /etc/ssl/certs/ca-certificates.crt "$SIGNIN_CERT" >"$SENSE_LOGS/trusted.pem" 2>/dev/null || cp "$SIGNIN_CERT" "$SENSE_LOGS/trusted.pem"
export SSL_CERT_FILE="$SENSE_LOGS/trusted.pem"
if [ -f stubs/Cloud/Cloud.csproj ]; then
  run cloud stubs/Cloud/Cloud.csproj --urls="http://127.0.0.1:$CLOUD_PORT" --SignInAuthority="https://127.0.0.1:$SIGNIN_PORT/"
  wait_port "$CLOUD_PORT"
fi

dotnet stubs/SenseHost/bin/Debug/net10.0/SenseHost.dll \
  --cloud "http://127.0.0.1:$CLOUD_PORT" \
  --device "127.0.0.1:$DEVICE_PORT" \
  --discovery "127.0.0.1:$DISCOVERY_PORT" \
  --signin "https://127.0.0.1:$SIGNIN_PORT" \
  "$@"
