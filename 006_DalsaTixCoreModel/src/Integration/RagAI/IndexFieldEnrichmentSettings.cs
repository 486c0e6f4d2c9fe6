using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// IndexFieldEnrichmentSettings.
    /// </summary>
    [DataContract]
    public class IndexFieldEnrichmentSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IndexFieldEnrichmentSettings" /> class.
        /// </summary>
        public IndexFieldEnrichmentSettings()
        {
            // Both identities start non-null so a freshly created settings object can be used or
            // serialized without null checks.
            this.Process = new ProcessIdentity();
            this.CustomService = new CustomServiceIdentity();
        }

        /// <summary>
        /// Gets or sets process.
        /// </summary>
        [DataMember]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets Custom Service.
        /// </summary>
        [DataMember]
        public CustomServiceIdentity CustomService { get; set; }
    }
}
