/*
 * Carries the objects a quick app is tied to (its process, CNJ form, work type, two queries,
 * landing page, take-activity forms, image, document groups, classification group and AI agent
 * provider) as a serializable contract, and maps it to and from the matching core-model type. The
 * constructor fills each identity and collection property with an empty instance so the converters
 * can write into them. ConvertToCoreModel copies each non-null property across.
 * ConvertFromCoreModel copies each non-null core member back and keeps the current SDK value when
 * a core member is null. ApplicationName and HasStates are copied unconditionally in both
 * directions.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;


using Agility.Common;
using Agility.Common.Validation;

using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.WorkQueueDefinitions;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Integration.GenerativeAI;

namespace
    Agility.Sdk.Model.QuickApps
{
    /// <summary>
    /// The contract name and namespace fix the element names on the wire. Every member is declared
    /// with IsRequired = false, so a message may omit any of them and still deserialize.
    /// </summary>
    [DataContract(
        Name = "QuickAppAssociations",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppAssociations : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppAssociations>
    {
        /// <summary>
        /// Pre-creating empty identities lets ConvertFromCoreModel fill most members in place.
        /// Serializers that skip constructors, such as DataContractSerializer, leave absent members
        /// null instead, which is why ConvertToCoreModel checks each one.
        /// </summary>
        public QuickAppAssociations()
        {
            this.Process = new ProcessIdentity();
            this.CNJForm = new FormIdentity();
            this.WorkType = new WorkQueueDefinitionIdentity();
            this.WorkQueueQuery = new QueryIdentity();
            this.JobQuery = new QueryIdentity();
            this.LandingPage = new FormIdentity();
            this.TakeActivityForms = new FormIdentityCollection();
            this.Image = new AssetIdentity();
            this.DocumentGroups = new DocumentGroupIdentityCollection();
            this.ClassificationGroup = new ClassificationGroupIdentity();
            this.AIAgentProvider = new AIProviderIdentity();
        }


        /// <summary>
        /// The Order values 0 to 12 set the sequence of elements in serialized output, so
        /// renumbering one changes the wire layout.
        /// </summary>
        [DataMember(Name = "Process", Order = 0, IsRequired = false)]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Maps to the core member CreateNewJobFormIdentity in both converters, while the wire name
        /// stays CNJForm.
        /// </summary>
        [DataMember(Name = "CNJForm", Order=1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "ok")]
        public FormIdentity CNJForm { get; set; }

        [DataMember(Name = "WorkType", Order = 2, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkType { get; set; }

        [DataMember(Name = "WorkQueueQuery", Order = 3, IsRequired = false)]
        public QueryIdentity WorkQueueQuery { get; set; }

        [DataMember(Name = "JobQuery", Order = 4, IsRequired = false)]
        public QueryIdentity JobQuery { get; set; }

        /// <summary>
        /// Has no default, so it stays null until it is set or copied from the core model, and
        /// ConvertToCoreModel passes a null straight through.
        /// </summary>
        [DataMember(Name = "ApplicationName", Order = 5, IsRequired = false)]
        public string ApplicationName { get; set; }

        [DataMember(Name = "HasStates", Order = 6, IsRequired = false)]
        public bool HasStates { get; set; }

        [DataMember(Name = "LandingPage", Order = 7, IsRequired = false)]
        public FormIdentity LandingPage { get; set; }

        [DataMember(Name = "TakeActivityForms", Order = 8, IsRequired = false)]
        public FormIdentityCollection TakeActivityForms { get; set; }

        /// <summary>
        /// Filled by ConvertFromCoreModel from the core object's QuickAppDesignSettings.Image;
        /// ConvertToCoreModel does not write it back.
        /// </summary>
        [DataMember(Name = "Image", Order = 9, IsRequired = false)]
        public AssetIdentity Image { get; set; }

        [DataMember(Name = "DocumentGroups", Order = 10, IsRequired = false)]
        public DocumentGroupIdentityCollection DocumentGroups { get; set; }

        [DataMember(Name = "ClassificationGroup", Order = 11, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup { get; set; }

        [DataMember(Name = "AIAgentProvider", Order = 12, IsRequired = false)]
        public AIProviderIdentity AIAgentProvider { get; set; }

        /// <summary>
        /// Holds members of an incoming message that this contract does not declare, so they
        /// survive a deserialize-then-serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds a fresh core object and copies each non-null property into it. A null SDK
        /// property leaves the corresponding core member at whatever the core constructor set.
        /// </summary>
        public DalsaTix.Core.Model.QuickApps.QuickAppAssociations ConvertToCoreModel()
        {
            DalsaTix.Core.Model.QuickApps.QuickAppAssociations coreModelQuickAppAssociations = new DalsaTix.Core.Model.QuickApps.QuickAppAssociations();

            if (this.CNJForm != null)
            {
                coreModelQuickAppAssociations.CreateNewJobFormIdentity = this.CNJForm.ConvertToCoreModel();
            }

            if (this.Process != null)
            {
                coreModelQuickAppAssociations.ProcessIdentity = this.Process.ConvertToCoreModel();
            }

            if (this.WorkType != null)
            {
                coreModelQuickAppAssociations.WorkType = WorkType.ConvertToCoreModel();
            }

            if (this.WorkQueueQuery != null)
            {
                coreModelQuickAppAssociations.WorkQueueQuery = WorkQueueQuery.ConvertToCoreModel();
            }

            if (this.JobQuery != null)
            {
                coreModelQuickAppAssociations.JobQuery = JobQuery.ConvertToCoreModel();
            }

            if (this.LandingPage != null)
            {
                coreModelQuickAppAssociations.LandingPageFormIdentity = LandingPage.ConvertToCoreModel();
            }

            // Converts each form into the collection the new core object already exposes, instead
            // of assigning a new collection.
            if (this.TakeActivityForms != null)
            {
                this.TakeActivityForms.ConvertCollectionToCoreModel(coreModelQuickAppAssociations.TakeActivityForms);
            }

            // An empty collection is skipped as well as a null one. For example, zero document
            // groups leave the core DocumentGroups untouched rather than replacing it with an
            // empty collection.
            if (this.DocumentGroups != null && this.DocumentGroups.Count > 0)
            {
                var groups = this.DocumentGroups.ConvertToCoreModel();
                // A new core collection is created and then filled item by item from the converted
                // sequence.
                coreModelQuickAppAssociations.DocumentGroups = new DalsaTix.Core.Model.Capture.DocumentGroupIdentityCollection();

                foreach (var group in groups)
                {
                    coreModelQuickAppAssociations.DocumentGroups.Add(group);
                }
            }

            if (this.ClassificationGroup != null)
            {
                coreModelQuickAppAssociations.ClassificationGroupIdentity = this.ClassificationGroup.ConvertToCoreModel();
            }

            // These plain values are copied even when they are null or false.
            coreModelQuickAppAssociations.ApplicationName = ApplicationName;
            coreModelQuickAppAssociations.HasStates = HasStates;

            if(this.AIAgentProvider != null)
            {
                coreModelQuickAppAssociations.AIAgentProvider = this.AIAgentProvider.ConvertToCoreModel();
            }

            return coreModelQuickAppAssociations;
        }

        /// <summary>
        /// Fills this instance from the core object after the argument is validated. Single
        /// identities are converted into the existing instances, so they rely on the constructor's
        /// objects still being set. TakeActivityForms, DocumentGroups and AIAgentProvider are
        /// replaced with new instances first, so items from an earlier call are not mixed in. A
        /// null core member leaves the current SDK value unchanged.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppAssociations coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if(coreModelObject.CreateNewJobFormIdentity != null)
            {
                this.CNJForm.ConvertFromCoreModel(coreModelObject.CreateNewJobFormIdentity);
            }

            if (coreModelObject.ProcessIdentity != null)
            {
                this.Process.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }

            if (coreModelObject.WorkType != null)
            {
                WorkType.ConvertFromCoreModel(coreModelObject.WorkType);
            }

            if (coreModelObject.WorkQueueQuery != null)
            {
                WorkQueueQuery.ConvertFromCoreModel(coreModelObject.WorkQueueQuery);
            }

            if (coreModelObject.JobQuery != null)
            {
                JobQuery.ConvertFromCoreModel(coreModelObject.JobQuery);
            }

            if(coreModelObject.LandingPageFormIdentity != null)
            {
                LandingPage.ConvertFromCoreModel(coreModelObject.LandingPageFormIdentity);
            }

            if(coreModelObject.TakeActivityForms != null)
            {
                this.TakeActivityForms = new FormIdentityCollection();
                this.TakeActivityForms.ConvertFromCoreModel(coreModelObject.TakeActivityForms);
            }

            // The image lives under the core object's design settings, so both that container and
            // its Image must be non-null before converting.
            if (coreModelObject.QuickAppDesignSettings != null
                &&
                coreModelObject.QuickAppDesignSettings.Image != null)
            {
                this.Image.ConvertFromCoreModel(coreModelObject.QuickAppDesignSettings.Image);
            }

            if (coreModelObject.DocumentGroups != null)
            {
                this.DocumentGroups = new Model.Capture.DocumentGroupIdentityCollection();
                this.DocumentGroups.ConvertFromCoreModel(coreModelObject.DocumentGroups);
            }

            if (coreModelObject.ClassificationGroupIdentity != null)
            {
                this.ClassificationGroup.ConvertFromCoreModel(coreModelObject.ClassificationGroupIdentity);
            }

            if(coreModelObject.AIAgentProvider != null)
            {
                this.AIAgentProvider = new AIProviderIdentity();
                this.AIAgentProvider.ConvertFromCoreModel(coreModelObject.AIAgentProvider);
            }

            ApplicationName = coreModelObject.ApplicationName;
            HasStates = coreModelObject.HasStates;
        }
    }
}
