/*
 * Round-trips ReleaseSetupDataAdapter settings through SerializeSettings and DeserializeSettings
 * into a fresh instance. It also checks that custom properties and links removed after one save
 * are absent from the next save.
 */
using DalsaTix.Export.ReleaseSetupAdapter;
using Xunit;

namespace Tests.ExportReleaseSetupAdapter
{
    public class ReleaseSetupDataAdapterTests
    {
        [Fact]
        public void SavedSetupSettingsAreReadBackIntoAnotherSetup()
        {
            var setup = new ReleaseSetupDataAdapter { Name = "Invoice export", ImageFilePath = "/exports/images", Priority = 3 };
            string settings = setup.SerializeSettings();

            var loaded = new ReleaseSetupDataAdapter();
            loaded.DeserializeSettings(settings);

            Assert.Equal("Invoice export", loaded.Name);
            Assert.Equal("/exports/images", loaded.ImageFilePath);
            Assert.Equal((short)3, loaded.Priority);
        }

        [Fact]
        public void PropertiesAndLinksRemovedAfterASaveAreNotSavedAgain()
        {
            var setup = new ReleaseSetupDataAdapter();
            setup.CustomProperties.Add("Folder", "/exports");
            setup.Links.Add("Invoice number", 1, "InvoiceNo");
            // The result of this first save is discarded. The save exists so that the removals
            // below happen after one, and the second save must reflect them.
            setup.SerializeSettings();
            setup.CustomProperties.RemoveAll();
            setup.Links.RemoveAll();

            var loaded = new ReleaseSetupDataAdapter();
            loaded.DeserializeSettings(setup.SerializeSettings());

            Assert.Equal(0, loaded.CustomProperties.Count);
            Assert.Equal(0, loaded.Links.Count);
        }
    }
}
