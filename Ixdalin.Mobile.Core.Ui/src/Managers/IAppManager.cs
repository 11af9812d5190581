/*
 * Contract for app-wide settings: two overlay-shown flags with methods to mark them, the current
 * residence zone type and name with setters, and a read-write installer flag.
 */
namespace Ixdalin.Mobile.Core.Ui.Managers
{
    public interface IAppManager
    {
        bool HasShownConfigureComponentOverlay { get; }
        bool HasShownScreenSaveActionOverlay { get; }
        string CurrentResidenceZoneType { get; }
        string CurrentResidenceZoneName { get; }
        bool IsCurrentUserInstaller { get; set; }
        void ConfigureComponentOverlayShown();
        void ConfigureScreenSaveActionOverlayShown();
        void SetCurrentResidenceZoneType(string residenceZoneType);
        void SetCurrentResidenceZoneName(string residenceZone);
    }
}
