/*
 * Maps setup-flow cell models to their templates by the item's runtime type, using one settable
 * template property for each cell type. The list mixes setup-specific cells with types that are
 * also used elsewhere, such as ErrorCell, HorizontalSliderCell, RoomTypeCell and the grouped-list
 * switch and range-slider cells. Each shared type gets its own template here, so the same model
 * can look different in this flow. An unassigned property yields a null template, and any unlisted
 * item type throws ArgumentOutOfRangeException.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Templates;

/// <summary>
/// Used to return the correct datatemplate used for the setting screen acccording to the cell it is associated with.
/// </summary>
public class SetupCellDataTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// The names of these properties do not always match their cell types. For example,
    /// SwitchTemplate serves GroupedListSwitchCell and DeviceTemplate serves SetupDeviceCell, so
    /// check the switch before renaming either side.
    /// </summary>
    public DataTemplate RoleTemplate { get; set; }
    public DataTemplate StepButtonTemplate { get; set; }
    public DataTemplate StepTemplate { get; set; }
    public DataTemplate ButtonTemplate { get; set; }
    public DataTemplate DeviceTemplate { get; set; }
    public DataTemplate BlueLabelTemplate { get; set; }
    public DataTemplate StyleableLabelTemplate { get; set; }
    public DataTemplate ImagesTemplate { get; set; }
    public DataTemplate ErrorTemplate { get; set; }
    public DataTemplate SetupButtonTemplate { get; set; }
    public DataTemplate SegmentedControlTemplate { get; set; }
    public DataTemplate DropdownTemplate { get; set; }
    public DataTemplate StepProgressTemplate { get; set; }
    public DataTemplate DropdownItemTemplate { get; set; }
    public DataTemplate HorizontalSliderTemplate { get; set; }
    public DataTemplate ButtonWithSubtitleTemplate { get; set; }
    public DataTemplate WifiTemplate { get; set; }
    public DataTemplate DeviceTypeTemplate { get; set; }
    public DataTemplate StyleableLabelsWithImagesTemplate { get; set; }
    public DataTemplate RoomTypeTemplate { get; set; }
    public DataTemplate InputTemplate { get; set; }
    public DataTemplate CheckboxTemplate { get; set; }
    public DataTemplate SwitchTemplate { get; set; }
    public DataTemplate RangeSliderTemplate { get; set; }
    public DataTemplate PreferredSensorsTemplate { get; set; }
    public DataTemplate SensorInfoStepsTemplate { get; set; }


    /// <summary>
    /// Arms are checked in order and the first match wins. ButtonWithSubtitleCell is tested before
    /// ButtonCell: if it derives from ButtonCell, moving it below would send it to ButtonTemplate.
    /// The SetupStyleableLabelsWithImagesCell arm has no discard, but a plain type pattern matches
    /// in exactly the same way.
    /// </summary>
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
        item switch
        {
            RoleCell _ => RoleTemplate,
            ButtonWithSubtitleCell _ => ButtonWithSubtitleTemplate,
            ButtonCell _ => ButtonTemplate,
            StepButtonCell _ => StepButtonTemplate,
            StepCell _ => StepTemplate,
            SetupDeviceCell _ => DeviceTemplate,
            BlueLabelCell _ =>  BlueLabelTemplate,
            SetupStyleableLabelCell _ => StyleableLabelTemplate,
            SetupImagesCell _ => ImagesTemplate,
            ErrorCell _ => ErrorTemplate,
            SetupButtonCell _ => SetupButtonTemplate,
            SetupSegmentedControlCell _ => SegmentedControlTemplate,
            DropDownCell _ => DropdownTemplate,
            SetupStepProgressCell _ => StepProgressTemplate,
            SetupDropdownItemCell _ => DropdownItemTemplate,
            HorizontalSliderCell _ => HorizontalSliderTemplate,
            SetupWifiCell _ => WifiTemplate,
            SetupDeviceTypeCell _ => DeviceTypeTemplate,
            SetupStyleableLabelsWithImagesCell => StyleableLabelsWithImagesTemplate,
            RoomTypeCell _ => RoomTypeTemplate,
            InputCell _ => InputTemplate,
            CheckboxCell _ => CheckboxTemplate,
            GroupedListSwitchCell _ => SwitchTemplate,
            GroupedListRangeSliderCell _ => RangeSliderTemplate,
            SensePreferredSensorsCell _ => PreferredSensorsTemplate,
            SetupSensorInfoStepsCell _ => SensorInfoStepsTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(item))
        };
}
