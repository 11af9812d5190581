/*
 * Shows progress through a configuration flow as a row of thin equal-width segments in a Grid. A
 * change to any of the four bindable properties recomputes the segment count from device type,
 * user role, building type and current step. The view is then rebuilt with one BoxView per column,
 * filled up to the current step. The rebuild happens only when CurrentStep and UserRole are both
 * set; otherwise only StepsCount is updated.
 */
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Logic.Models.Configuration;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.Controls
{
    public partial class StepProgressView : Grid
    {
        #region Bindable Properties

        /// <summary>
        /// All four properties follow the same path: any change recomputes the count and rebuilds
        /// the segments.
        /// </summary>
        public static readonly BindableProperty CurrentStepProperty = BindableProperty.Create(
            propertyName: nameof(CurrentStep),
            returnType: typeof(ConfigurationStepsEnum?),
            declaringType: typeof(StepProgressView),
            propertyChanged: CurrentStepPropertyChanged,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty UserRoleProperty = BindableProperty.Create(
            propertyName: nameof(UserRole),
            returnType: typeof(RoleTypeEnum?),
            declaringType: typeof(StepProgressView),
            propertyChanged: UserRolePropertyChanged,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty DeviceTypeProperty = BindableProperty.Create(
            propertyName: nameof(DeviceType),
            returnType: typeof(DeviceType?),
            declaringType: typeof(StepProgressView),
            propertyChanged: DeviceTypePropertyChanged,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty BuildingTypeProperty = BindableProperty.Create(
            propertyName: nameof(BuildingType),
            returnType: typeof(BuildingType?),
            declaringType: typeof(StepProgressView),
            propertyChanged: BuildingTypePropertyChanged,
            defaultBindingMode: BindingMode.OneWay);

        #endregion

        /// <summary>
        /// Segment height is in view units; the base counts per device type and role follow, before
        /// the increments in SetupStepsCount.
        /// </summary>
        private const int StepHeight = 3;

        private const int WavesEndUserStepsCount = 6;
        private const int WavesInstallerStepsCount = 5;

        private const int SenseEndUserStepsCount = 5;
        private const int SenseInstallerStepsCount = 4;

        private const int HealthboxGoStepsCount = 4;
        private const int HealthboxGoInstallerStepsCount = 3;

        public StepProgressView()
        {
            InitializeComponent();
        }

        public ConfigurationStepsEnum? CurrentStep
        {
            get => (ConfigurationStepsEnum?)GetValue(CurrentStepProperty);
            set => SetValue(CurrentStepProperty, value);
        }

        public RoleTypeEnum? UserRole
        {
            get => (RoleTypeEnum?)GetValue(UserRoleProperty);
            set => SetValue(UserRoleProperty, value);
        }

        public DeviceType? DeviceType
        {
            get => (DeviceType?)GetValue(DeviceTypeProperty);
            set => SetValue(DeviceTypeProperty, value);
        }

        public BuildingType? BuildingType
        {
            get => (BuildingType?)GetValue(BuildingTypeProperty);
            set => SetValue(BuildingTypeProperty, value);
        }

        public int StepsCount { get; set; }
        public IEnumerable<BoxView> Steps { get; set; }

        private static void CurrentStepPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is StepProgressView stepProgressView)
            {
                SetupSteps(stepProgressView);
            }
        }

        private static void UserRolePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is StepProgressView stepProgressView)
            {
                SetupSteps(stepProgressView);
            }
        }

        private static void DeviceTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is StepProgressView stepProgressView)
            {
                SetupSteps(stepProgressView);
            }
        }

        private static void BuildingTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is StepProgressView stepProgressView)
            {
                SetupSteps(stepProgressView);
            }
        }

        /// <summary>
        /// Any role other than EndUser, null included, takes the installer count. When DeviceType
        /// is null or matches no case, StepsCount keeps its previous value and the increment below
        /// is added to it. Example: Sense, EndUser and a public building give 5 + 1 = 6.
        /// </summary>
        private static void SetupStepsCount(StepProgressView view)
        {
            switch (view.DeviceType)
            {
                case Sdk.Core.Models.DeviceType.Waves:
                    view.StepsCount = view.UserRole == RoleTypeEnum.EndUser ? WavesEndUserStepsCount : WavesInstallerStepsCount;
                    break;

                case Sdk.Core.Models.DeviceType.Sense:
                    view.StepsCount = view.UserRole == RoleTypeEnum.EndUser ? SenseEndUserStepsCount : SenseInstallerStepsCount;
                    if (view.BuildingType.HasValue && view.BuildingType == Sdk.Core.Models.BuildingType.Public)
                    {
                        view.StepsCount++;
                    }

                    break;

                case Sdk.Core.Models.DeviceType.HealthBoxGo:
                    view.StepsCount = view.UserRole == RoleTypeEnum.EndUser ? HealthboxGoStepsCount : HealthboxGoInstallerStepsCount;
                    break;
            }

            // Installers on the home Wi-Fi linking step get one extra segment, so Waves goes from
            // 5 to 6.
            if (view.UserRole == RoleTypeEnum.Installer && view.CurrentStep == ConfigurationStepsEnum.LinkToHomeWifi)
            {
                view.StepsCount++;
            }
        }

        private static void SetupSteps(StepProgressView view)
        {
            SetupStepsCount(view);

            // Without a current step and a role nothing is rebuilt, though StepsCount has already
            // been updated.
            if (view.CurrentStep != null && view.UserRole != null)
            {
                // Clearing first stops repeated calls from piling up segments and columns.
                view.Children.Clear();
                view.ColumnDefinitions.Clear();

                List<BoxView> result = new List<BoxView>();
                var columnDefinitions = new ColumnDefinitionCollection();

                for (int i = 0; i < view.StepsCount; i++)
                {
                    // Segments up to and including the numeric value of CurrentStep are filled, so
                    // a step valued 2 fills the first three.
                    var stepView = new BoxView()
                    {
                        HeightRequest = StepHeight,
                        BackgroundColor = i <= (int)view.CurrentStep ? SenseColors.BlueForeground : SenseColors.LightGreyBackground,
                        HorizontalOptions = LayoutOptions.Fill
                    };

                    result.Add(stepView);

                    // A star width of 1 per column gives every segment an equal share of the
                    // width.
                    columnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                    view.Add(stepView, i, 0);
                }

                // The columns are replaced in one assignment, after the children have been placed
                // at their column indices.
                view.ColumnDefinitions = columnDefinitions;
            }
        }
    }
}
