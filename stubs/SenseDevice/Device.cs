// Stand-in for one Sense, Waves or HealthboxGo device: its state in the /v1 wire shapes and the rules by which requests read and change it.
using System.Globalization;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SenseDevice;

/// <summary>
/// One device of the settings file. "State" holds its resources as the /v1 API shows them
/// (constellation, decision, device, errors, datetime); a PUT merges into them and the next GET
/// returns the result. Pairing, Wi-Fi, calibration, boost and the clock move on with time.
/// </summary>
public sealed class Device
{
    public const string ApiKeyHeader = "X-API-KEY";

    /// <summary>After a button press, knocks get the API key for this long.</summary>
    private static readonly TimeSpan PairingWindow = TimeSpan.FromSeconds(60);

    private static readonly JsonMergeSettings MergeSettings = new()
    {
        MergeArrayHandling = MergeArrayHandling.Replace,
        MergeNullValueHandling = MergeNullValueHandling.Ignore,
    };

    private readonly JObject _settings;
    private readonly string _host;
    private JObject _state;
    private string? _apiKey;
    private DateTime? _pressedAt;
    private DateTime? _autoPressAt;
    private DateTime _bootedAt = DateTime.UtcNow;
    private TimeSpan _clockOffset;
    private DateTime? _scanStartedAt;
    private string _clientStatus = "disconnected";
    private string _clientSsid = string.Empty;
    private DateTime? _connectingSince;
    private bool _accessPointEnabled = true;
    private DateTime? _calibrationStartedAt;
    private string _calibrationId = "Uninitialized";
    private DateTime? _boostStartedAt;
    private int _calibrationsErrored;

    public Device(JObject settings, string host)
    {
        _settings = settings;
        _host = host;
        Port = (int)settings["Port"]!;
        _state = (JObject)settings["State"]!.DeepClone();
        // A device set up before the stand-in starts has joined its home network ("JoinedNetwork").
        if ((string?)settings["JoinedNetwork"] is { Length: > 0 } joined)
        {
            _clientSsid = joined;
            _clientStatus = "connected";
        }
    }

    public int Port { get; }

    /// <summary>How the programs reach this device: the stand-in's address with the device's port.</summary>
    private string Address => $"{_host}:{Port}";

    private string Type => (string)_settings["Type"]!;

    private string Mac => (string?)_settings["Mac"] ?? string.Empty;

    private bool RequireApiKey => (bool?)_settings["RequireApiKey"] ?? true;

    private double Seconds(string name, double fallback) => (double?)_settings[name] ?? fallback;

    /// <summary>"CalibrationErrors": how many calibrations end in the state "Error" (e.g. a blocked tube) before one succeeds.</summary>
    private int CalibrationErrors => (int?)_settings["CalibrationErrors"] ?? 0;

    private JObject Global => (JObject)_state.SelectToken("constellation.global")!;

    private JToken? Node(string path) => _state.SelectToken(path);

    public string Describe() => $"{Type} '{Global.SelectToken("device_name.value")}' serial {Global.SelectToken("serial.value")}";

    /// <summary>The answer to the discovery query "IXDALIN_DEVICE/JSON?".</summary>
    public JObject DiscoveryReply()
    {
        lock (this)
        {
            return new JObject
            {
                ["Device"] = Type,
                ["Firmwareversion"] = Global.SelectToken("firmware_version.value"),
                ["IP"] = Address,
                ["MAC"] = Mac,
                ["serial"] = Global.SelectToken("serial.value"),
                ["warranty_number"] = Global.SelectToken("warranty.value"),
                ["subtype"] = Global.SelectToken("subtype.value"),
                ["product name"] = Global.SelectToken("product_name.value"),
            };
        }
    }

    /// <summary>The device's pairing button: knocks within the pairing window get the API key.</summary>
    public void PressButton()
    {
        lock (this)
        {
            _pressedAt = DateTime.UtcNow;
            _autoPressAt = null;
            _apiKey ??= Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            Console.WriteLine($"{Describe()}: button pressed, API key {_apiKey}");
        }
    }

    public (int Status, JToken? Reply) Handle(string method, string path, string? apiKey, string body)
    {
        lock (this)
        {
            Advance();

            // Once paired, a call with another key than the one the device handed out is refused; one without a key is served, as the programs call on the home network.
            if (RequireApiKey && _apiKey != null && !string.IsNullOrEmpty(apiKey) && apiKey != _apiKey && path is not ("/v1/global/knock" or "/v1/global/identification" or "/v1/global/uptime"))
            {
                return (401, Error("unauthorized"));
            }

            JToken? input = null;
            if (!string.IsNullOrWhiteSpace(body))
            {
                try
                {
                    input = JToken.Parse(body);
                }
                catch (JsonReaderException)
                {
                    return (400, Error("invalid JSON"));
                }
            }

            return (method, path) switch
            {
                ("GET", "/v1/global/knock") => Knock(),
                ("PUT", "/v1/global/identification") => Identify(input),
                ("GET", "/v1/global/datetime") => DateTimeNow(),
                ("PUT", "/v1/global/datetime") => SetDateTime(input),
                ("PUT", "/v1/global/reset/software") => Restart(),
                ("PUT", "/v1/global/reset/factory") => FactoryReset(),
                ("PUT", "/v1/global/update") => Update(),
                ("GET", "/v1/global/uptime") => (200, new JObject { ["uptime"] = (long)(DateTime.UtcNow - _bootedAt).TotalSeconds }),

                ("GET", "/v1/constellation") => (200, new JObject
                {
                    ["global"] = Global.DeepClone(),
                    ["room"] = Node("constellation.room")?.DeepClone(),
                    ["actuator"] = Node("constellation.actuator.0")?.DeepClone(),
                }),
                ("PUT", "/v1/constellation") => MergeInto(Global, input?["global"]),
                ("GET", "/v1/constellation/global" or "/v1/constellation/room" or "/v1/constellation/sensor" or "/v1/constellation/actuator") =>
                    Get(path["/v1/".Length..].Replace('/', '.')),
                ("PUT" or "POST", "/v1/constellation/global") => MergeInto(Global, input),

                ("GET", "/v1/device") => (200, new JObject { ["device_state"] = DeviceState(), ["calibration_result"] = Node("device.calibration_result")?.DeepClone() }),
                ("GET", "/v1/device/state") => (200, new JObject { ["device_state"] = DeviceState(), ["state"] = Node("device.configured")?.DeepClone() }),
                ("GET", "/v1/device/configured") => (200, new JObject { ["state"] = Node("device.configured")?.DeepClone() }),
                ("PUT", "/v1/device/configured") => SetConfigured(input),
                ("PUT", "/v1/device/calibration/start") => StartCalibration(),
                ("PUT", "/v1/device/calibration/stop") => StopCalibration(),
                ("GET", "/v1/device/calibration/state") => (200, CalibrationState()),
                ("GET", "/v1/device/calibration/result") => Get("device.calibration_result"),

                ("GET", "/v1/error") => Get("errors"),
                ("GET", "/v1/error/critical") => (200, new JArray(Errors().Where(e => (string?)e["severity"] == "critical"))),
                ("GET", "/v1/error/warning") => (200, new JArray(Errors().Where(e => (string?)e["severity"] == "warning"))),
                ("PUT", "/v1/error/clear") => ClearErrors(),

                ("GET", "/v1/decision") => Decision(),
                ("PUT", "/v1/decision") => MergeInto(Node("decision"), input),
                ("GET", "/v1/decision/cdd_version") => (200, new JObject { ["cdd_version"] = Node("decision.cdd_version")?.DeepClone() }),
                ("GET", "/v1/decision/room") => Room(),
                ("PUT", "/v1/decision/room" or "/v1/decision/room/type") => MergeInto(Node("decision.room"), input),
                ("GET", "/v1/decision/room/boost") => Boost(),
                ("PUT", "/v1/decision/room/boost") => SetBoost(input),
                ("PUT", "/v1/decision/room/sensor_presets") => SetSensorPresets(input),
                ("PUT", "/v1/decision/comfort_index") => SetComfortIndex(input),
                ("GET", _) when path.StartsWith("/v1/decision/") => Get(path["/v1/".Length..].Replace('/', '.')),
                ("PUT", _) when path.StartsWith("/v1/decision/") => MergeInto(Node(path["/v1/".Length..].Replace('/', '.')), input),

                ("PUT", "/v1/wifi/client/scan_network") => StartScan(),
                ("GET", "/v1/wifi/client/scanstate") => (200, new JObject { ["state"] = ScanState() }),
                ("GET", "/v1/wifi/client/scanresult") => (200, ScanState() == "done" ? new JArray(Networks().Select(VisibleNetwork)) : new JArray()),
                ("PUT", "/v1/wifi/client/connect") => Connect(input),
                ("GET", "/v1/wifi/client/status") => (200, ClientStatus()),
                ("GET", "/v1/wifi/client/ping_result") => (200, ClientStatus()),
                ("PUT", "/v1/wifi/ap/start") => SetAccessPoint(true),
                ("PUT", "/v1/wifi/ap/stop") => SetAccessPoint(false),
                ("GET", "/v1/wifi/ap/status") => (200, AccessPointStatus()),
                ("DELETE", "/v1/wifi/reset") => ResetWifi(),

                _ => (404, Error($"no {method} {path}")),
            };
        }
    }

    /// <summary>Moves time-driven state on: the automatic button press, calibration, boost and joining a network.</summary>
    private void Advance()
    {
        var now = DateTime.UtcNow;
        if (_autoPressAt <= now)
        {
            PressButton();
        }

        if (_calibrationStartedAt is { } started && (now - started).TotalSeconds >= Seconds("CalibrationSeconds", 10))
        {
            _calibrationStartedAt = null;
            if (_calibrationsErrored < CalibrationErrors)
            {
                _calibrationsErrored++;
                _calibrationId = "Error";
            }
            else
            {
                _calibrationId = "Calibration done";
                Node("device.calibration_result")!["performed"] = true;
                _state["device"]!["device_state"] = "done";
            }
        }

        if (_boostStartedAt is { } boosted && Node("decision.room.boost") is JObject boost &&
            (now - boosted).TotalSeconds >= (double)boost["timeout"]!)
        {
            _boostStartedAt = null;
            boost["enable"] = false;
        }

        if (_connectingSince is { } connecting && (now - connecting).TotalSeconds >= Seconds("ConnectSeconds", 2))
        {
            _connectingSince = null;
            _clientStatus = "connected";
        }
    }

    private static JObject Error(string message) => new() { ["error"] = message };

    private static (int, JToken?) Ok() => (200, new JObject { ["result"] = "OK" });

    private (int, JToken?) Get(string path) => Node(path) is { } node ? (200, node.DeepClone()) : (404, Error($"no {path}"));

    private static (int, JToken?) MergeInto(JToken? target, JToken? input)
    {
        if (target is not JObject resource)
        {
            return (404, Error("no such resource"));
        }

        if (input is not JObject changes)
        {
            return (400, Error("a JSON object is expected"));
        }

        resource.Merge(changes, MergeSettings);
        return Ok();
    }

    private bool PairingWindowOpen => _pressedAt is { } pressed && DateTime.UtcNow - pressed <= PairingWindow;

    /// <summary>With PressButtonAfterSeconds, a pairing attempt has the button pressed that long after, unless a press is due or its window is still open.</summary>
    private void ScheduleAutoPress()
    {
        var pressAfter = (double?)_settings["PressButtonAfterSeconds"];
        if (!PairingWindowOpen && _autoPressAt == null && pressAfter != null)
        {
            _autoPressAt = DateTime.UtcNow.AddSeconds(pressAfter.Value);
        }
    }

    private (int, JToken?) Knock()
    {
        ScheduleAutoPress();
        return PairingWindowOpen
            ? (200, new JObject { ["authenticated"] = true, ["api_key"] = _apiKey })
            : (200, new JObject { ["authenticated"] = false });
    }

    private (int, JToken?) Identify(JToken? input)
    {
        var start = (bool?)input?["start"] ?? false;
        Console.WriteLine($"{Describe()}: identification {(start ? "started, LEDs blinking" : "stopped")}");
        if (start)
        {
            ScheduleAutoPress();
        }

        return Ok();
    }

    private (int, JToken?) DateTimeNow()
    {
        var clock = DateTime.UtcNow + _clockOffset;
        return (200, new JObject
        {
            ["timezone"] = Node("datetime.timezone")?.DeepClone(),
            ["date"] = clock.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            ["time"] = clock.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
        });
    }

    /// <summary>Sets the clock from the date (its day part) and the time of day the app sends.</summary>
    private (int, JToken?) SetDateTime(JToken? input)
    {
        if (!DateTime.TryParse((string?)input?["date"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ||
            !TimeSpan.TryParse((string?)input?["time"], CultureInfo.InvariantCulture, out var time))
        {
            return (400, new JObject { ["result"] = "invalid date or time" });
        }

        _clockOffset = date.Date + time - DateTime.UtcNow;
        _state["datetime"] = new JObject { ["timezone"] = input!["timezone"]?.DeepClone() };
        return Ok();
    }

    private (int, JToken?) Restart()
    {
        _bootedAt = DateTime.UtcNow;
        return Ok();
    }

    /// <summary>Back to the settings file's state: unpaired, no home network, access point on.</summary>
    private (int, JToken?) FactoryReset()
    {
        _state = (JObject)_settings["State"]!.DeepClone();
        _apiKey = null;
        _pressedAt = _autoPressAt = _scanStartedAt = _connectingSince = _calibrationStartedAt = _boostStartedAt = null;
        _calibrationId = "Uninitialized";
        _calibrationsErrored = 0;
        _clockOffset = TimeSpan.Zero;
        ResetWifi();
        return Restart();
    }

    /// <summary>Fetches the firmware of "FirmwareUpdate" over the home network and restarts with it.</summary>
    private (int, JToken?) Update()
    {
        if (_clientStatus != "connected")
        {
            return (503, new JObject { ["result"] = "no internet connection" });
        }

        if ((string?)_settings["FirmwareUpdate"] is { } firmware)
        {
            Global["firmware_version"]!["value"] = firmware;
        }

        return Restart();
    }

    private string DeviceState() => _calibrationStartedAt != null ? "calibrating" : (string?)Node("device.device_state") ?? "done";

    private (int, JToken?) SetConfigured(JToken? input)
    {
        if ((string?)input?["state"] is not ("configured" or "unconfigured") || _state["device"] is not JObject device)
        {
            return (400, Error("state must be configured or unconfigured"));
        }

        device["configured"] = input!["state"]!.DeepClone();
        return Ok();
    }

    private (int, JToken?) StartCalibration()
    {
        if (Node("device.calibration_result") == null)
        {
            return (404, Error("this device has no calibration"));
        }

        _calibrationStartedAt = DateTime.UtcNow;
        _calibrationId = "Calibrating";
        return (200, CalibrationState());
    }

    private (int, JToken?) StopCalibration()
    {
        _calibrationStartedAt = null;
        _calibrationId = "Uninitialized";
        return (200, CalibrationState());
    }

    private JObject CalibrationState()
    {
        var duration = Seconds("CalibrationSeconds", 10);
        var elapsed = _calibrationStartedAt is { } started ? (DateTime.UtcNow - started).TotalSeconds : 0;
        var done = _calibrationId == "Calibration done";
        return new JObject
        {
            ["id"] = _calibrationId,
            ["progress"] = done ? 100 : Math.Round(100 * elapsed / duration),
            ["remaining"] = done || _calibrationStartedAt == null ? 0 : Math.Round(duration - elapsed),
        };
    }

    private IEnumerable<JToken> Errors() => Node("errors") as JArray ?? new JArray();

    private (int, JToken?) ClearErrors()
    {
        _state["errors"] = new JArray();
        return Ok();
    }

    private (int, JToken?) Decision()
    {
        if (Node("decision.room") is not JObject room)
        {
            return Get("decision");
        }

        return (200, new JObject
        {
            ["cdd_version"] = Node("decision.cdd_version")?.DeepClone(),
            ["silent"] = Node("decision.silent")?.DeepClone(),
            ["program"] = Node("decision.program")?.DeepClone(),
            ["minimum"] = Node("decision.minimum")?.DeepClone(),
            ["room"] = new JObject { ["0"] = room.DeepClone() },
        });
    }

    private (int, JToken?) Room()
    {
        if (Node("decision.room") is not JObject room)
        {
            return (404, Error("this device has no room decision"));
        }

        var reply = (JObject)room.DeepClone();
        reply["boost"] = Boost().Item2;
        ((JObject)reply["boost"]!).Remove("stop_flow_decision_control");
        return (200, reply);
    }

    /// <summary>The boost with the seconds it has left; "stop_flow_decision_control" comes from the room.</summary>
    private (int, JToken?) Boost()
    {
        if (Node("decision.room.boost") is not JObject boost)
        {
            return (404, Error("this device has no boost"));
        }

        var reply = (JObject)boost.DeepClone();
        reply["remaining"] = _boostStartedAt is { } started
            ? Math.Max(0, (int)Math.Ceiling((double)boost["timeout"]! - (DateTime.UtcNow - started).TotalSeconds))
            : 0;
        reply["stop_flow_decision_control"] = Node("decision.room.stop_flow_decision_control")?.DeepClone();
        return (200, reply);
    }

    /// <summary>Starts a boost at the level and for the time sent, or the defaults; enable false stops it.</summary>
    private (int, JToken?) SetBoost(JToken? input)
    {
        if (Node("decision.room.boost") is not JObject boost || input is not JObject request)
        {
            return (400, Error("a boost object is expected"));
        }

        var enable = (bool?)request["enable"] ?? false;
        boost["enable"] = enable;
        boost["level"] = request["level"]?.DeepClone() ?? boost["default_level"]!.DeepClone();
        boost["timeout"] = request["timeout"]?.DeepClone() ?? boost["default_timeout"]!.DeepClone();
        if (request["stop_flow_decision_control"] is JObject stopFlow)
        {
            _state["decision"]!["room"]!["stop_flow_decision_control"] = stopFlow.DeepClone();
        }

        _boostStartedAt = enable ? DateTime.UtcNow : null;
        return Ok();
    }

    /// <summary>Replaces the preset of each sensor type sent and keeps the others.</summary>
    private (int, JToken?) SetSensorPresets(JToken? input)
    {
        if (Node("decision.room.sensor_presets") is not JArray presets || input is not JArray changes)
        {
            return (400, Error("a list of sensor presets is expected"));
        }

        foreach (var change in changes)
        {
            presets.FirstOrDefault(p => (string?)p["sensor_type"] == (string?)change["sensor_type"])?.Remove();
            presets.Add(change.DeepClone());
        }

        return Ok();
    }

    private IEnumerable<JObject> Networks() => (_settings["Networks"] as JArray ?? new JArray()).OfType<JObject>();

    private static JObject VisibleNetwork(JObject network)
    {
        var visible = (JObject)network.DeepClone();
        visible.Remove("password");
        return visible;
    }

    private (int, JToken?) StartScan()
    {
        _scanStartedAt = DateTime.UtcNow;
        return Ok();
    }

    private string ScanState() => _scanStartedAt switch
    {
        null => "uninitialized",
        { } started when (DateTime.UtcNow - started).TotalSeconds < Seconds("ScanSeconds", 1) => "scanning",
        _ => "done",
    };

    /// <summary>Joins a visible network whose password matches (a network without one takes any).</summary>
    private (int, JToken?) Connect(JToken? input)
    {
        var ssid = (string?)input?["ssid"];
        if (ssid == null)
        {
            return (400, Error("ssid is missing"));
        }

        var network = Networks().FirstOrDefault(n => (string?)n["ssid"] == ssid);
        _clientSsid = ssid;
        _connectingSince = null;
        if (network == null)
        {
            _clientStatus = "AP not found";
        }
        else if (network["password"] is { } password && (string?)password != (string?)input!["password"])
        {
            _clientStatus = "connection failed";
        }
        else
        {
            _clientStatus = "connecting";
            _connectingSince = DateTime.UtcNow;
        }

        return Ok();
    }

    private JObject ClientStatus()
    {
        var connected = _clientStatus == "connected";
        var rssi = (int?)Networks().FirstOrDefault(n => (string?)n["ssid"] == _clientSsid)?["signal_strength"] ?? 0;
        return new JObject
        {
            ["status"] = _clientStatus,
            ["ssid"] = _clientSsid,
            ["IP"] = connected ? Address : string.Empty,
            ["MAC"] = Mac,
            ["ping_google"] = new JObject { ["error"] = !connected },
            ["ping_ixdalin"] = new JObject { ["error"] = !connected },
            ["internet_connection"] = connected,
            ["rssi"] = rssi,
            ["signal_strength_evaluation"] = !connected ? "none" : rssi >= -70 ? "strong" : rssi >= -90 ? "fair" : "weak",
        };
    }

    private (int, JToken?) SetAccessPoint(bool enabled)
    {
        _accessPointEnabled = enabled;
        return Ok();
    }

    private JObject AccessPointStatus() => new()
    {
        ["status"] = _accessPointEnabled ? "enabled" : "disabled",
        ["connection_error"] = _clientStatus is "AP not found" or "connection failed" ? _clientStatus : string.Empty,
        ["ssid"] = $"{Type}_{Global.SelectToken("warranty.value")}",
        ["IP"] = Address,
        ["MAC"] = Mac,
    };

    private (int, JToken?) ResetWifi()
    {
        _clientStatus = "disconnected";
        _clientSsid = string.Empty;
        _connectingSince = _scanStartedAt = null;
        _accessPointEnabled = true;
        return Ok();
    }

    /// <summary>
    /// Stores the comfort index; a preferred sensor keeps the device's own name when the written one
    /// matches it but for case (the app writes "Avoc" for the device's "AVOC").
    /// </summary>
    private (int, JToken?) SetComfortIndex(JToken? input)
    {
        var known = (Node("decision.comfort_index.preferred_sensors") as JArray)?.Select(p => (string?)p["sensor"]).OfType<string>().ToList() ?? [];
        foreach (var sensor in (input?["preferred_sensors"] as JArray ?? []).OfType<JObject>())
        {
            var name = (string?)sensor["sensor"];
            sensor["sensor"] = known.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)) ?? name;
        }

        return MergeInto(Node("decision.comfort_index"), input);
    }
}
