/*
 * Gives a Label a named style chosen by a nullable enum. Setting TextStyle runs
 * TextStylePropertyChanged, which maps the enum value to one of seven resource keys, reads that
 * entry from Application.Current.Resources and assigns it to the label's Style. Several enum
 * values share one key. Setting TextStyle to null leaves the current Style in place.
 */
using System.Runtime.CompilerServices;

using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.Extensions;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.Controls;

public partial class StyleableLabel : Label
{
    #region Fields

    /// <summary>
    /// These keys have to match style entries in the application resources; a key that is missing
    /// there makes the lookup throw instead of returning null.
    /// </summary>
    private const string HeaderStyleName = "SetupHeaderLabel";
    private const string MediumHeaderStyleName = "SetupMediumHeaderLabel";
    private const string SubheaderStyleName = "SetupSubheaderLabel";
    private const string DescriptionStyleName = "SetupDescriptionLabel";
    private const string GreyDescriptionStyleName = "SetupGreyDescriptionLabel";
    private const string TriangularBulletPointStyleName = "SetupTriangularBulletPointLabel";
    private const string SmallCenteredDescriptionStyleName = "SetupSmallCenteredDescriptionLabel";

    #endregion


    #region Constructors

    public StyleableLabel()
    {
        this.InitializeComponent();
    }

    #endregion


    #region Properties

    public SetupLabelStyleEnum? TextStyle
    {
        get => (SetupLabelStyleEnum?)GetValue(TextStyleProperty);
        set => SetValue(TextStyleProperty, value);
    }

    #endregion


    #region Bindable Properties

    /// <summary>
    /// Defaults to null, and the callback runs only when the value changes, so assigning the same
    /// enum value again does not reload its style.
    /// </summary>
    public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(nameof(TextStyle),
        typeof(SetupLabelStyleEnum?),
        typeof(StyleableLabel),
        default(SetupLabelStyleEnum?),
        propertyChanged: TextStylePropertyChanged);

    private static void TextStylePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // A null new value fails this pattern, so clearing TextStyle leaves the label's existing
        // Style untouched.
        if (bindable is StyleableLabel label && newValue is SetupLabelStyleEnum labelStyle)
        {
            // Stays null for any enum value not listed below, which then clears the label's Style.
            Style? style = null;
            switch (labelStyle)
            {
                case SetupLabelStyleEnum.Header:
                    // The as cast gives null when the resource is not a Style, and that null also
                    // ends up clearing the label's Style.
                    style = Application.Current.Resources[HeaderStyleName] as Style;
                    break;
                case SetupLabelStyleEnum.MediumHeader:
                    style = Application.Current.Resources[MediumHeaderStyleName] as Style;
                    break;
                case SetupLabelStyleEnum.Subheader:
                    style = Application.Current.Resources[SubheaderStyleName] as Style;
                    break;
                case SetupLabelStyleEnum.Description:
                // Description, BulletPoint and JustifiedDescription all share the same description
                // style here.
                case SetupLabelStyleEnum.BulletPoint:
                case SetupLabelStyleEnum.JustifiedDescription:
                    style = Application.Current.Resources[DescriptionStyleName] as Style;
                    break;
                case SetupLabelStyleEnum.GreyDescription:
                    style = Application.Current.Resources[GreyDescriptionStyleName] as Style;
                    break;
                case SetupLabelStyleEnum.TriangularBulletPoint:
                // All three bullet-point variants share the triangular bullet-point style.
                case SetupLabelStyleEnum.BulletPointNumberedPoint:
                case SetupLabelStyleEnum.BulletPointNumberedDescription:
                    style = Application.Current.Resources[TriangularBulletPointStyleName] as Style;
                    break;
                case SetupLabelStyleEnum.SmallCenteredDescription:
                    style = Application.Current.Resources[SmallCenteredDescriptionStyleName] as Style;
                    break;
            }

            // Replaces whatever Style the label had, including one set in XAML before TextStyle
            // was applied.
            label.Style = style;
        }
    }



    #endregion
}
