using System.Linq;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of CaptureProjectSettings
    /// </summary>
    [CollectionDataContract(Name = "CaptureProjectSettingsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureProjectSettingsCollection : BaseCollection<CaptureProjectSettings, CoreModel.Capture.CaptureProjectSettings>
    {
        /// <summary>
        /// Adds CaptureProjectSettings type value in to collection
        /// </summary>
        /// <param name="captureProjectSettings">The CaptureProjectSettings type value to be added</param>
        public void AddUniqueData(CaptureProjectSettings captureProjectSettings)
        {
            // Uniqueness is keyed on ProjectIdentity.Id. A null argument is ignored. When an item
            // with the same Id already exists, the new one is dropped silently and the first one
            // added is kept.
            if (captureProjectSettings != null && !this.Any(captureProject => captureProject.ProjectIdentity.Id == captureProjectSettings.ProjectIdentity.Id))
            {
                CaptureProjectSettings captureProjectSettingsItem = new CaptureProjectSettings();
                captureProjectSettingsItem = captureProjectSettings;
                // The caller's instance itself is stored, not a copy, so later changes to it are
                // visible through the collection.
                this.Add(captureProjectSettingsItem);
            }
        }
    }
}
