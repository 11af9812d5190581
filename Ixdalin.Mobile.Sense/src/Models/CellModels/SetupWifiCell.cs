/*
 * Holds the bindable state of one listed Wi-Fi network: the WifiModel it stands for, the command
 * to run on a tap and whether to show a separator. Each setter stores its value through the base
 * SetProperty.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A Wi-Fi network the device sees.
/// </summary>
public class SetupWifiCell : BaseCell
{
    private WifiModel _wifiModel;
    public WifiModel WifiModel { get => _wifiModel; set => SetProperty(ref _wifiModel, value); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }

    private bool _showSeparator;
    public bool ShowSeparator { get => _showSeparator; set => SetProperty(ref _showSeparator, value); }
}
