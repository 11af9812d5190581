/*
 * One device in a selection list, identified by DeviceId and shown by its Name.
 * CommandDeviceSelected is its selection command, and IsConfigured is a bindable flag that starts
 * false; each setter raises change notification.
 */
using System;
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class DeviceSelectionCell : BaseCell
{
    private Guid _deviceId;
    public Guid DeviceId
    {
        get => _deviceId;
        set => SetProperty(ref _deviceId, value, nameof(DeviceId));
    }

    private string _name;
    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value, nameof(Name));
    }

    private ICommand _commandDeviceSelected;
    public ICommand CommandDeviceSelected
    {
        get => _commandDeviceSelected;
        set => SetProperty(ref _commandDeviceSelected, value, nameof(CommandDeviceSelected));
    }

    private bool _isConfigured;
    public bool IsConfigured
    {
        get => _isConfigured;
        set => SetProperty(ref _isConfigured, value, nameof(IsConfigured));
    }
}
