namespace Ixdalin.Mobile.Sdk.VentilationControl.Models
{
    using System;
    using Ixdalin.Mobile.Sdk.VentilationControl.Enums;

    /// <summary>
    /// A network the unit can see, as shown to the user for picking the home network.
    /// </summary>
    public class WifiModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool IsSecured { get; set; }

        public WifiSecurityEnum WifiSecurity { get; set; }

        public bool IsCompanyPasswordRequired { get; set; }

        public WifiStrengthEnum Strength { get; set; }
    }
}
