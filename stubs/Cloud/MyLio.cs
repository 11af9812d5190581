/*
 * Handles the user, registration, company, country, city and device-link endpoints by reading and
 * changing the shared CloudState in place; most updates keep the existing value wherever a field
 * is absent from the request. Linking a device by serial number, with an optional warranty-number
 * check, gives the owner role to the first account to link it and the user role to later ones.
 * Measurement reports are stored with the device and may set its room type or add an airflow
 * sample that the data endpoints then read.
 */
using Newtonsoft.Json.Linq;

namespace Cloud;

/// <summary>MyLio: users, registration, countries, companies, devices with their hardware units and user roles.</summary>
internal static partial class Api
{
    private static IEnumerable<Route> MyLioRoutes() => new[]
    {
        Get("mylio/api/users/info", c => Ok(UserJson(c.State, c.User))),
        Post("mylio/api/users/info", UpdateUser),
        Post("mylio/api/registrationrequests/save", SaveRegistration, anonymous: true),
        Get("mylio/api/companies/details", GetCompany),
        Post("mylio/api/companies/details/save", SaveCompany),
        Get("mylio/api/countries", c => Ok(c.State.Countries.OrderBy(x => x.Name).Select(CountryJson)), anonymous: true),
        Post("mylio/api/countries/{country}/cities/search", SearchCities, anonymous: true),
        Post("mylio/api/devices/devices-for-user", c => ListDevices(c, detailed: false)),
        Post("mylio/api/devices/devices-for-user-detailed", c => ListDevices(c, detailed: true)),
        Post("mylio/api/devices/user-roles/add", LinkDevice),
        Delete("mylio/api/devices/user-roles/delete", UnlinkDevice),
        Post("mylio/api/devices/add-measurement/sense", c => AddMeasurement(c, "sense")),
        Post("mylio/api/devices/add-measurement/waves", c => AddMeasurement(c, "waves")),
        Get("mylio/api/devices/{deviceId}/user-details", GetDeviceDetails),
        Post("mylio/api/devices/{deviceId}/user-details", UpdateDeviceDetails),
    };

    // ---- users, registration, companies, countries

    private static JObject UserJson(CloudState state, User user)
    {
        var company = state.CompanyOf(user);
        var initials = string.Concat(new[] { user.FirstName, user.LastName }.Where(n => !string.IsNullOrEmpty(n)).Select(n => char.ToUpperInvariant(n![0])));
        return JObject.FromObject(new
        {
            id = user.Id,
            firstName = user.FirstName,
            lastName = user.LastName,
            fullName = user.FullName,
            emailAddress = user.EmailAddress,
            address = user.Address,
            card = new { description = user.EmailAddress, isCompany = false, name = user.FullName, initials, color = "#2E7D32" },
            isSuperUser = false,
            isCompanyAdmin = company != null,
            isTrustedOwner = state.Devices.Any(d => d.Roles.GetValueOrDefault(user.Id) == "owner"),
            hasActiveRegistrationRequest = user.HasActiveRegistrationRequest,
            adminCompanyUserId = company != null ? user.Id.ToString() : null,
            culture = user.Culture,
            title = user.Title,
            telephone = user.Telephone,
            companies = company == null ? Array.Empty<object>() : new object[] { new { name = company.Name } },
        });
    }

    private static Reply UpdateUser(Call c)
    {
        var user = c.User;
        user.FirstName = c.Text("firstName") ?? user.FirstName;
        user.LastName = c.Text("lastName") ?? user.LastName;
        user.Title = c.Text("title") ?? user.Title;
        user.Telephone = c.Text("telephone") ?? user.Telephone;
        user.Address = c.Field("address") as JObject ?? user.Address;
        return Success();
    }

    private static Reply SaveRegistration(Call c)
    {
        var person = c.Field("registrationRequestCompanyUser") as JObject;
        var account = person?["registrationUserAccount"];
        var email = (string?)person?["emailAddress"];
        if (string.IsNullOrWhiteSpace(email))
        {
            return Invalid("EMAIL_REQUIRED", "An e-mail address is required.");
        }

        if (c.State.UserByEmail(email) != null)
        {
            return Invalid("E1059", "An account already uses this e-mail address."); // the app's IoTDataErrorConstants.EmailAlreadyExists
        }

        if (string.IsNullOrEmpty((string?)account?["password"]) || (string?)account?["password"] != (string?)account?["passwordRepeat"])
        {
            return Invalid("PASSWORD_MISMATCH", "The passwords are empty or do not match.");
        }

        var user = new User
        {
            EmailAddress = email,
            FirstName = (string?)person!["firstName"],
            LastName = (string?)person["lastName"],
            Telephone = (string?)person["telephone"],
            Password = (string?)account!["password"],
            HasActiveRegistrationRequest = true,
        };
        if (c.Field("registrationRequestCompany") is JObject companyRequest)
        {
            var company = new Company();
            CopyCompany(companyRequest, company);
            c.State.Companies.Add(company);
            user.CompanyId = company.Id;
        }

        c.State.Users.Add(user);
        c.State.RegistrationRequests.Add(new JObject { ["userId"] = user.Id, ["origin"] = c.Field("origin"), ["time"] = c.Now });
        return Success();
    }

    private static JObject CompanyJson(Company company) => JObject.FromObject(new
    {
        name = company.Name, vatNumber = company.VatNumber, emailAddress = company.EmailAddress,
        telephone = company.Telephone, address = company.Address, id = company.Id.ToString(),
    });

    private static void CopyCompany(JObject source, Company company)
    {
        company.Name = (string?)source["name"] ?? company.Name;
        company.VatNumber = (string?)source["vatNumber"] ?? company.VatNumber;
        company.EmailAddress = (string?)source["emailAddress"] ?? company.EmailAddress;
        company.Telephone = (string?)source["telephone"] ?? company.Telephone;
        company.Address = source["address"] as JObject ?? company.Address;
    }

    private static Reply GetCompany(Call c) =>
        c.State.CompanyOf(c.User) is { } company ? Ok(CompanyJson(company)) : NotFound("The user belongs to no company.");

    private static Reply SaveCompany(Call c)
    {
        var company = c.State.CompanyOf(c.User);
        if (company == null)
        {
            company = new Company();
            c.State.Companies.Add(company);
            c.User.CompanyId = company.Id;
        }

        CopyCompany((JObject)c.Body!, company);
        return Success();
    }

    private static object CountryJson(CountryInfo country) => new { id = country.Id, countryName = country.Name, code = country.Code };

    private static Reply SearchCities(Call c)
    {
        var country = c.State.Countries.FirstOrDefault(x => string.Equals(x.Code, c["country"], StringComparison.OrdinalIgnoreCase) || x.Id == ParseGuid(c["country"]));
        if (country == null)
        {
            return NotFound("Unknown country");
        }

        var paging = c.Field("pagedRequest");
        var filter = (string?)paging?["filter"] ?? "";
        var page = Math.Max(1, (int?)paging?["page"] ?? 1);
        var pageSize = Math.Max(1, (int?)paging?["pageSize"] ?? 20);
        var sort = paging?["sort"] as JObject;
        var byPostalCode = string.Equals((string?)sort?["field"], "postalCode", StringComparison.OrdinalIgnoreCase);
        var found = country.Cities
            .Where(city => city.Name.Contains(filter, StringComparison.OrdinalIgnoreCase) || city.PostalCode.StartsWith(filter))
            .OrderBy(city => byPostalCode ? city.PostalCode : city.Name).ToList();
        if (string.Equals((string?)sort?["dir"], "desc", StringComparison.OrdinalIgnoreCase))
        {
            found.Reverse();
        }

        return Ok(new
        {
            data = found.Skip((page - 1) * pageSize).Take(pageSize).Select(city => new { id = city.Id, name = city.Name, postalCode = city.PostalCode }),
            paging = new { page, pageSize, pageCount = (found.Count + pageSize - 1) / pageSize, totalRecordCount = found.Count },
        });
    }

    // ---- devices

    private static JObject DeviceJson(Call c, Device device, bool detailed)
    {
        var json = JObject.FromObject(new
        {
            id = device.Id,
            serialNumber = device.SerialNumber,
            warrantyNumber = device.WarrantyNumber,
            productFamilyName = device.ProductFamilyType,
            productFamilySubType = device.ProductFamilySubType,
            productFamilyType = device.ProductFamilyType,
            lastSeen = device.Samples.Count > 0 ? device.Samples.Max(s => s.Time).ToString("o") : null,
            isOnline = device.IsOnline(c.Now),
            name = device.Name,
            deviceApiKey = device.DeviceApiKey,
            hardwareUnitIds = device.HardwareUnits.Select(u => u.Id),
            deviceUserFolderId = (string?)null,
            information = device.Information,
            description = device.Description,
        });
        if (detailed)
        {
            json["firmwareVersion"] = device.FirmwareVersion;
            json["deviceNetworkInfos"] = device.NetworkInfos;
        }

        return json;
    }

    private static JObject DeviceDetailsJson(Call c, Device device)
    {
        var json = DeviceJson(c, device, detailed: true);
        json["currentUserHasOwnerRole"] = device.Roles.GetValueOrDefault(c.User.Id) == "owner";
        json["isRented"] = false;
        json["rentersCanControl"] = false;
        json["address"] = device.Address;
        json["hardwareUnits"] = new JArray(device.HardwareUnits.Select(UnitJson));
        return json;
    }

    private static Reply ListDevices(Call c, bool detailed)
    {
        var families = c.Field("productFamilies")?.Values<string>().ToList() ?? new List<string?>();
        var devices = c.State.DevicesOf(c.User)
            .Where(d => families.Count == 0 || families.Contains(d.ProductFamilySubType, StringComparer.OrdinalIgnoreCase))
            .Select(d => DeviceJson(c, d, detailed));
        return Ok(new { deviceUserFolders = Array.Empty<object>(), devices });
    }

    private static Device? LinkedDevice(Call c, string idName = "deviceId")
    {
        var device = c.State.Devices.FirstOrDefault(d => d.Id == ParseGuid(c[idName]));
        return device != null && device.Roles.ContainsKey(c.User.Id) ? device : null;
    }

    private static Reply GetDeviceDetails(Call c) =>
        LinkedDevice(c) is { } device ? Ok(DeviceDetailsJson(c, device)) : NotFound("No device with this id is linked to the user.");

    private static Reply UpdateDeviceDetails(Call c)
    {
        if (LinkedDevice(c) is not { } device)
        {
            return NotFound("No device with this id is linked to the user.");
        }

        device.Name = c.Text("Name") ?? device.Name;
        device.Description = c.Text("Description") ?? device.Description;
        device.Address = c.Field("Address") as JObject ?? device.Address;
        return Success();
    }

    private static Reply LinkDevice(Call c)
    {
        var serial = c.Text("serialNumber");
        var device = c.State.Devices.FirstOrDefault(d => d.SerialNumber == serial);
        if (device == null)
        {
            return Ok(new { success = false, message = $"No device has serial number {serial}.", deviceId = Guid.Empty });
        }

        if (c.Text("warrantyNumber") is { } warranty && warranty != device.WarrantyNumber)
        {
            return Ok(new { success = false, message = "The warranty number does not belong to this device.", deviceId = Guid.Empty });
        }

        // The first account linked to a device owns it; later ones become its users.
        device.Roles[c.User.Id] = device.Roles.Count == 0 || device.Roles.GetValueOrDefault(c.User.Id) == "owner" ? "owner" : "user";
        device.MacAddress = c.Text("macAddress") ?? device.MacAddress;
        device.DeviceApiKey = c.Text("deviceApiKey") ?? device.DeviceApiKey;
        UpsertUnits(device, c.Field("hardwareUnits"));
        return Ok(new { success = true, message = (string?)null, deviceId = device.Id });
    }

    private static Reply UnlinkDevice(Call c)
    {
        var device = c.State.DevicesOf(c.User).FirstOrDefault(d => d.SerialNumber == c.Text("serialNumber")
            && (c.Text("productFamily") is not { } family || string.Equals(family, d.ProductFamilySubType, StringComparison.OrdinalIgnoreCase)));
        if (device == null)
        {
            return Failure("No such device is linked to the user.");
        }

        device.Roles.Remove(c.User.Id);
        return Success();
    }

    /// <summary>Setup and calibration reports: kept with the device; the room type and measured airflow feed the Data API.</summary>
    private static Reply AddMeasurement(Call c, string kind)
    {
        var measurement = c.Field("deviceMeasurement");
        var device = c.State.Devices.FirstOrDefault(d => d.SerialNumber == (string?)measurement?["device"]?["serialNumber"]);
        if (device == null)
        {
            return Invalid("DEVICE_NOT_FOUND", "No device has this serial number.");
        }

        device.Reports.Add(new JObject { ["kind"] = kind, ["report"] = measurement, ["receivedBy"] = c.User.Id });
        var data = measurement!["measurementInfo"]?["data"];
        var roomType = (string?)data?["roomType"] ?? (string?)data?["outputFlowResult"]?["roomType"];
        device.RoomType = string.IsNullOrEmpty(roomType) ? device.RoomType : roomType;
        if ((double?)data?["totalConceptedRoomFlow"] is { } flow
            && DateTime.TryParseExact((string?)measurement["measurementInfo"]?["measurementDate"], "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal, out var date))
        {
            device.Samples.Add(new Sample(date.ToUniversalTime(), "airflow", flow));
        }

        return Success();
    }

    // ---- hardware units

    private static JObject UnitJson(Unit unit) => JObject.FromObject(new
    {
        id = unit.Id, name = unit.Name, type = unit.Type, subType = unit.SubType, connectionProtocolType = unit.ConnectionProtocolType, key = unit.Key,
    });

    private static void UpsertUnits(Device device, JToken? units)
    {
        foreach (var json in units?.Children<JObject>() ?? Enumerable.Empty<JObject>())
        {
            var id = ParseGuid((string?)json["id"]) is { } given && given != Guid.Empty ? given : Guid.NewGuid();
            var unit = device.HardwareUnits.FirstOrDefault(u => u.Id == id);
            if (unit == null)
            {
                device.HardwareUnits.Add(unit = new Unit { Id = id });
            }

            CopyUnit(json, unit);
        }
    }

    private static void CopyUnit(JObject json, Unit unit)
    {
        unit.Name = (string?)json["name"] ?? unit.Name;
        unit.Type = (string?)json["type"] ?? unit.Type;
        unit.SubType = (string?)json["subType"] ?? unit.SubType;
        unit.ConnectionProtocolType = (string?)json["connectionProtocolType"] ?? unit.ConnectionProtocolType;
        unit.Key = (string?)json["key"] ?? unit.Key;
    }
}
