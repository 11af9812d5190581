using Ixdalin.Mobile.Core.Ui.Models.CellModels;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Sense.Models.CellModels;

/// <summary>
/// Setup texts shown beside the images that illustrate them.
/// </summary>
public class SetupStyleableLabelsWithImagesCell : BaseCell
{
    private List<SetupStyleableLabelCell> _labels;
    public List<SetupStyleableLabelCell> Labels { get => _labels; set => SetProperty(ref _labels, value); }

    private List<string> _images;
    public List<string> Images { get => _images; set => SetProperty(ref _images, value); }
}
