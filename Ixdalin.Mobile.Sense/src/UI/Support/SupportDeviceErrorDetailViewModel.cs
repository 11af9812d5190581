/*
 * Fills the detail screen for one device error from navigation parameters. The title joins the
 * error code and description, and the time is copied as is. The body comes from an HTML file
 * looked up by error code, device type and current language. The file manager splits the
 * explanation out of that HTML, and the rest has back-navigation folder references removed and
 * support CSS added before it is bound. An empty final HTML string is reported through HandleError
 * with code E9400.
 */
using Prism.Common;
using Prism.Navigation;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Sense.UI.Settings;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Constants;

namespace Ixdalin.Mobile.Sense.UI.Support
{
    internal class SupportDeviceErrorDetailViewModel : SettingsBaseViewModel, IInitialize
    {
        #region Fields
        /// <summary>
        /// Supplies the error HTML and the helpers that split it and add CSS to it.
        /// </summary>
        readonly IFileManager _fileManager;

        string _txtTitle;
        string _htmlString;
        string _time;
        string _explanation;
        #endregion

        #region Constructor
        public SupportDeviceErrorDetailViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, IFileManager fileManager) : base(dependencyContainer)
        {
            _fileManager = fileManager;
        }
        #endregion

        #region Texts
        public string TxtError => I18NManager.Translate("general_error");
        #endregion

        #region Properties
        public string TxtTitle
        {
            get { return _txtTitle; }
            set { SetProperty(ref _txtTitle, value); }
        }

        public string HtmlString
        {
            get { return _htmlString; }
            set { SetProperty(ref _htmlString, value); }
        }

        public string Time
        {
            get { return _time; }
            set { SetProperty(ref _time, value); }
        }

        public string Explanation
        {
            get { return _explanation; }
            set { SetProperty(ref _explanation, value); }
        }
        #endregion

        #region IInitialize
        public void Initialize(INavigationParameters parameters)
        {
            var selectedType = parameters.GetValue<DeviceType>(NavigationUrlParameters.SelectedDeviceType);
            // The error is dereferenced straight away with no null check, so the caller must pass
            // it under SelectedError.
            var error = parameters.GetValue<Error>(NavigationUrlParameters.SelectedError);

            TxtTitle = $"{error.Code} - {error.Description}";
            Time = error.Time;

            var file = _fileManager.GetErrorFileHtml(error.Code.ToString(), selectedType, I18NManager.CurrentLanguage);
            var explanationAndStrippedHtml = _fileManager.StripExplanationFromErrorHtml(file);
            // The explanation is prefixed with the translated general_error text. For example, if
            // that text is "Error" and the explanation is "Filter", the result is "Error -
            // Filter".
            Explanation = TxtError + " - " + explanationAndStrippedHtml.Explanation;

            // From here on only the HTML without the explanation is processed.
            file = explanationAndStrippedHtml.StrippedHtml;

            // Remove any ../
            file = file.RemoveFolderBackNavigation();

            HtmlString = _fileManager.AddCssToHtml(CssFileEnum.Support, file);

            // The check runs on the final CSS-wrapped string, so an empty result from any earlier
            // step ends up here.
            if (string.IsNullOrEmpty(HtmlString))
            {
                HandleError(null, "E9400", null, null);
            }
        }
        #endregion
    }
}
