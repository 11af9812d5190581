/*
 * Holds the bindable state of one device row in setup: the device, its title, a tap command, a
 * separate identify command and a flag for running identification. Each property stores its value
 * through SetProperty of BaseCell.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using System.Windows.Input;
using Device = Ixdalin.Mobile.Sdk.Core.Models.Device;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A device found during setup, selected by tapping it and made to identify itself by its
/// button.
/// </summary>
public class SetupDeviceCell : BaseCell
{
    private Device _device;
    public Device Device { get => _device; set => SetProperty(ref _device, value); }

    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }

    private ICommand _commandOnClickIdentify;
    public ICommand CommandOnClickIdentify { get => _commandOnClickIdentify; set => SetProperty(ref _commandOnClickIdentify, value); }

    /// <summary>
    /// Nothing in this class sets this flag, so the code running identification must switch it on
    /// and off.
    /// </summary>
    private bool _isIdentifyActive;
    public bool IsIdentifyActive { get => _isIdentifyActive; set => SetProperty(ref _isIdentifyActive, value); }
}
