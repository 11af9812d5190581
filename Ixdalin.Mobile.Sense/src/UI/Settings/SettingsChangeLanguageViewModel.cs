/*
 * Implements the app language picker. Initialize builds one group of five language button cells.
 * Every cell shares CommandChangeLanguage and carries its own LanguageEnum as the command
 * parameter. Tapping a cell sets I18NManager.CurrentLanguage to the enum's description, moves the
 * checkmark to that cell, refreshes the title and publishes LanguageChangedEvent for other
 * listeners.
 */
using System.Windows.Input;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Events;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Settings;

internal class SettingsChangeLanguageViewModel : SettingsBaseViewModel, IInitialize
{
    #region Fields
    private readonly IEventAggregator _eventAggregator;

    /// <summary>
    /// Holds the same cell objects shown in Items, so SetChecks can update the selection without
    /// rebuilding the list.
    /// </summary>
    private List<BaseCell> _appLanguageGroup;
    #endregion

    #region Constructor

    public SettingsChangeLanguageViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, IEventAggregator eventAggregator) : base(dependencyContainer)
    {
        _eventAggregator = eventAggregator;
        // The command has to exist before Initialize, because CreateLanguageCell copies this
        // reference into each cell.
        CommandChangeLanguage = new LockedCommand<LanguageEnum?>(OnChangeLanguage);
    }

    #endregion

    #region Bindable properties

    public ICommand CommandChangeLanguage { get; }
    public string TxtTitle => I18NManager.Translate("settings_app_language_title");

    #endregion

    #region Navigation

    public void Initialize(INavigationParameters parameters)
    {
        // Russian comes last and passes false, so no separator is drawn under the final language.
        _appLanguageGroup =
        [
            CreateLanguageCell(I18NManager.Translate("settings_app_language_english"), LanguageEnum.English),
            CreateLanguageCell(I18NManager.Translate("settings_app_language_dutch"), LanguageEnum.Dutch),
            CreateLanguageCell(I18NManager.Translate("settings_app_language_french"), LanguageEnum.French),
            CreateLanguageCell(I18NManager.Translate("settings_app_language_german"), LanguageEnum.German),
            CreateLanguageCell(I18NManager.Translate("settings_app_language_russian"), LanguageEnum.Russian, false)
        ];

       Items.ReplaceWith(CreateCellsGroup(_appLanguageGroup, isFirstGroup: true));
    }

    private GroupedListLanguageButtonCell CreateLanguageCell(string title, LanguageEnum language, bool showSeparator = true)
    {
        var languageCell = new GroupedListLanguageButtonCell()
        {
            Title = title,
            CommandOnClick = CommandChangeLanguage,
            CommandOnClickParameter = language,
            ShowSeparator = showSeparator,
            ShowRightArrow = false,
            IsSelected = I18NManager.CurrentLanguage == language.GetDescription()
        };

        return languageCell;
    }
    #endregion

    #region Command methods

    private void OnChangeLanguage(LanguageEnum? language)
    {
        // A null parameter leaves the language, the checks and the event untouched.
        if (language == null)
        {
            return;
        }

        var languageKey = language.GetDescription();
        I18NManager.CurrentLanguage = languageKey;
        SetChecks(language.Value);
        _eventAggregator.GetEvent<LanguageChangedEvent>().Publish();
    }
    #endregion

    #region Private methods
    private void SetChecks(LanguageEnum locLanguage)
    {
        // TxtTitle is translated on each get, so raising the change makes the title reappear in
        // the newly chosen language.
        RaisePropertyChanged(nameof(TxtTitle));
        _appLanguageGroup
            .OfType<GroupedListLanguageButtonCell>()
            .ToList()
            .ForEach(x => x.IsSelected = Equals(locLanguage, x.CommandOnClickParameter));
    }
    #endregion
}
