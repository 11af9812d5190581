/*
 * Holds a single Code string, with no attributes or validation.
 */
namespace Ixdalin.Mobile.Sdk.IotData.Requests.Components
{
    public class QRCodeMetadataRequest
    {
        public string Code { get; set; }
    }
}
