/*
 * Shows a setup step where the user picks one of two roles and continues. Initialize reads the
 * factory-reset flag, suppresses connection events and fills Roles with two role cells and a
 * continue button, all wired to this view model's commands. Selecting a role re-evaluates the
 * continue command, which stays disabled until a role is chosen. Continuing saves the role and
 * moves on, passing the flag along.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Core.Ui.Utils;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Managers.Interfaces;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.UI.Setup
{
  internal class SetupDefineRoleViewModel : SetupBaseViewModel, IInitialize
  {
    private readonly IConnectionListener _connectionListener;
    private CustomIxdalinObservableCollection<BaseCell> _roles = new CustomIxdalinObservableCollection<BaseCell>();
    private RoleCell _selectedRole;
    /// <summary>
    /// Read once in Initialize and forwarded unchanged when continuing.
    /// </summary>
    private bool _isFactoryResetFlow;

    public SetupDefineRoleViewModel(ISetupBaseViewModelDependencyContainer dependencyContainer, IConnectionListener connectionListener) : base(dependencyContainer, true)
    {
      _connectionListener = connectionListener;

      CommandSelectRole = new LockedCommand<RoleCell>(OnSelectRole);
      // Gated by CanExecuteContinue, so continuing cannot run before a role is chosen.
      CommandContinue = new LockedAsyncCommand(OnContinueAsync, CanExecuteContinue);
    }


    public string TxtTitle => I18NManager.Translate("define_role_title");
    public string TxtMessage => I18NManager.Translate("define_role_message");
    public string TxtProfessionalInstaller => I18NManager.Translate("define_role_professional_installer");
    public string TxtEndUser => I18NManager.Translate("define_role_end_user");
    public string TxtContinue => I18NManager.Translate("define_role_continue");

    public CustomIxdalinObservableCollection<BaseCell> Roles
    {
      get => _roles;
      set => SetProperty(ref _roles, value);
    }

    public ICommand CommandSelectRole { get; }
    public LockedAsyncCommand CommandContinue { get; }

    public void Initialize(INavigationParameters parameters)
    {
      _isFactoryResetFlow = parameters.GetValue<bool>(NavigationUrlParameters.IsFactoryResetFlow);

      _connectionListener.SuppressEvents();

      // Both role cells share CommandSelectRole, which receives the tapped cell and tells the two
      // roles apart by it.
      Roles.ReplaceWith(new List<BaseCell>
      {
        new RoleCell
        {
          Title = TxtProfessionalInstaller,
          CommandOnClick = CommandSelectRole,
          RoleType = RoleTypeEnum.Installer
        },
        new RoleCell
        {
          Title = TxtEndUser,
          CommandOnClick = CommandSelectRole,
          RoleType = RoleTypeEnum.EndUser
        },
        new ButtonCell
        {
          Title = TxtContinue,
          CommandOnClick = CommandContinue
        }
      });
    }

    private void OnSelectRole(RoleCell role)
    {
      // Clearing the previous cell first keeps a single role selected; tapping the same cell again
      // leaves it selected.
      if (_selectedRole != null)
      {
        _selectedRole.IsSelected = false;
      }

      role.IsSelected = true;
      _selectedRole = role;


      // Without this, the continue button would stay disabled after the first selection.
      CommandContinue.RaiseCanExecuteChanged();
    }

    private Task OnContinueAsync()
    {
      // Stores the enum name, e.g. "Installer" or "EndUser"; _selectedRole is non-null here
      // because of CanExecuteContinue.
      SettingsManager.SetSettingValue(PreferenceConstants.SelectedRole, _selectedRole.RoleType.ToString());
      var navigationParameters = new NavigationParameters
      {
        {NavigationUrlParameters.IsFactoryResetFlow, _isFactoryResetFlow}
      };

      // The "../" prefix makes Prism remove this page from the stack before navigating, instead of
      // pushing on top of it.
      return NavigationService.NavigateAsync("../" + NavigationUrls.SetupStartSearch, navigationParameters);
    }

    private bool CanExecuteContinue() => _selectedRole != null;
  }
}
