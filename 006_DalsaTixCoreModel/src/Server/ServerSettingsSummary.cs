/*
 * Bundles server-wide settings, keyed by ServerId, into one data contract: work allocation, SLA
 * statuses, capture profiles, hot key mappings, sorting switches, node colours, reporting tags,
 * worker task history, quick app and quick capture settings, and feature flags. Initialize runs
 * from the constructor and again before deserialization, so members absent from a payload keep its
 * defaults.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.ManageConfigurableKeys;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.QuickApps;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class ServerSettingsSummary
    {
        public ServerSettingsSummary()
        {
            Initialize();
        }

        [DataMember]
        public string ServerId { get; set; }

        [DataMember]
        public WorkAllocationSettings WorkAllocationSettings { get; set; }

        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
        public SLAStatusCollection SLA { get; set; }
        
        [DataMember]
        public CaptureProfiles CaptureProfiles { get; set; }

        [DataMember]
        public bool AllowSave { get; set; }

        [DataMember]
        public bool AllowCompleteAndNext { get; set; }
        
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKey", Justification = "Intended")]
        public HotKeyMappingCollection CaptureConfigurableHotKeyMappingCollection { get; set; }
        
        [DataMember]
        public bool UseFederatedSecurity { get; set; }

        [DataMember]
        public CustomSorting CustomSorting { get; set; }

        [DataMember]
        public NodeColorCollection NodeColors { get; set; }

        [DataMember]
        public ReportingTagCollection ReportingTags { get; set; }

        [DataMember]
        public FormLayout FormWidthMode { get; set; }

        [DataMember]
        public WorkerTaskHistorySettingsCollection WorkerTaskHistorySettings { get; set; }

        [DataMember]
        public bool ProcessAutoArrange { get; set; }

        [DataMember]
        public bool AllowSolutionRollback { get; set; }
        
        [DataMember]
        public bool EnableDigitalAssistant { get; set; }

        [DataMember]
        public QuickAppSettings QuickAppsSettings { get; set; }

        [DataMember]
        public CaptureSolutionSettings QuickCaptureSettings { get; set; }

        [DataMember]
        public bool ActivityFormDisplayInActionBar { get; set; }

        [DataMember]
        public bool AllowRequestAutomationRule { get; set; }

        /// <summary>
        /// Creates empty objects for the nested settings and collections and sets four feature
        /// flags false. NodeColors, FormWidthMode, ServerId, AllowSave, AllowCompleteAndNext,
        /// ActivityFormDisplayInActionBar and AllowRequestAutomationRule are not set here, so they
        /// keep their type defaults (null, false or the enum's zero value) unless a payload
        /// supplies them.
        /// </summary>
        private void Initialize()
        {
            this.WorkAllocationSettings = new WorkAllocationSettings();
            this.SLA = new SLAStatusCollection();
            this.CaptureProfiles = new CaptureProfiles();
            this.CaptureConfigurableHotKeyMappingCollection = new HotKeyMappingCollection();
            this.UseFederatedSecurity = false;
            this.ProcessAutoArrange = false;
            this.AllowSolutionRollback = false;
            this.EnableDigitalAssistant = false;
            this.CustomSorting = new CustomSorting();
            this.ReportingTags = new ReportingTagCollection();
            this.WorkerTaskHistorySettings = new WorkerTaskHistorySettingsCollection();
            this.QuickAppsSettings = new QuickAppSettings();
            this.QuickCaptureSettings = new CaptureSolutionSettings();
        }

        /// <summary>
        /// DataContractSerializer creates the object without calling the constructor, so this hook
        /// is what gives deserialized instances their defaults before member values are applied.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
