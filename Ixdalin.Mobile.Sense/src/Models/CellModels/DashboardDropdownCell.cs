/*
 * Bindable state of one device entry in the dashboard's dropdown. Each property notifies through
 * SetProperty, so a bound row follows changes to its title, icon and selection.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using System.Windows.Input;
using System;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A device in the dashboard's device list.
/// </summary>
public class DashboardDropdownCell : BaseCell
{
    /// <summary>
    /// Nullable, so an entry can exist without a device id.
    /// </summary>
    private Guid? _deviceId;
    public Guid? DeviceId { get => _deviceId; set => SetProperty(ref _deviceId, value); }

    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private string _icon;
    public string Icon { get => _icon; set => SetProperty(ref _icon, value); }

    private bool _isSelected;
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }
}
