/*
 * Holds a list of image strings and one Aspect that applies to all of them, with no default beyond
 * the enum's own. Assigning a new list goes through SetProperty, but adding to the existing list
 * does not.
 */
using Microsoft.Maui;
using System.Collections.Generic;

namespace Ixdalin.Mobile.Core.Ui.Models.CellModels
{
    public class SetupImagesCell : BaseCell
    {
        #region Variables

        private List<string> _images;
        private Aspect _imageAspect;

        #endregion
        #region Properties

        public List<string> Images
        {
            get => _images;
            set => SetProperty(ref _images, value);
        }

        public Aspect ImageAspect
        {
            get => _imageAspect;
            set => SetProperty(ref _imageAspect, value);
        }

        #endregion
        #region Constructor

        public SetupImagesCell()
        {

        }

        #endregion
    }
}
