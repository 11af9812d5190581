using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using System.Windows.Input;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A role the user can take in the setup: end user or professional installer.
/// </summary>
public class RoleCell : BaseCell
{
    private string _title;
    public string Title { get => _title; set => SetProperty(ref _title, value); }

    private RoleTypeEnum _roleType;
    public RoleTypeEnum RoleType { get => _roleType; set => SetProperty(ref _roleType, value); }

    private ICommand _commandOnClick;
    public ICommand CommandOnClick { get => _commandOnClick; set => SetProperty(ref _commandOnClick, value); }

    private bool _isSelected;
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
}
