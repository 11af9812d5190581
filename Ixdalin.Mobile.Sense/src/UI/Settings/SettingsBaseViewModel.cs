/*
 * Provides the shared base for settings screens: a bindable list of cells, plus flags for an empty
 * list, changed values and whether scrolling is allowed. CreateCellsGroup frames a list of cells
 * as one visual group by putting a header cell first and, optionally, a footer cell last.
 * DisplaySaveAdjustmentsAlert asks the save-or-discard question with a platform-specific dialog.
 * ExecuteSafelyAsync runs async work behind the IsBusy flag and turns any failure into a logged
 * error, an error display and an empty-list state.
 */
using System.Windows.Input;
using Prism.Events;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Managers;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sdk.Core.Logging;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Models.CellModels;
using Microsoft.Maui.Devices;
using Ixdalin.Mobile.Sense.Logic.Extensions;
using Prism.Navigation.Xaml;
using Ixdalin.Mobile.Sense.UI.Base;
using Ixdalin.Mobile.Sense.Extensions;

namespace Ixdalin.Mobile.Sense.UI.Settings;

internal class SettingsBaseViewModel : BaseViewModel
{
    #region Fields

    protected readonly ILogger _logger;
    private readonly IDialogManager _dialogManager;
    private bool _isEmptyList;
    private bool _hasChangedValues;
    private string _txtEmptyListMessage;

    /// <summary>
    /// Backing field for Items, starting as an empty collection so bindings never see null before a
    /// subclass fills it.
    /// </summary>
    public CustomIxdalinObservableCollection<BaseCell> _items = [];
    private bool _isScrollingAllowed = true;
    #endregion

    public SettingsBaseViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer)
    {
        _dialogManager = dependencyContainer.DialogManager;
        _logger = dependencyContainer.Logger;
        // The default empty-list text is a general error message, which fits the failure path in
        // ExecuteSafelyAsync that sets IsEmptyList.
        TxtEmptyListMessage = I18NManager.Translate("error_general_message");
    }

    #region translations

    /// <summary>
    /// These texts are translated on every get, so they follow the current language at the moment a
    /// dialog is shown.
    /// </summary>
    protected string TxtGeneralSave
    {
        get => I18NManager.Translate("general_save");
    }
    protected string TxtGeneralDiscard
    {
        get => I18NManager.Translate("general_discard");
    } 
    protected string TxtSaveAdjustments
    {
        get => I18NManager.Translate("general_save_adjustments");
    }
    #endregion

    #region bindable properties
    public CustomIxdalinObservableCollection<BaseCell> Items { get => _items; set => SetProperty(ref _items, value); }

    public bool IsEmptyList { get => _isEmptyList; set => SetProperty(ref _isEmptyList, value); }

    public bool HasChangedValues { get => _hasChangedValues; set => SetProperty(ref _hasChangedValues, value); }

    public string TxtEmptyListMessage { get => _txtEmptyListMessage; set => SetProperty(ref _txtEmptyListMessage, value); }

    public bool IsScrollingAllowed { get => _isScrollingAllowed; set => SetProperty(ref _isScrollingAllowed, value); }

    #endregion

    /// <summary>
    /// The caller's list is changed in place and returned. For example, two cells ending in a
    /// GroupedListButtonCell come back as four: header, first cell, button with its separator
    /// hidden, and footer.
    /// </summary>
    protected List<BaseCell> CreateCellsGroup(List<BaseCell> cells, string name = null, bool isFirstGroup = false, bool showFooterSeparator = true, bool showTallHeader = false, bool showHeaderSeparator = true, string icon = null, ICommand commandIconTapped = null)
    {
        // Only a button cell in the last position loses its separator, so nothing is drawn between
        // it and the end of the group.
        if (!cells.IsNullOrEmpty() && cells.Last() is GroupedListButtonCell button)
        {
            button.ShowSeparator = false;
        }

        var header = new GroupedListHeaderCell
        {
            Name = name,
            IsFirstGroup = isFirstGroup,
            ShowFooterSeparator = showFooterSeparator,
            ShowHeaderSeparator = showHeaderSeparator,
            ShowTallHeader = showTallHeader,
            Icon = icon,
            CommandIconTapped = commandIconTapped
        };

        cells.Insert(0, header);

        // showFooterSeparator controls two things: the header's ShowFooterSeparator value and
        // whether a footer cell is appended.
        if (showFooterSeparator)
        {
            cells.Add(new GroupedListFooterCell());
        }

        return cells;
    }

    /// <summary>
    /// A true result means the Save button was chosen. iOS uses Prism's page dialog; other
    /// platforms use the injected dialog manager with the same texts.
    /// </summary>
    protected async Task<bool> DisplaySaveAdjustmentsAlert()
        => DeviceInfo.Platform == DevicePlatform.iOS ?
            await PageDialogService.DisplayAlertAsync(string.Empty, TxtSaveAdjustments, TxtGeneralSave, TxtGeneralDiscard) :
            await _dialogManager.ShowConfirmationDialog(string.Empty, TxtSaveAdjustments, TxtGeneralSave, TxtGeneralDiscard);

    /// <summary>
    /// The exception is logged and not rethrown, so callers cannot tell failure from success except
    /// through IsEmptyList. IsBusy is reset in finally on both paths.
    /// </summary>
    protected async Task ExecuteSafelyAsync(Func<Task> func)
    {
        try
        {
            IsBusy = true;

            await func();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex);
            HandleError(errorMessage: null, errorCode: null);
            IsEmptyList = true;
        }
        finally
        {
            IsBusy = false;
        }
    }
}
