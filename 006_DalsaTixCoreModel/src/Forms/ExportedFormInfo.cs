using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents Exported form information 
    /// </summary>
    [DataContract]
    public class ExportedFormInfo
    {
        /// <summary>
        /// Initializes a new instance of the ExportedFormInfo class.
        /// </summary>
        public ExportedFormInfo()
        {
            // Collections are created up front so callers can add to them without null checks;
            // CaptureProjectDataCollection and AssociatedProcesses are not created here and stay
            // null until assigned.
            ExportedForms = new ExportedFormCollection();
            ExportedProcesses = new ExportedProcessCollection();
            // ImagePathCollection and ImageAssetsCollection are separate lists that start empty,
            // so an export with no images still carries both members.
            ImagePathCollection = new StringCollection();
            ImageAssetsCollection = new StringCollection();
            // The BusinessRules namespace is qualified here because FormInfo in the same namespace
            // exposes a BusinessRules property.
            BusinessRuleCollection = new BusinessRules.BusinessRuleCollection();
            WorkerResources = new Resources.WorkerResourceCollection();
            // A constructor does not run during DataContract deserialization, so these defaults
            // apply only to instances built in code; a deserialized payload missing a member
            // leaves it null.
            WorkerGroupResources = new Resources.WorkerGroupResourceCollection();
        }

        /// <summary>
        /// Gets or sets the exported forms.
        /// </summary>
        [DataMember]
        public ExportedFormCollection ExportedForms { get; set; }

        /// <summary>
        /// Gets or sets the exported processes.
        /// </summary>
        [DataMember]
        public ExportedProcessCollection ExportedProcesses { get; set; }


        /// <summary>
        /// Gets or sets the capture project data.
        /// </summary>
        [DataMember]
        public CaptureProjectDataCollection CaptureProjectDataCollection { get; set; }

        /// <summary>
        /// Gets or sets the formInfoXml.
        /// </summary>
        [DataMember]
        public string FormInfoXml { get; set; }

        /// <summary>
        /// Gets or sets associated processes information.
        ///    </summary>
        [DataMember]
        public ProcessIdentityCollection AssociatedProcesses { get; set; }

        /// <summary>
        /// Gets or sets the image paths.
        /// </summary>
        [DataMember]
        public StringCollection ImagePathCollection { get; set; }

        /// <summary>
        /// Gets or sets the image assets.
        /// </summary>
        [DataMember]
        public StringCollection ImageAssetsCollection { get; set; }

        /// <summary>
        /// Gets or sets the businessRule
        /// </summary>
        [DataMember]
        public BusinessRules.BusinessRuleCollection BusinessRuleCollection { get; set; }

        /// <summary>
        /// Gets or sets the worker resources.
        /// </summary>
        [DataMember]
        public Resources.WorkerResourceCollection WorkerResources { get; set; }

        /// <summary>
        /// Gets or sets the worker group resources.
        /// </summary>
        [DataMember]
        public Resources.WorkerGroupResourceCollection WorkerGroupResources { get; set; }


    }
}
