/*
 * Holds the form state for configuring a device and checks it with FluentValidation. The Change
 * flags mark which groups of settings the user is editing. Only the Name rule depends on a flag;
 * the interval type and sensor type are required in every case.
 */
namespace Ixdalin.Link.Models
{
    using FluentValidation;

    public class ConfigureDeviceViewModel
    {
        public string Name { get; set; }
        public bool NameChange { get; set; }
        public bool LedIntervalChange { get; set; }
        public bool LedIntensityChange { get; set; }
        public bool SensorsChange { get; set; }
        public bool CO2ThresholdsChange { get; set; }

        /// <summary>
        /// Interval, intensity and threshold values are kept as strings, as entered in the form,
        /// and no rule here checks their format or range.
        /// </summary>
        public string LedIntervalType { get; set; }

        public string LedIntervalEvery { get; set; }

        public string LedIntensity { get; set; }

        public string SensorType { get; set; }

        public bool Temperature { get; set; }

        public bool H2o { get; set; }

        public bool Voc { get; set; }

        public bool Co2 { get; set; }

        public bool Lux { get; set; }

        public bool Noise { get; set; }

        public string CO2ThresholdsStart { get; set; }

        public string CO2ThresholdsEnd { get; set; }
    }
    public class ConfigureDeviceViewModelValidator : AbstractValidator<ConfigureDeviceViewModel>
    {
        public ConfigureDeviceViewModelValidator()
        {
            RuleFor(x => x.LedIntervalType).NotEmpty().NotNull();
            RuleFor(x => x.SensorType).NotEmpty().NotNull();

            // Name is checked only when NameChange is true, so with the flag off an empty or null
            // Name still passes validation.
            RuleFor(x => x.Name).NotEmpty().NotNull().When(x => x.NameChange);

        }

    }
}
