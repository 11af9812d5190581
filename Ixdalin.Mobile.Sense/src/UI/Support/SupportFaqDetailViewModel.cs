using Prism.Navigation;
using Ixdalin.Mobile.Core.Ui.Extensions;
using Ixdalin.Mobile.Core.Ui.Managers.Interfaces;
using Ixdalin.Mobile.Core.Ui.Models.Enums;
using Ixdalin.Mobile.Sense.Constants;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sense.UI.Settings;

namespace Ixdalin.Mobile.Sense.UI.Support;

/// <summary>
/// View model for Faq detail page.
/// </summary>
internal class SupportFaqDetailViewModel : SettingsBaseViewModel, IInitialize
{
    private readonly IFileManager _fileManager;
    private readonly IAssetsManager _assetsManager;
    private string _txtTitle = null!;
    private string _htmlString = null!;

    /// <summary>
    /// Initializes a new instance of the <see cref="SupportFaqDetailViewModel"/> class.
    /// </summary>
    /// <param name="dependencyContainer">dependencyContainer of type <see cref="ISettingsBaseViewModelDependencyContainer"/>.</param>
    /// <param name="fileManager">fileManager of type <see cref="IFileManager"/>.</param>
    /// <param name="assetsManager">assetsManager of type <see cref="IAssetsManager"/>.</param>
    public SupportFaqDetailViewModel(ISettingsBaseViewModelDependencyContainer dependencyContainer, IFileManager fileManager, IAssetsManager assetsManager) : base(dependencyContainer)
    {
        _fileManager = fileManager;
        _assetsManager = assetsManager;
    }

    /// <summary>
    /// Gets or sets the title of faq page.
    /// </summary>
    public string TxtTitle
    {
        get => _txtTitle;
        set => SetProperty(ref _txtTitle, value);
    }

    /// <summary>
    /// Gets or sets the html text of faq detail.
    /// </summary>
    public string HtmlString
    {
        get => _htmlString;
        set => SetProperty(ref _htmlString, value);
    }

    /// <summary>
    /// Gets the base url of the document viewer.
    /// </summary>
    public string BaseUrl => _assetsManager.GetBaseUrl();

    /// <inheritdoc />
    public void Initialize(INavigationParameters parameters)
    {
        // The title and file path come from the navigation parameters that opened this page.
        TxtTitle = parameters.GetValue<string>(NavigationUrlParameters.DocumentTitle);
        var filePath = parameters.GetValue<string>(NavigationUrlParameters.FilePath);
        var htmlText = _fileManager.GetAllTextFromFile(filePath);
        // Relative links that climb to parent folders are removed from the article before styling,
        // and the page is then loaded against BaseUrl.
        htmlText = htmlText.RemoveFolderBackNavigation();
        // The document stylesheet is added to the HTML here, and the result is what the page
        // displays.
        HtmlString = _fileManager.AddCssToHtml(CssFileEnum.Support, htmlText);

        // An empty result, whether from an empty file or from failed styling, is reported with the
        // E9402 code rather than showing a blank page.
        if (string.IsNullOrEmpty(HtmlString))
        {
            HandleError(null, "E9402", null, null);
        }
    }
}
