/*
 * Extends the generated Settings class with an empty constructor and empty handlers for
 * setting-changing and settings-saving events.
 */
namespace Capture_Buffer_Utility.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, System.ComponentModel.CancelEventArgs e) {
        }
    }
}
