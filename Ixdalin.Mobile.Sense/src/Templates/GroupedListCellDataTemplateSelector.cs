/*
 * Chooses the display template for each item of a grouped list by matching the item's runtime type
 * against the cell model types it knows. Each template is a settable property, so whoever creates
 * the selector must assign the ones it needs. OnSelectTemplate returns the property that matches
 * the item's type. If that property was never set, it returns null. An item of any type not listed
 * throws ArgumentOutOfRangeException.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Templates;

public class GroupedListCellDataTemplateSelector : DataTemplateSelector
{
	/// <summary>
	/// None of these properties is checked for null, so a cell type whose template was never
	/// assigned is given a null template.
	/// </summary>
	public DataTemplate GroupedListGroupHeaderTemplate { get; set; }
	public DataTemplate GroupedListGroupFooterTemplate { get; set; }
	public DataTemplate GroupedListButtonTemplate { get; set; }
	public DataTemplate GroupedListDescriptionTemplate { get; set; }
	public DataTemplate GroupedListRoomTypeTemplate { get; set; }
	public DataTemplate GroupedListHorizontalSliderTemplate { get; set; }
	public DataTemplate GroupedListEntryTemplate { get; set; }
	public DataTemplate GroupedListPickerTemplate { get; set; }
	public DataTemplate GroupedListInputTemplate { get; set; }
	public DataTemplate GroupedListSwitchTemplate { get; set; }
	public DataTemplate GroupedListRangeSliderTemplate { get; set; }
	public DataTemplate GroupedListErrorTemplate { get; set; }
	public DataTemplate GroupedListZoneTypeTemplate { get; set; }
	public DataTemplate GroupedListPreferredSensorsTemplate { get; set; }
	public DataTemplate GroupedListCityTemplate { get; set; }
	public DataTemplate GroupedListTimePickerTemplate { get; set; }

	/// <summary>
	/// The arms are tested from top to bottom and the first match wins. Order therefore matters
	/// only if one listed cell type derives from another: in that case the base type's arm must
	/// come after the derived type's arm, or it would catch both.
	/// </summary>
	protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
		item switch
		{
			GroupedListHeaderCell _ => GroupedListGroupHeaderTemplate,
			GroupedListFooterCell _ => GroupedListGroupFooterTemplate,
			GroupedListButtonCell _ => GroupedListButtonTemplate,
			GroupedListDescriptionCell _ => GroupedListDescriptionTemplate,
			RoomTypeCell _ => GroupedListRoomTypeTemplate,
			HorizontalSliderCell _ => GroupedListHorizontalSliderTemplate,
			GroupedListInputCell _ => GroupedListInputTemplate,
			GroupedListEntryCell _ => GroupedListEntryTemplate,
			GroupedListPickerCell _ => GroupedListPickerTemplate,
            GroupedListSwitchCell _ => GroupedListSwitchTemplate,
            GroupedListRangeSliderCell _ => GroupedListRangeSliderTemplate,
            ErrorCell _ => GroupedListErrorTemplate,
			GroupedListZoneTypeCell _ => GroupedListZoneTypeTemplate,
			SensePreferredSensorsCell _ => GroupedListPreferredSensorsTemplate,
            CityCell _ => GroupedListCityTemplate,
            GroupedListTimePickerCell _ => GroupedListTimePickerTemplate,
			_ => throw new ArgumentOutOfRangeException(nameof(item))
		};
}
