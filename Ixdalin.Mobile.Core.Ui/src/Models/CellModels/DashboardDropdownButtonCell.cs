/*
 * One selectable entry of a dashboard dropdown, tied to a device and a zone by their Guids and
 * showing a title and an icon. CommandOnClick runs on click and IsSelected marks the current
 * choice. Each setter raises change notification through SetProperty.
 */
using System;
using System.Windows.Input;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels;

public class DashboardDropdownButtonCell : BaseCell
{
    private Guid _deviceId;
    public Guid DeviceId
    {
        get => _deviceId;
        set => SetProperty(ref _deviceId, value, nameof(DeviceId));
    }

    private string _title;
    public string Title
    {
        get => _title;
        set => SetProperty(ref _title, value, nameof(Title));
    }

    private string _icon;
    public string Icon
    {
        get => _icon;
        set => SetProperty(ref _icon, value, nameof(Icon));
    }

    private bool _isSelected;
    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value, nameof(IsSelected));
    }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick
    {
        get => _commandOnClick;
        set => SetProperty(ref _commandOnClick, value, nameof(CommandOnClick));
    }

    /// <summary>
    /// The field is named _zoneTypeId but backs ZoneId, and change notification uses the name
    /// ZoneId.
    /// </summary>
    private Guid _zoneTypeId;
    public Guid ZoneId
    {
        get => _zoneTypeId;
        set => SetProperty(ref _zoneTypeId, value, nameof(ZoneId));
    }
}
