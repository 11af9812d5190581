using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Logic.Models;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A product the user can set up, with its picture on the left or the right.
/// </summary>
public class SetupDeviceTypeCell : BaseCell
{
    private VentilationProduct _product;
    public VentilationProduct Product { get => _product; set => SetProperty(ref _product, value); }

    private bool _showImageOnRight;
    public bool ShowImageOnRight { get => _showImageOnRight; set => SetProperty(ref _showImageOnRight, value); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }
}
