/*
 * Describes one component button for binding: which component it stands for, how it is labelled
 * and drawn, and its selection, type, state and failure status. It also holds the command to run
 * when the button is clicked. It derives directly from Prism's BindableBase rather than from
 * BaseCell, so it is not one of the BaseCell list cells. Every setter goes through SetProperty,
 * which raises PropertyChanged only when the new value differs from the stored one.
 */
using System;
using System.Windows.Input;
using Prism.Mvvm;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sdk.Core.Models;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class ComponentButtonCell : BindableBase
{
    private Guid _id;

    public Guid Id
    {
        get => _id;
        set => SetProperty(ref _id, value, nameof(Id));
    }

    /// <summary>
    /// FirstComponent and Component are separate properties; setting one leaves the other
    /// unchanged.
    /// </summary>
    private Component _firstComponent;
    public Component FirstComponent
    {
        get => _firstComponent;
        set => SetProperty(ref _firstComponent, value, nameof(FirstComponent));
    }

    private Component _component;
    public Component Component
    {
        get => _component;
        set => SetProperty(ref _component, value, nameof(Component));
    }

    private string _name;
    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value, nameof(Name));
    }

    private string _icon;
    public string Icon
    {
        get => _icon;
        set => SetProperty(ref _icon, value, nameof(Icon));
    }

    /// <summary>
    /// ShowSeparator starts true, unlike the other flags here, which start false.
    /// </summary>
    private bool _showSeparator = true;
    public bool ShowSeparator
    {
        get => _showSeparator;
        set => SetProperty(ref _showSeparator, value, nameof(ShowSeparator));
    }

    private bool _isSelected;
    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value, nameof(IsSelected));
    }

    private ConnectionProtocolTypeEnum _connectionProtocolType;
    public ConnectionProtocolTypeEnum ConnectionProtocolType
    {
        get => _connectionProtocolType;
        set => SetProperty(ref _connectionProtocolType, value, nameof(ConnectionProtocolType));
    }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick
    {
        get => _commandOnClick;
        set => SetProperty(ref _commandOnClick, value, nameof(CommandOnClick));
    }

    private ComponentButtonTypeEnum _type;
    public ComponentButtonTypeEnum Type
    {
        get => _type;
        set => SetProperty(ref _type, value, nameof(Type));
    }

    private ComponentButtonStateEnum _state;
    public ComponentButtonStateEnum State
    {
        get => _state;
        set => SetProperty(ref _state, value, nameof(State));
    }

    /// <summary>
    /// HasComponentFailure is a plain flag set by callers; nothing here derives it from State or
    /// Component.
    /// </summary>
    private bool _hasComponentFailure;
    public bool HasComponentFailure
    {
        get => _hasComponentFailure;
        set => SetProperty(ref _hasComponentFailure, value, nameof(HasComponentFailure));
    }

    private DeviceType _connectedDeviceType;
    public DeviceType ConnectedDeviceType
    {
        get => _connectedDeviceType;
        set => SetProperty(ref _connectedDeviceType, value, nameof(ConnectedDeviceType));
    }
}
