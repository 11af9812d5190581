/*
 * Exposes app-level flags and the current residence zone as properties backed by the injected
 * settings manager, so every read goes to the settings store rather than a cached field. The
 * overlay flags only move one way: the two ...Shown methods write true, and nothing here resets
 * them. Zone type and name are read with an empty-string default and written through separate
 * setter methods, while IsCurrentUserInstaller is read and written through a single property.
 */
using Ixdalin.Mobile.Core.Logic.Managers;
using Ixdalin.Mobile.Core.Ui.Constants;

namespace Ixdalin.Mobile.Core.Ui.Managers
{
    public class AppManager : IAppManager
    {
        #region Variables

        /// <summary>
        /// The only state this class holds; every member delegates to it, so values persist
        /// wherever the settings manager stores them.
        /// </summary>
        private readonly ISettingsManager _settingsManager;

        #endregion
        #region Constructor

        public AppManager(ISettingsManager settingsManager)
        {
            _settingsManager = settingsManager;
        }

        #endregion
        #region Methods

        /// <summary>
        /// false is passed as the default value, so until ConfigureComponentOverlayShown has run
        /// the overlay is treated as not yet shown.
        /// </summary>
        public bool HasShownConfigureComponentOverlay => _settingsManager.GetSettingValue(PreferenceConstants.HasShownConfigureComponentOverlay, false);
        public bool HasShownScreenSaveActionOverlay => _settingsManager.GetSettingValue(PreferenceConstants.HasShownScreenSaveActionOverlay, false);
        public string CurrentResidenceZoneType => _settingsManager.GetSettingValue(PreferenceConstants.CurrentResidenceZoneType, string.Empty);
        public string CurrentResidenceZoneName => _settingsManager.GetSettingValue(PreferenceConstants.CurrentResidenceZoneName, string.Empty);
        public bool IsCurrentUserInstaller
        {
            get => _settingsManager.GetSettingValue(PreferenceConstants.IsInstallerAccount, false);
            set => _settingsManager.SetSettingValue(PreferenceConstants.IsInstallerAccount, value);
        }

        public void ConfigureComponentOverlayShown()
        {
            _settingsManager.SetSettingValue(PreferenceConstants.HasShownConfigureComponentOverlay, true);
        }

        public void ConfigureScreenSaveActionOverlayShown()
        {
            _settingsManager.SetSettingValue(PreferenceConstants.HasShownScreenSaveActionOverlay, true);
        }

        /// <summary>
        /// The value is passed through unchecked, so null or empty reaches the settings manager as
        /// is.
        /// </summary>
        public void SetCurrentResidenceZoneType(string residenceZoneType)
        {
            _settingsManager.SetSettingValue(PreferenceConstants.CurrentResidenceZoneType, residenceZoneType);
        }

        public void SetCurrentResidenceZoneName(string residenceZone)
        {
            _settingsManager.SetSettingValue(PreferenceConstants.CurrentResidenceZoneName, residenceZone);
        }

        #endregion
    }
}
