using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// The progress bar of the setup flow: the current step among the steps of the device type,
/// the user's role and the building type.
/// </summary>
public class SetupStepProgressCell : BaseCell
{
    private ConfigurationStepsEnum? _currentStep;
    public ConfigurationStepsEnum? CurrentStep { get => _currentStep; set => SetProperty(ref _currentStep, value); }

    private RoleTypeEnum? _userRole;
    public RoleTypeEnum? UserRole { get => _userRole; set => SetProperty(ref _userRole, value); }

    private DeviceType? _deviceType;
    public DeviceType? DeviceType { get => _deviceType; set => SetProperty(ref _deviceType, value); }

    private BuildingType? _buildingType;
    public BuildingType? BuildingType { get => _buildingType; set => SetProperty(ref _buildingType, value); }
}
