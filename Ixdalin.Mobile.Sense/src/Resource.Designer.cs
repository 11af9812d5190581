#pragma warning disable 1591

namespace Ixdalin.Mobile.Sense {
	
	
	/// <summary>
	///  Fake resource class for trimmed builds
	/// </summary>
	public partial class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant {
	}
}
#pragma warning restore 1591
