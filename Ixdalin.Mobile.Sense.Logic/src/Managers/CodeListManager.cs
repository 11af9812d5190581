/*
 * Supplies the app's code lists: countries from the country service, cached under a single
 * LazyBarrel key; all Belgian cities; and fixed lists of room types. Countries are fetched into
 * the cache when CacheSetupValues fires, on a background thread. When the language changes they
 * are emptied and fetched again, because the service is called in the current API language.
 * GetCountriesAsync serves the cache until it expires and otherwise calls GetCountriesFromService,
 * which sorts the list by name and writes the cache. The two cache-only readers return null rather
 * than call the service once the entry has expired.
 */
namespace Ixdalin.Mobile.Sense.Logic.Managers
{
    using Constants;
    using Core.Logic.Managers;
    using Core.Logic.MonkeyCache.FileStore;
    using Enums;
    using Events;
    using Extensions;
    using Prism.Events;
    using Models.Configuration;
    using Prism;
    using Prism.Ioc;
    using Sdk.Core.Api;
    using Sdk.Core.Logging;
    using Sdk.Core.Models;
    using Sdk.IotData.Services;
    using Sdk.VentilationControl.Enums;
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Code list manager class, manages all code lists (like titles)
    /// </summary>
    internal class CodeListManager : ICodeListManager
    {
        private const int PageRequestSize = 4;

        private II18nManager _i18nManager;
        private readonly ICountryService _countryService;
        private readonly ILogger _logger;

        /// <summary>
        /// Resolved from the Prism container on first use and then kept in _i18nManager; only
        /// GetCountriesFromService reads it.
        /// </summary>
        private II18nManager I18nManager => _i18nManager ??= (II18nManager)ContainerLocator.Container.Resolve(typeof(II18nManager));
        /// <summary>
        /// GetLegislationCountriesFromCache matches these codes exactly against Country.Code, and
        /// List.Contains is case-sensitive, so a code of "be" would not match.
        /// </summary>
        private readonly List<string> LegislationCountryCodes = new List<string> { "BE", "NL", "FR", "DE", "GB", "SE" };  // 'GB' will be used instead of 'UK'

        public CodeListManager(ICountryService countryService, IEventAggregator eventAggregator, ILogger logger)
        {
            _countryService = countryService;
            _logger = logger;

            // Startup caching runs on a background thread, so the publisher does not wait for the
            // network call.
            eventAggregator.GetEvent<CacheSetupValues>().Subscribe(CacheSetupCountries, ThreadOption.BackgroundThread);
            // No thread option is given here; ClearCountriesAndUpdateCache moves its own work onto
            // the thread pool.
            eventAggregator.GetEvent<LanguageChangedEvent>().Subscribe(ClearCountriesAndUpdateCache);
        }

        public async Task<Response<List<Country>>> GetCountriesAsync()
        {
            try
            {
                // On a cache hit the service is not called, and the stored list is returned
                // wrapped in a response.
                if (!LazyBarrel.Current.IsExpired(CacheConstants.Countries))
                {
                    return LazyBarrel.Current.Get<List<Country>>(CacheConstants.Countries).AsResponse();
                }

                return await GetCountriesFromService().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);

                // clear cache and try again when exception is thrown during deserialization.
                if (exception is Newtonsoft.Json.JsonSerializationException)
                {
                    // An entry that no longer deserializes would fail on every read until it
                    // expires, so it is emptied first. The retry then goes straight to the service
                    // and still returns a Response.
                    ClearCountriesCache();
                    return await GetCountriesFromService();
                }

                return exception.AsErrorResponse<List<Country>>();
            }
        }

        /// <summary>
        /// Returns null, not an empty list, once the cache has expired. The result keeps the order
        /// of the cached, name-sorted list, not the order of LegislationCountryCodes.
        /// </summary>
        public List<Country> GetLegislationCountriesFromCache()
        {
            if (!LazyBarrel.Current.IsExpired(CacheConstants.Countries))
            {
                var countries = LazyBarrel.Current.Get<List<Country>>(CacheConstants.Countries);

                return countries.Where(c => LegislationCountryCodes.Contains(c.Code)).ToList();
            }

            return null;
        }

        /// <summary>
        /// Exact, case-sensitive match on Code; returns null when the cache has expired or no
        /// country has that code.
        /// </summary>
        public Country? GetCountryFromCacheByCode(string countryCode)
        {
            if (!LazyBarrel.Current.IsExpired(CacheConstants.Countries))
            {
                var countries = LazyBarrel.Current.Get<List<Country>>(CacheConstants.Countries);

                return countries.FirstOrDefault(c => c.Code.Equals(countryCode));
            }

            return null;
        }

        public async Task<Response<CityPagedList>> GetAllCitiesForBelgiumAsync(CancellationToken cancellationToken)
        {
            try
            {
                // The first request asks for one record only, to learn Paging.TotalRecordCount. If
                // it reports 581 records, the second request asks for page 1 with page size 581,
                // so every city comes back in one response.
                var defaultRequestSize = 1;

                var pagedRequest = new PagedRequest()
                {
                    PagedRequestBody = new PagedRequestBody
                    {
                        Page = 1,
                        PageSize = defaultRequestSize,
                        Filter = string.Empty,
                    }
                };

                var testResult = await _countryService.SearchCitiesForBelgiumAsync(pagedRequest, cancellationToken).ConfigureAwait(false);

                // Change page size to full to get all cities in one request
                pagedRequest.PagedRequestBody.PageSize = testResult.Paging.TotalRecordCount;

                var result = await _countryService.SearchCitiesForBelgiumAsync(pagedRequest, cancellationToken).ConfigureAwait(false);

                return new Response<CityPagedList>(result);
            }
            catch (TaskCanceledException exception)
            {
                _logger.LogError(exception);

                return exception.AsErrorResponse<CityPagedList>(AppErrorConstants.TaskCanceled);
            }
            catch (OperationCanceledException exception)
            {
                _logger.LogError(exception);

                return exception.AsErrorResponse<CityPagedList>(AppErrorConstants.TaskCanceled);
            }
            catch (Exception exception)
            {
                _logger.LogError(exception);

                return exception.AsErrorResponse<CityPagedList>();
            }
        }

        /// <summary>
        /// Every WavesRoomTypesEnum value except Default, in ascending order of underlying value as
        /// Enum.GetValues returns them. Except also drops duplicate values.
        /// </summary>
        public List<WavesRoomTypesEnum> GetAllWavesRooms()
        {
            var defaultSelection = new List<WavesRoomTypesEnum>
            {
                WavesRoomTypesEnum.Default,
            };

            var allWavesRooms = Enum.GetValues(typeof(WavesRoomTypesEnum))
                .Cast<WavesRoomTypesEnum>()
                .Except(defaultSelection)
                .ToList();

            return allWavesRooms;
        }

        /// <summary>
        /// The same room types, in the same order, as the Residential list in
        /// GetRoomTypeByBuildingType, except that Other is left out. Each call builds a new list.
        /// </summary>
        public List<RoomType> GetWavesIconRoomTypes()
        {
            return new List<RoomType>
            {
                RoomType.LivingRoom,
                RoomType.BedRoom,
                RoomType.BabyRoom,
                RoomType.KidsRoom,
                RoomType.TeenagerRoom,
                RoomType.MasterBedroom,
                RoomType.SecondBedroom,
                RoomType.ParentsRoom,
                RoomType.Office,
                RoomType.DentalOffice,
                RoomType.Fitness,
                RoomType.PianoRoom,
                RoomType.Study,
                RoomType.Storage,
                RoomType.Attic,
                RoomType.LaundryRoom,
                RoomType.GroceryRoom,
                RoomType.WineRoom,
                RoomType.GuestRoom,
                RoomType.OpenSpaceRoom,
                RoomType.Hallway,
                RoomType.Basement,
            };
        }

        /// <summary>
        /// Building types other than Public and Residential get an empty list.
        /// </summary>
        public List<RoomType> GetRoomTypeByBuildingType(BuildingType buildingType)
        {
            // Each call builds a new list, so callers may change the result without affecting
            // later calls.
            return buildingType switch
            {
                BuildingType.Public => new List<RoomType>
                {
                    RoomType.Amenity,
                    RoomType.BathRoom,
                    RoomType.Cloakroom,
                    RoomType.Dresser,
                    RoomType.ConsultationRoom,
                    RoomType.DiningRoom,
                    RoomType.Office,
                    RoomType.SittingRoom,
                    RoomType.PlayRoom,
                    RoomType.Fitness,
                    RoomType.Hallway,
                    RoomType.MediaRoom,
                    RoomType.HomeOffice,
                    RoomType.Kitchen,
                    RoomType.LaundryRoom,
                    RoomType.Loggia,
                    RoomType.MultipurposeHall,
                    RoomType.Orangery,
                    RoomType.Other,
                    RoomType.Shower,
                    RoomType.Stairwell,
                    RoomType.Storage,
                    RoomType.Terrace,
                    RoomType.Toilet,
                    RoomType.UtilityRoom,
                    RoomType.Veranda,
                    RoomType.Workshop,
                },
                BuildingType.Residential => new List<RoomType>
                {
                    RoomType.LivingRoom,
                    RoomType.BedRoom,
                    RoomType.BabyRoom,
                    RoomType.KidsRoom,
                    RoomType.TeenagerRoom,
                    RoomType.MasterBedroom,
                    RoomType.SecondBedroom,
                    RoomType.ParentsRoom,
                    RoomType.Office,
                    RoomType.DentalOffice,
                    RoomType.Fitness,
                    RoomType.PianoRoom,
                    RoomType.Study,
                    RoomType.Storage,
                    RoomType.Attic,
                    RoomType.LaundryRoom,
                    RoomType.GroceryRoom,
                    RoomType.WineRoom,
                    RoomType.GuestRoom,
                    RoomType.OpenSpaceRoom,
                    RoomType.Hallway,
                    RoomType.Basement,
                    RoomType.Other,
                },
                _ => new List<RoomType>()
            };
        }

        /// <summary>
        /// Declared async void so that it fits Prism's Action subscriber. The result is discarded,
        /// because the call only matters for the cache write it causes, and no caller can await it
        /// or observe an exception from it.
        /// </summary>
        private async void CacheSetupCountries()
        {
            // just fetch countries this will also cache them.
            await GetCountriesAsync();
        }

        private void ClearCountriesCache()
        {
            // Removes only the countries entry; other cached entries are kept.
            LazyBarrel.Current.Empty(CacheConstants.Countries);
        }

        private void ClearCountriesAndUpdateCache()
        {
            // Emptying the cache first forces the following fetch past the cache and onto the
            // service, which is then called in the new language.
            Task.Run(() =>
            {
                ClearCountriesCache();
                CacheSetupCountries();
            });
        }

        private async Task<Response<List<Country>>> GetCountriesFromService()
        {
            try
            {
                if (ConnectivityCheck.HasInternetAccess())
                {
                    // Falls back to the English description when the current language has no API
                    // language. The language is set on RestServiceFactory before the countries
                    // request is made.
                    var currentApiLanguage = I18nManager.CurrentLanguage.GetApiLanguage() ?? ApiLanguageEnum.English.GetDescription();

                    RestServiceFactory.ChangeLanguage(currentApiLanguage);

                    // fetch countries apply sorting by name
                    var result = await _countryService
                        .GetCountriesSortedByNameAsync()
                        .ConfigureAwait(false);

                    // sort result alphabetically by Name
                    var countries = result
                        .OrderBy(r => r.Name)
                        .ToList();

                    // cache result
                    LazyBarrel.Current.Add(CacheConstants.Countries, countries, CacheConstants.Expirations.CodeList);

                    // return result as response
                    return countries.AsResponse();
                }

                // Without internet access, returns null data with the NoCountriesFound code and
                // leaves the cache as it was.
                return new Response<List<Country>>(null, AppErrorConstants.NoCountriesFound);
            }
            catch (Exception ex)
            {
                // Failures from the service call or the cache write are logged and returned as an
                // error response, so no exception leaves this method.
                _logger.LogError(ex);

                return ex.AsErrorResponse<List<Country>>();
            }
        }
    }
}
