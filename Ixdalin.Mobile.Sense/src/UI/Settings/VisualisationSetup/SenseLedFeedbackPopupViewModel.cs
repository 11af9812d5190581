/*
 * Gives the LED feedback popup its translated texts and a close command that asks the popup page
 * manager to hide the page.
 */
using System.Windows.Input;
using Ixdalin.Mobile.Sense.DependencyContainers.Interfaces;
using Ixdalin.Mobile.Sense.Managers;
using Ixdalin.Mobile.Sense.UI.Base;

namespace Ixdalin.Mobile.Sense.UI.Settings.VisualisationSetup;

public class SenseLedFeedbackPopupViewModel : BaseViewModel
{
    private readonly IPopupPageManager _popupPageManager;

    public SenseLedFeedbackPopupViewModel(IBaseViewModelDependencyContainer dependencyContainer) : base(dependencyContainer)
    {
        // Kept from the container so that OnClose can hide the popup later.
        _popupPageManager = dependencyContainer.PopupPageManager;
        CommandClose = new LockedCommand(OnClose);
    }
    
    public ICommand CommandClose { get; }
    
    /// <summary>
    /// Each getter calls Translate again on every read, while the page copies three of these values
    /// once in its constructor.
    /// </summary>
    public string TxtLedFeedbackTitle => I18NManager.Translate("sense_led_feedback_title");
    public string TxtColorLedTitle => I18NManager.Translate("sense_led_feedback_color_led_title");
    public string TxtSensorLedTitle => I18NManager.Translate("sense_led_feedback_sensor_led_title");
    public string TxtManualInteractionTitle => I18NManager.Translate("sense_led_feedback_manual_interaction_title");

    private void OnClose()
    {
        _popupPageManager.HidePage();
    }
}
