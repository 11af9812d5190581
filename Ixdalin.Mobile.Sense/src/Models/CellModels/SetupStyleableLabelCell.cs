/*
 * Holds the bindable state of a styled setup text. TextStyle, BulletPointNumberedPointNumber and
 * HeaderIcon feed computed flags or text, and their setters re-announce those computed names when
 * SetProperty returns true. A null TextStyle makes every style flag false.
 */
using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using Ixdalin.Mobile.Sense.Models.Enums;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// A text of a setup page in one of the setup label styles; the bullet, numbered point and
/// header icon it shows follow from the style and the values set.
/// </summary>
public class SetupStyleableLabelCell : BaseCell
{
    private string _text;
    public string Text { get => _text; set => SetProperty(ref _text, value); }

    private SetupLabelStyleEnum? _textStyle;
    public SetupLabelStyleEnum? TextStyle
    {
        get => _textStyle;
        set
        {
            // All four flags read only TextStyle, so every style change must re-announce each of
            // them. HasAdditionalPadding is also derived from the style.
            if (SetProperty(ref _textStyle, value))
            {
                RaisePropertyChanged(nameof(ShowBulletPoint));
                RaisePropertyChanged(nameof(ShowTriangularBulletPoint));
                RaisePropertyChanged(nameof(ShowBulletPointNumberedPoint));
                RaisePropertyChanged(nameof(HasAdditionalPadding));
            }
        }
    }

    private bool _showSeparator;
    public bool ShowSeparator { get => _showSeparator; set => SetProperty(ref _showSeparator, value); }

    private int? _bulletPointNumberedPointNumber;
    public int? BulletPointNumberedPointNumber
    {
        get => _bulletPointNumberedPointNumber;
        set
        {
            // BulletPointNumberedPointNumberText formats this number, so it has to be re-announced
            // with it.
            if (SetProperty(ref _bulletPointNumberedPointNumber, value))
            {
                RaisePropertyChanged(nameof(BulletPointNumberedPointNumberText));
            }
        }
    }

    private string _headerIcon;
    public string HeaderIcon
    {
        get => _headerIcon;
        set
        {
            if (SetProperty(ref _headerIcon, value))
            {
                RaisePropertyChanged(nameof(ShowHeaderIcon));
            }
        }
    }

    public bool ShowBulletPoint => TextStyle == SetupLabelStyleEnum.BulletPoint;

    public bool ShowTriangularBulletPoint => TextStyle == SetupLabelStyleEnum.TriangularBulletPoint;

    /// <summary>
    /// Both numbered styles set this flag: a numbered description shows the number marker just as a
    /// numbered point does.
    /// </summary>
    public bool ShowBulletPointNumberedPoint => TextStyle is SetupLabelStyleEnum.BulletPointNumberedPoint or SetupLabelStyleEnum.BulletPointNumberedDescription;

    /// <summary>
    /// The number 3 gives "3."; a null number gives an empty string, so a numbered style with no
    /// number has an empty marker text.
    /// </summary>
    public string BulletPointNumberedPointNumberText => BulletPointNumberedPointNumber.HasValue ? $"{BulletPointNumberedPointNumber}." : string.Empty;

    /// <summary>
    /// An empty string counts as no icon, the same as null.
    /// </summary>
    public bool ShowHeaderIcon => !string.IsNullOrEmpty(HeaderIcon);

    /// <summary>
    /// True only for Header and MediumHeader; other styles and a null style give false.
    /// </summary>
    public bool HasAdditionalPadding => TextStyle is SetupLabelStyleEnum.Header or SetupLabelStyleEnum.MediumHeader;
}
