/*
 * Keeps a downloaded city list both as a JSON file and as an in-memory array.
 * UpdateLocalJsonFileIfNecessary fetches it from the code-list manager only when the file is
 * missing or too old, writes the file and then swaps the array. SearchCitiesForBelgium reads the
 * array, loading it from the file on first use. Both paths share _cities under _citiesLock, so a
 * search can run before any update as long as a file exists.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Managers.Interfaces;

namespace Ixdalin.Mobile.Sense.Managers;

/// <summary>
/// Keeps all Belgian cities in a JSON file in the app data folder, downloaded again when the file
/// is older than its lifetime, and searches them in memory.
/// </summary>
public class CityCacheManager : ICityCacheManager
{
    private const string FileName = "cities_be.json";
    /// <summary>
    /// A file written 29 days ago is kept; at exactly 30 days or more it is fetched again.
    /// </summary>
    private static readonly TimeSpan FileLifetime = TimeSpan.FromDays(30);

    private readonly ICodeListManager _codeListManager;
    private readonly ILogger _logger;
    private readonly object _citiesLock = new();
    private City[]? _cities;

    public CityCacheManager(ICodeListManager codeListManager, ILogger logger)
    {
        _codeListManager = codeListManager;
        _logger = logger;
    }

    private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, FileName);

    public async Task UpdateLocalJsonFileIfNecessary()
    {
        try
        {
            // The age comes from the file's last write time, so each successful write restarts the
            // 30 days.
            if (File.Exists(FilePath) && DateTime.UtcNow - File.GetLastWriteTimeUtc(FilePath) < FileLifetime)
            {
                return;
            }

            var response = await _codeListManager.GetAllCitiesForBelgiumAsync(CancellationToken.None).ConfigureAwait(false);
            if (!response.IsSuccess || response.Result?.Data == null)
            {
                return;
            }

            // The file is written before memory is replaced, so if writing throws, the old array
            // stays and the error is only logged.
            await File.WriteAllTextAsync(FilePath, JsonConvert.SerializeObject(response.Result.Data)).ConfigureAwait(false);
            lock (_citiesLock)
            {
                _cities = response.Result.Data;
            }
        }
        catch (Exception exception)
        {
            // A failed download keeps the file that is there, so the search still works offline.
            _logger.LogError(exception);
        }
    }

    public City[]? SearchCitiesForBelgium(string searchString)
    {
        var cities = GetCities();
        if (cities == null)
        {
            return null;
        }

        // A null search becomes empty, and every string starts with an empty string, so an empty
        // search returns every city; " 90" is trimmed to "90" and matches postal code "9000".
        var search = searchString?.Trim() ?? string.Empty;
        return cities
            .Where(city => (city.Name?.StartsWith(search, StringComparison.OrdinalIgnoreCase) ?? false) ||
                           (city.PostalCode?.StartsWith(search, StringComparison.OrdinalIgnoreCase) ?? false))
            .ToArray();
    }

    private City[]? GetCities()
    {
        lock (_citiesLock)
        {
            // Read from disk only while nothing is loaded; with no file, _cities stays null and
            // the next call tries again.
            if (_cities == null && File.Exists(FilePath))
            {
                _cities = JsonConvert.DeserializeObject<City[]>(File.ReadAllText(FilePath));
            }

            return _cities;
        }
    }
}
