/*
 * Shows the setup screen that explains one device error. On navigation, Initialize reads the
 * chosen device type and error, then loads that error's HTML page for the device in the current
 * language. It moves the page's explanation into a description line and exposes the title,
 * description and styled HTML through SetProperty so bound views update.
 */
using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sdk.Core.Models;
using Ixdalin.Mobile.Sdk.VentilationControl.Models;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;

namespace Ixdalin.Mobile.Sense.UI.Setup;

internal class SetupErrorDetailsViewModel : SetupBaseViewModel, IInitialize
{
    private readonly IFileManager _fileManager;
    private string _txtTitle;
    private string _txtDescription;
    private string _htmlString;

    public SetupErrorDetailsViewModel(
        ISetupBaseViewModelDependencyContainer dependencyContainer,
        IFileManager fileManager) : base(dependencyContainer, showSkipButton: true)
    {
        _fileManager = fileManager;
    }

    /// <summary>
    /// Translated again on each read, so it follows the current language.
    /// </summary>
    public string TxtError => I18NManager.Translate("general_error");

    public string TxtTitle
    {
        get => _txtTitle;
        set => SetProperty(ref _txtTitle, value);
    }

    public string TxtDescription
    {
        get => _txtDescription;
        set => SetProperty(ref _txtDescription, value);
    }

    public string HtmlString
    {
        get => _htmlString;
        set => SetProperty(ref _htmlString, value);
    }

    public void Initialize(INavigationParameters parameters)
    {
        //Get params 
        var matchingDevice = parameters.GetValue<DeviceType>(NavigationUrlParameters.SelectedDeviceType);
        var error = parameters.GetValue<Error>(NavigationUrlParameters.SelectedError);

        //Set texts
        TxtTitle = $"{error.Code} - {error.Description}";



        // Translate html for the right language and add css
        var htmlValue = _fileManager.GetErrorFileHtml(error.Code.ToString(), matchingDevice, I18NManager.CurrentLanguage);
        // The explanation is lifted out of the page and shown in TxtDescription; only the
        // remaining stripped HTML goes on to display.
        var result = _fileManager.StripExplanationFromErrorHtml(htmlValue);
        var explanation = result.Explanation;
        htmlValue = result.StrippedHtml;
        htmlValue = htmlValue.RemoveFolderBackNavigation();
        // CSS is added last, after stripping and removal of folder back-navigation have shaped the
        // body.
        HtmlString = _fileManager.AddCssToHtml(CssFileEnum.Configuration, htmlValue);

        // For example, "Error" and the explanation "Filter blocked" give "Error - Filter blocked".
        TxtDescription = $"{TxtError} - {explanation}";
    }
}
