/*
 * Maps each onboarding cell model to its template by the item's runtime type. The templates are
 * settable properties, and any other item type throws ArgumentOutOfRangeException. The selection
 * works the same way as in the other cell selectors, but it uses its own set of cell types.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.CellModels;

namespace Ixdalin.Mobile.Sense.Templates;

/// <summary>
/// Used to return the correct datatemplate used for the setting screen acccording to the cell it is associated with.
/// </summary>
public class OnboardingCellDataTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// These properties are returned without any check, so an unassigned template comes back as
    /// null for its cell type.
    /// </summary>
    public DataTemplate InputTemplate { get; set; }
    public DataTemplate ButtonTemplate { get; set; }
    public DataTemplate ItalicButtonTemplate { get; set; }
    public DataTemplate EntryDescriptionTemplate { get; set; }
    public DataTemplate SubtitleTemplate { get; set; }
    public DataTemplate CheckboxTemplate { get; set; }
    public DataTemplate DividerTemplate { get; set; }
    public DataTemplate SegmentedControlTemplate { get; set; }
    public DataTemplate CompanyAddressDetailsTemplate { get; set; }
    public DataTemplate CountrySelectionTemplate { get; set; }
    public DataTemplate TitleTemplate { get; set; }


    /// <summary>
    /// The first matching type arm wins. Adding a new cell model means adding both a property and
    /// an arm here, or that cell type will throw when it is displayed.
    /// </summary>
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
        item switch
        {
            InputCell _ => InputTemplate,
            ButtonCell _ => ButtonTemplate,
            ItalicButtonCell _ => ItalicButtonTemplate,
            EntryDescriptionCell _ => EntryDescriptionTemplate,
            SubtitleCell _ => SubtitleTemplate,
            CheckboxCell _ => CheckboxTemplate,
            DividerCell _ => DividerTemplate,
            SegmentedControlCell _ => SegmentedControlTemplate,
            CompanyAddressDetailsCell _ => CompanyAddressDetailsTemplate,
            CountrySelectionCell _ => CountrySelectionTemplate,
            TitleCell _ => TitleTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(item))
        };
}
