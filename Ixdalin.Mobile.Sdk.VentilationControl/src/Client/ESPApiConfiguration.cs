namespace Ixdalin.Mobile.Sdk.VentilationControl.Client
{
    public class ESPApiConfiguration
    {
        public string IpAddress { get; set; }

        public string Url => $"http://{IpAddress}";

        public string ApiKey { get; set; } = string.Empty;
    }
}
