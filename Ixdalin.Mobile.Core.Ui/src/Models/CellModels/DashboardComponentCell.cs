/*
 * Models one dashboard tile for a device group, or for a room when IsRoom is set. It has two
 * action buttons, open-or-on and close-or-off, plus a details command, progress values and failure
 * lists. Each state method sets the states and titles of both buttons together, so the pair stays
 * consistent. While an action runs, the active button gets InProgress and the stop text, but with
 * HasLimitedFunctionality it gets Loading instead and keeps its normal text. SetStoppedButtonState
 * returns each button to Default, or to Reset when that button's progress has reached 100.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class DashboardComponentCell : BindableBase
{
    /// <summary>
    /// Progress values are percentages; a button whose progress is at or above 100 counts as
    /// finished in SetStoppedButtonState.
    /// </summary>
    private const int MaxPercentage = 100;

    /// <summary>
    /// Button texts fixed at construction. Every state method copies them into the two title
    /// properties, so a title set from outside is overwritten at the next state change.
    /// _txtStopIcon holds the constructor's txtStop text.
    /// </summary>
    private readonly string _txtOpenOrOn;
    private readonly string _txtCloseOrOff;
    private readonly string _txtStopIcon;

    private Guid _deviceGroupId;
    private string _icon;
    private ComponentType _type;
    private bool _isRoom;
    private string _name;
    private bool _hasLimitedFunctionality;
    private Component _firstAvailableComponent;
    private int _firstAvailableComponentPosition;
    private int _deviceCount;
    private string _deviceCountTitle;
    private bool _isLocked;
    private string _openOrOnActionTitle;
    private string _closeOrOffActionTitle;
    private ICommand _commandOnOpenOrOnAction;
    private ICommand _commandOnCloseOrOffAction;
    private ICommand _commandOnDetails;
    private int _closeOrOffProgress;
    private int _openOrOnProgress;
    private DashboardDeviceButtonState _openOrOnButtonState;
    private DashboardDeviceButtonState _closeOrOffButtonState;
    private IEnumerable<Component> _componentsWithFailedStatus;
    private IEnumerable<Component> _componentsWithFailures;
    private IComponentStatus _componentStatus;
    private double _decidedButtonWidth;

    /// <summary>
    /// The three texts cannot be changed later. The button titles stay null until a state method or
    /// a caller sets them.
    /// </summary>
    public DashboardComponentCell(string txtOpenOrOn, string txtCloseOrOff, string txtStop)
    {
        _txtOpenOrOn = txtOpenOrOn;
        _txtCloseOrOff = txtCloseOrOff;
        _txtStopIcon = txtStop;
    }

    public Guid DeviceGroupId
    {
        get => _deviceGroupId;
        set => SetProperty(ref _deviceGroupId, value, nameof(DeviceGroupId));
    }

    public string Icon
    {
        get => _icon;
        set => SetProperty(ref _icon, value, nameof(Icon));
    }

    public ComponentType Type
    {
        get => _type;
        set => SetProperty(ref _type, value, nameof(Type));
    }

    public bool IsRoom
    {
        get => _isRoom;
        set => SetProperty(ref _isRoom, value, nameof(IsRoom));
    }

    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value, nameof(Name));
    }

    public bool HasLimitedFunctionality
    {
        get => _hasLimitedFunctionality;
        set => SetProperty(ref _hasLimitedFunctionality, value, nameof(HasLimitedFunctionality));
    }

    public Component FirstAvailableComponent
    {
        get => _firstAvailableComponent;
        set => SetProperty(ref _firstAvailableComponent, value, nameof(FirstAvailableComponent));
    }

    public int FirstAvailableComponentPosition
    {
        get => _firstAvailableComponentPosition;
        set => SetProperty(ref _firstAvailableComponentPosition, value, nameof(FirstAvailableComponentPosition));
    }

    public int DeviceCount
    {
        get => _deviceCount;
        set => SetProperty(ref _deviceCount, value, nameof(DeviceCount));
    }

    public string DeviceCountTitle
    {
        get => _deviceCountTitle;
        set => SetProperty(ref _deviceCountTitle, value, nameof(DeviceCountTitle));
    }

    public bool IsLocked
    {
        get => _isLocked;
        set => SetProperty(ref _isLocked, value, nameof(IsLocked));
    }

    public string OpenOrOnActionTitle
    {
        get => _openOrOnActionTitle;
        set => SetProperty(ref _openOrOnActionTitle, value, nameof(OpenOrOnActionTitle));
    }

    public string CloseOrOffActionTitle
    {
        get => _closeOrOffActionTitle;
        set => SetProperty(ref _closeOrOffActionTitle, value, nameof(CloseOrOffActionTitle));
    }

    public ICommand CommandOnOpenOrOnAction
    {
        get => _commandOnOpenOrOnAction;
        set => SetProperty(ref _commandOnOpenOrOnAction, value, nameof(CommandOnOpenOrOnAction));
    }

    public ICommand CommandOnCloseOrOffAction
    {
        get => _commandOnCloseOrOffAction;
        set => SetProperty(ref _commandOnCloseOrOffAction, value, nameof(CommandOnCloseOrOffAction));
    }

    public ICommand CommandOnDetails
    {
        get => _commandOnDetails;
        set => SetProperty(ref _commandOnDetails, value, nameof(CommandOnDetails));
    }

    public int CloseOrOffProgress
    {
        get => _closeOrOffProgress;
        set => SetProperty(ref _closeOrOffProgress, value, nameof(CloseOrOffProgress));
    }

    public int OpenOrOnProgress
    {
        get => _openOrOnProgress;
        set => SetProperty(ref _openOrOnProgress, value, nameof(OpenOrOnProgress));
    }

    public DashboardDeviceButtonState OpenOrOnButtonState
    {
        get => _openOrOnButtonState;
        set => SetProperty(ref _openOrOnButtonState, value, nameof(OpenOrOnButtonState));
    }

    public DashboardDeviceButtonState CloseOrOffButtonState
    {
        get => _closeOrOffButtonState;
        set => SetProperty(ref _closeOrOffButtonState, value, nameof(CloseOrOffButtonState));
    }


    public IEnumerable<Component> ComponentsWithFailedStatus
    {
        get => _componentsWithFailedStatus;
        set
        {
            SetProperty(ref _componentsWithFailedStatus, value, nameof(ComponentsWithFailedStatus));
            // ShowFailure is computed from both failure lists, so each list setter also raises its
            // change event. That event fires even when SetProperty found no change.
            RaisePropertyChanged(nameof(ShowFailure));
        }
    }

    public IEnumerable<Component> ComponentsWithFailures
    {
        get => _componentsWithFailures;
        set
        {
            SetProperty(ref _componentsWithFailures, value, nameof(ComponentsWithFailures));
            RaisePropertyChanged(nameof(ShowFailure));
        }
    }

    public bool ShowFailure
    {
        // Combines the two failure lists with OR: the failure shows when either list is not
        // reported as null-or-empty by IsNullOrEmpty.
        get => !ComponentsWithFailedStatus.IsNullOrEmpty() || !ComponentsWithFailures.IsNullOrEmpty();
    }

    public IComponentStatus ComponentStatus
    {
        get => _componentStatus;
        set => SetProperty(ref _componentStatus, value, nameof(ComponentStatus));
    }
    public double DecidedButtonWidth
    {
        get => _decidedButtonWidth;
        set => SetProperty(ref _decidedButtonWidth, value, nameof(DecidedButtonWidth));
    }
    /// <summary>
    /// Unlike the other properties, this one raises no change notification when assigned, so a
    /// binding made earlier does not see a new command.
    /// </summary>
    public DelegateCommand<double?> CommandUpdateButtonWidth { get; set; }

    public bool IsLoading
    {
        // Computed on each read: true while either button is Loading. Setting a button state
        // raises no IsLoading change event.
        get => OpenOrOnButtonState == DashboardDeviceButtonState.Loading || CloseOrOffButtonState == DashboardDeviceButtonState.Loading;
    }

    /// <summary>
    /// Shows a stop request as waiting. With isStoppingOpen true the open-or-on button goes to
    /// Loading; with false the close-or-off button does. In both cases the other button goes Off.
    /// </summary>
    public void ShowIsStoppingState(bool isStoppingOpen)
    {
        if (isStoppingOpen)
        {
            SetOpenOrOnIsLoading();
        }
        else
        {
            SetCloseOrOffIsLoading();
        }
    }

    /// <summary>
    /// Marks the open-or-on action as waiting: that button becomes Loading and the other Off. Both
    /// titles return to their normal texts, which removes any stop text.
    /// </summary>
    public void SetOpenOrOnIsLoading()
    {
        OpenOrOnButtonState = DashboardDeviceButtonState.Loading;
        OpenOrOnActionTitle = _txtOpenOrOn;
        CloseOrOffButtonState = DashboardDeviceButtonState.Off;
        CloseOrOffActionTitle = _txtCloseOrOff;
    }

    public void SetCloseOrOffIsLoading()
    {
        OpenOrOnButtonState = DashboardDeviceButtonState.Off;
        OpenOrOnActionTitle = _txtOpenOrOn;
        CloseOrOffButtonState = DashboardDeviceButtonState.Loading;
        CloseOrOffActionTitle = _txtCloseOrOff;
    }

    /// <summary>
    /// Shows a running close-or-off action: its button becomes InProgress with the stop text as its
    /// title, and the other button goes Off. Example: with HasLimitedFunctionality true, the call
    /// ends in SetCloseOrOffIsLoading, so the button shows Loading and keeps its close text.
    /// </summary>
    public void SetCloseOrOffInProgress()
    {
        if (HasLimitedFunctionality)
        {
            SetCloseOrOffIsLoading();
            return;
        }

        OpenOrOnButtonState = DashboardDeviceButtonState.Off;
        OpenOrOnActionTitle = _txtOpenOrOn;
        CloseOrOffButtonState = DashboardDeviceButtonState.InProgress;
        CloseOrOffActionTitle = _txtStopIcon;
    }

    /// <summary>
    /// Same as SetCloseOrOffInProgress with the buttons swapped: InProgress and the stop text go to
    /// the open-or-on button.
    /// </summary>
    public void SetOpenOrOnInProgress()
    {
        if (HasLimitedFunctionality)
        {
            SetOpenOrOnIsLoading();
            return;
        }

        OpenOrOnButtonState = DashboardDeviceButtonState.InProgress;
        OpenOrOnActionTitle = _txtStopIcon;
        CloseOrOffButtonState = DashboardDeviceButtonState.Off;
        CloseOrOffActionTitle = _txtCloseOrOff;
    }

    /// <summary>
    /// Ends any action. Both titles return to their normal texts, and each button's state follows
    /// its own progress. Example: OpenOrOnProgress 100 and CloseOrOffProgress 40 give Reset on
    /// open-or-on and Default on close-or-off. The progress values are read as set and are not
    /// recomputed here.
    /// </summary>
    public void SetStoppedButtonState()
    {
        OpenOrOnButtonState = OpenOrOnProgress >= MaxPercentage
            ? DashboardDeviceButtonState.Reset
            : DashboardDeviceButtonState.Default;
        OpenOrOnActionTitle = _txtOpenOrOn;
        CloseOrOffButtonState = CloseOrOffProgress >= MaxPercentage
            ? DashboardDeviceButtonState.Reset
            : DashboardDeviceButtonState.Default;
        CloseOrOffActionTitle = _txtCloseOrOff;
    }
}
