/*
 * The tests use the shared SettingsManager: one inserts a plain and a masked custom setting and
 * reads both back, then checks the masked one's raw stored value through the settings DAO. The
 * other checks that the validator refuses a too-small session timeout.
 */
using System;
using System.IO;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Utils.IO;
using Xunit;

namespace Tests.GaltarixDORDALIXDataStorageSettings
{
    public class SettingsManagerTests
    {
        [Fact]
        public void InsertedSettingIsReadBackAndMaskedValueIsStoredEncrypted()
        {
            // The singleton instance is shared with any other user of the settings store.
            var manager = SettingsManager.Instance;
            // A new name per run, so settings left by earlier runs never collide with these.
            var name = "test." + Guid.NewGuid().ToString("N");

            // A plain custom setting, stored as text.
            manager.Insert(new GlobalSettingsKey("Custom", name), SettingsManager.CategoryCustom, "test", "42");
            // The trailing true marks the value as masked.
            manager.Insert(new GlobalSettingsKey("Custom", name + ".secret"), SettingsManager.CategoryCustom, "test", "s3cret", true);

            // The text 42 is read back as an integer; the 0 is used only when no value is found.
            Assert.Equal(42, manager.GetIntSetting(new GlobalSettingsKey("Custom", name), 0));
            // Through the manager, the masked value comes back as entered.
            Assert.Equal("s3cret", manager.GetSetting("Custom", name + ".secret"));

            // Read from the DAO's dictionary, bypassing the manager, to see what is actually
            // stored.
            var stored = DAOClassFactory.DefaultClassFactory.GetSettingsDAO().GetDictionary()[new GlobalSettingsKey("Custom", name + ".secret")];
            // The stored form must differ from the value entered.
            Assert.NotEqual("s3cret", stored.Value);
        }

        [Fact]
        public void ValidatorRejectsSessionTimeoutBelowMinimum()
        {
            // The names are used as they stand in SystemSettings.
            var key = new GlobalSettingsKey(SystemSettings.KfsportalPropertiesNamespace, SystemSettings.DordalixPortalClientSestimeoutsionTimeout);

            // Update runs the validator, and the value 59 is refused.
            Assert.Throws<InvalidSettingValueException>(() => SettingsManager.Instance.Update(key, "59"));
        }
    }
}
