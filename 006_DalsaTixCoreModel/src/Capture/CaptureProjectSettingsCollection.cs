using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Represents a collection of capture project settings per project.
	/// </summary>
	[CollectionDataContract]
	public class CaptureProjectSettingsCollection : BaseCollection<CaptureProjectSettings>
	{
		/// <summary>
		/// Add a unique capture project setting
		/// </summary>
		public void AddUniqueData(CaptureProjectSettings captureProjectSettings)
		{
			// Uniqueness is by project id; an entry with a null ProjectIdentity, in the collection
			// or passed in, throws here.
			if (captureProjectSettings != null && !this.Any(x => x.ProjectIdentity.Id == captureProjectSettings.ProjectIdentity.Id))
			{
				CaptureProjectSettings setting = new CaptureProjectSettings();
				// The argument itself is stored, not a copy, so the caller shares this instance.
				setting = captureProjectSettings;
				Add(setting);
			}
		}
	}
}
