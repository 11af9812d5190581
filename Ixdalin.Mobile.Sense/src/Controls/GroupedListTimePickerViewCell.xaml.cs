using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class GroupedListTimePickerViewCell : ViewCell
{
	/// <summary>
	/// Row whose full-cell TimePicker lies over the title and time labels, so a tap anywhere opens
	/// the picker.
	/// </summary>
	public GroupedListTimePickerViewCell()
	{
		InitializeComponent();

		// Android does not allow to listen to "TimSelected"-event. WTF?!?!
		// https://github.com/dotnet/maui/issues/10598
		// So I make it transparent instead and overlay it on the label. Not very nice, but it works.
		if(OperatingSystem.IsAndroid())
		{
			// On Android the picker's TimeSelected event cannot be handled, so it stays invisible
			// but tappable over the labels.
			TimePickerView.Opacity = 0;
		}
	}
}
