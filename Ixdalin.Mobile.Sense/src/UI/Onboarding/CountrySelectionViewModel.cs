/*
 * Lets the user pick a country from a list loaded through the code-list manager, shown either
 * grouped by first letter or filtered by search text. InitializeAsync loads the countries, waits
 * for an optional Belgian-cities task handed over by the caller, then reads the current country
 * code and styling flag and builds the groups. Both lists are rebuilt from the same country list,
 * mark the current code as selected and choose the checkmark colour from the flag. Setting
 * SelectedItem sends the chosen code back to the previous page.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Onboarding
{
    public class CountrySelectionViewModel : BaseViewModel, IInitializeAsync
    {
        private readonly ICodeListManager _codeListManager;
        /// <summary>
        /// Filled only by LoadCountriesAsync; if the request fails it stays empty, so both the
        /// grouped list and any search show nothing.
        /// </summary>
        private readonly List<Country> _countries = new List<Country>();
        private string _selectedCountryCode;
        private CustomIxdalinObservableCollection<GroupCountryInfo> _groupedCountries = new CustomIxdalinObservableCollection<GroupCountryInfo>();
        private CustomIxdalinObservableCollection<CountryCell> _searchResultList = new CustomIxdalinObservableCollection<CountryCell>();
        private bool _isIxdalinBlueStyling;
        private string _searchText;
        private CountryCell _selectedItem;

        #region -- Constructors --

        public CountrySelectionViewModel(IBaseViewModelDependencyContainer dependencyContainer, ICodeListManager codeListManager)
            : base(dependencyContainer)
        {
            _codeListManager = codeListManager;
        }

        #endregion

        #region -- Public Properties --

        public string TxtTitle => I18NManager.Translate("country_selection_title");

        public string TxtSearch => I18NManager.Translate("search");

        public string SearchText
        {
            get => _searchText;

            set
            {
                SetProperty(ref _searchText, value, nameof(SearchText));
                // Runs on every assignment, even when the value is unchanged, rebuilding
                // SearchResultList from the full country list.
                UpdateSearchList(value);
            }
        }

        public CustomIxdalinObservableCollection<GroupCountryInfo> GroupedCountries
        {
            get => _groupedCountries;

            set => SetProperty(ref _groupedCountries, value, nameof(GroupedCountries));
        }

        public CustomIxdalinObservableCollection<CountryCell> SearchResultList
        {
            get => _searchResultList;

            set => SetProperty(ref _searchResultList, value, nameof(SearchResultList));
        }

        public CountryCell SelectedItem
        {
            get => _selectedItem;

            set
            {
                SetProperty(ref _selectedItem, value);
                // Any non-null selection immediately navigates back; a null selection is ignored.
                UpdateSelectedItem(value);
            }
        }

        #endregion

        #region -- Overrides --

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            IsBusy = true;

            // The caller may pass a running task; without it only the country load is awaited.
            var updateBelgianCitiesTask = parameters.GetValue<Task>(NavigationUrlParameters.UpdateBelgianCitiesTask);
            var loadCountriesTask = LoadCountriesAsync();

            if (updateBelgianCitiesTask != null)
            {
                // Awaiting both keeps IsBusy true until the city update and the country load have
                // both finished.
                await Task.WhenAll(updateBelgianCitiesTask, loadCountriesTask);
            }
            else
            {
                await loadCountriesTask;
            }

            IsBusy = false;
            // These fields are read after loading but before SetupCountries, which uses them to
            // set IsSelected and CheckmarkColor.
            _selectedCountryCode = parameters.GetValue<string>(NavigationUrlParameters.SelectedCountryCodeParameter);
            _isIxdalinBlueStyling = parameters.GetValue<bool>(NavigationUrlParameters.IsIxdalinBlueStyling);

            SetupCountries();
        }

        private async Task LoadCountriesAsync()
        {
            var countryResponse = await _codeListManager.GetCountriesAsync();
            if (countryResponse.IsSuccess)
            {
                _countries.AddRange(countryResponse.Result);
            }
            else
            {
                // On failure the response goes to HandleError and nothing is added to _countries.
                HandleError(countryResponse.Message, null, null, countryResponse);
            }
        }

        #endregion

        #region -- Private helpers --

        private void SetupCountries()
        {
            var groupList = new List<GroupCountryInfo>();
            // Key is the upper-cased first character of the name, e.g. "belgium" gives "B"; a null
            // name gives an empty key. GroupBy keeps groups in the order their first country
            // appears in _countries, so the list is not re-sorted here.
            var groupedCountries = _countries.Select(e => new CountryCell
            {
                Country = e,
                IsSelected = string.Equals(e.Code, _selectedCountryCode),
                CheckmarkColor = _isIxdalinBlueStyling ? SenseColors.IxdalinBlue : SenseColors.GradientBlueBottom
            }).GroupBy(e => e.Country.Name?.FirstOrDefault().ToString().ToUpperInvariant() ?? string.Empty);

            foreach (var grouping in groupedCountries)
            {
                var group = new GroupCountryInfo
                {
                    ShortName = grouping.Key
                };
                group.AddRange(grouping);
                groupList.Add(group);
            }

            GroupedCountries.ReplaceWith(groupList);
        }

        private void UpdateSearchList(string searchString)
        {
            // Case-insensitive substring match: "bel" matches "Belgium" and "Belize". An empty
            // search string matches every country, because IndexOf returns 0 for it.
            var list = _countries.Where(c => c.Name.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) > -1)
                .Select(c => new CountryCell
                {
                    Country = c,
                    IsSelected = string.Equals(c.Code, _selectedCountryCode),
                    CheckmarkColor = _isIxdalinBlueStyling ? SenseColors.IxdalinBlue : SenseColors.GradientBlueBottom
                });

            SearchResultList.ReplaceWith(list);
        }

        private void UpdateSelectedItem(CountryCell item)
        {
            if (item == null)
            {
                return;
            }

            var navParams = new NavigationParameters
            {
                { NavigationUrlParameters.SelectedCountryCodeParameter, item.Country.Code }
            };
            // The selected country's code is returned under the same parameter key this page reads
            // on entry; the navigation task is not awaited.
            NavigationService.GoBackAsync(navParams);
        }

        #endregion
    }
}
