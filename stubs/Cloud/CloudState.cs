using Newtonsoft.Json.Linq;

namespace Cloud;

/// <summary>
/// Everything the cloud knows, read from the settings file at start; requests read and change it
/// under one lock, so later calls see what earlier calls did.
/// </summary>
internal sealed class CloudState
{
    public string Url { get; set; } = "http://127.0.0.1:5180";
    /// <summary>The API manager's subscriptions: one key per app.</summary>
    public List<string> SubscriptionKeys { get; set; } = new();
    /// <summary>The sign-in stand-in whose tokens are accepted.</summary>
    public string SignInAuthority { get; set; } = "https://127.0.0.1:5443/";
    public int SeriesDays { get; set; } = 7;
    public int SeriesStepMinutes { get; set; } = 15;
    public Dictionary<string, ParameterInfo> Parameters { get; set; } = new();
    public List<User> Users { get; set; } = new();
    public List<Company> Companies { get; set; } = new();
    public List<CountryInfo> Countries { get; set; } = new();
    public List<Device> Devices { get; set; } = new();
    public List<JObject> RegistrationRequests { get; } = new();
    public List<JObject> TipFeedbacks { get; } = new();

    public static CloudState Load(JObject settings, DateTime now)
    {
        var state = settings.ToObject<CloudState>()!;
        foreach (var device in state.Devices)
        {
            device.Advance(now.AddDays(-state.SeriesDays), now, state.SeriesStepMinutes);
        }

        return state;
    }

    public User? UserByEmail(string? email) =>
        Users.FirstOrDefault(u => string.Equals(u.EmailAddress, email, StringComparison.OrdinalIgnoreCase));

    public Company? CompanyOf(User user) => Companies.FirstOrDefault(c => c.Id == user.CompanyId);

    public IEnumerable<Device> DevicesOf(User user) => Devices.Where(d => d.Roles.ContainsKey(user.Id));
}

internal sealed class User
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string EmailAddress { get; set; } = "";
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Title { get; set; }
    public string? Telephone { get; set; }
    public string? Culture { get; set; }
    public string? Password { get; set; }
    public JObject? Address { get; set; }
    public Guid? CompanyId { get; set; }
    public bool HasActiveRegistrationRequest { get; set; }
    public string FullName => $"{FirstName} {LastName}".Trim();
}

internal sealed class Company
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string? Name { get; set; }
    public string? VatNumber { get; set; }
    public string? EmailAddress { get; set; }
    public string? Telephone { get; set; }
    public JObject? Address { get; set; }
}

internal sealed class CountryInfo
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public string Code { get; set; } = "";
    public List<CityInfo> Cities { get; set; } = new();
}

internal sealed class CityInfo
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public string PostalCode { get; set; } = "";
}

/// <summary>A measured quantity: its display texts and the bands that rate a value.</summary>
internal sealed class ParameterInfo
{
    public string Title { get; set; } = "";
    public string Unit { get; set; } = "";
    public string Icon { get; set; } = "";
    public double YMin { get; set; }
    public double YMax { get; set; } = 100;
    /// <summary>Whether the parameter counts in the comfort index (airflow, an output, does not).</summary>
    public bool InComfort { get; set; } = true;
    /// <summary>Ascending; a value belongs to the first band whose Max it does not exceed, the last band has no Max.</summary>
    public List<Band> Bands { get; set; } = new();

    public Band Rate(double value) => Bands.FirstOrDefault(b => b.Max == null || value <= b.Max) ?? Bands.Last();
}

internal sealed class Band
{
    public double? Max { get; set; }
    public string Label { get; set; } = "";
    /// <summary>NORMAL, MEDIUM or HIGH.</summary>
    public string AP { get; set; } = "NORMAL";
    public string? Advice { get; set; }
    /// <summary>A page that tells more about the advice.</summary>
    public string? Url { get; set; }
    /// <summary>Answers to the advice when it is a question; the user's answer is stored as tip feedback.</summary>
    public List<string>? Options { get; set; }
    public int Severity => AP switch { "HIGH" => 2, "MEDIUM" => 1, _ => 0 };
}

internal sealed class Device
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string SerialNumber { get; set; } = "";
    public string WarrantyNumber { get; set; } = "";
    public string? MacAddress { get; set; }
    public string ProductFamilyType { get; set; } = "";
    public string ProductFamilySubType { get; set; } = "";
    public string? Name { get; set; }
    public string? Information { get; set; }
    public string? Description { get; set; }
    public string? DeviceApiKey { get; set; }
    public string? FirmwareVersion { get; set; }
    public string Icon { get; set; } = "";
    public string RoomType { get; set; } = "LivingRoom";
    public string Profile { get; set; } = "standard";
    public JArray NetworkInfos { get; set; } = new();
    public JObject? Address { get; set; }
    /// <summary>User id → "owner" or "user".</summary>
    public Dictionary<Guid, string> Roles { get; set; } = new();
    public List<Unit> HardwareUnits { get; set; } = new();
    /// <summary>Seed of the measurement series: parameter → daily wave around a base value.</summary>
    public Dictionary<string, Wave> Series { get; set; } = new();
    public List<Sample> Samples { get; } = new();
    public List<JObject> Reports { get; } = new();

    public bool IsOnline(DateTime now) => Samples.Count > 0 && now - Samples.Max(s => s.Time) < TimeSpan.FromHours(1);

    private DateTime _reportedUntil;

    /// <summary>
    /// The device's own reports: one sample of each seeded parameter per step, from the last
    /// report (or from) up to now, so the series keeps growing while the cloud runs.
    /// </summary>
    public void Advance(DateTime from, DateTime now, int stepMinutes)
    {
        var step = TimeSpan.FromMinutes(stepMinutes);
        var time = _reportedUntil == default ? new DateTime(from.Ticks - from.Ticks % step.Ticks, DateTimeKind.Utc) : _reportedUntil + step;
        for (; time <= now; time += step)
        {
            foreach (var (parameter, wave) in Series)
            {
                Samples.Add(new Sample(time, parameter, wave.At(time)));
            }

            _reportedUntil = time;
        }
    }
}

internal sealed class Wave
{
    public double Base { get; set; }
    public double Amplitude { get; set; }
    public double PeakHour { get; set; } = 18;
    public int Decimals { get; set; } = 1;

    /// <summary>A daily cycle peaking at PeakHour, with a third of its amplitude as a faster ripple.</summary>
    public double At(DateTime time)
    {
        var hours = time.TimeOfDay.TotalHours - PeakHour;
        var value = Base + Amplitude * Math.Cos(2 * Math.PI * hours / 24) + Amplitude / 3 * Math.Sin(2 * Math.PI * hours / 5);
        return Math.Round(value, Decimals);
    }
}

internal sealed record Sample(DateTime Time, string Parameter, double Value);

internal sealed class Unit
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string? Name { get; set; }
    public string? Type { get; set; }
    public string? SubType { get; set; }
    public string? ConnectionProtocolType { get; set; }
    public string? Key { get; set; }
}
