using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


using CoreModel = DalsaTix.Core.Model.Activities;


namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents an ad hoc activity to be used when creating a new activity node.
    /// </summary>
    [DataContract(Name = "AdhocActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change")]
    public class AdhocActivity : IExtensibleDataObject,
                                ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivityOfType>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the AdhocActivity class.
        /// </summary>
        public AdhocActivity()
        {
            this.UsableResources = new Resources.ResourceIdentityCollection();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the identity of job associated with the activity.
        /// </summary>
        [DataMember(Name = "JobIdentity", IsRequired = false, Order = 1)]
        public Agility.Sdk.Model.Jobs.JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets the node name.
        /// </summary>
        [DataMember(Name = "NodeName", IsRequired = false, Order = 2)]
        public string NodeName { get; set; }

        /// <summary>
        /// Gets or sets the explanation of the activity.
        /// </summary>
        [DataMember(Name = "HelpText", IsRequired = false, Order = 3)]
        public string HelpText { get; set; }

        /// <summary>
        /// Gets or sets the point in time by which the activity must be completed.
        /// </summary>
        [DataMember(Name = "DueDate", IsRequired = false, Order = 4)]
        public DateTime DueDate{ get; set; }

        /// <summary>
        /// Gets or sets the priority of the activity.
        /// </summary>
        [DataMember(Name = "Priority", IsRequired = false, Order = 5)]
        public short Priority { get; set; }

        /// <summary>
        /// Gets or sets the file associated with the activity.
        /// </summary>
        [DataMember(Name = "AssociatedFile", IsRequired = false, Order = 6)]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets the resources that can be used for the activity.
        /// </summary>
        [DataMember(Name = "UsableResources", IsRequired = false, Order = 7)]
        
        public Resources.ResourceIdentityCollection UsableResources { get; set; }
        
        #endregion
        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
        #region ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivityOfType> Members

        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.Activities.ActivityOfType ConvertToCoreModel()
        {
            // Builds a new core activity each time, and every scalar member is copied as it
            // stands.
            CoreModel.ActivityOfType  coreModelActivity = new CoreModel.ActivityOfType();
            // JobIdentity must be set before converting, since it is dereferenced here.
            coreModelActivity.JobIdentity = JobIdentity.ConvertToCoreModel();
            coreModelActivity.HelpText = HelpText;
            coreModelActivity.NodeName = NodeName;
            coreModelActivity.Priority = Priority;
            coreModelActivity.AssociatedFile = AssociatedFile;
            coreModelActivity.DueDate = DueDate;
            // Resources are optional. The SDK collection fills the core collection in place, so
            // the core object must supply that collection itself.
            if (this.UsableResources != null)
            {
                this.UsableResources.ConvertCollectionToCoreModel(coreModelActivity.UsableResources);
            }
            return coreModelActivity;
        }

        /// <summary>
        /// Converts from a core model object to this type.
        /// </summary>
        /// <param name="coreModelObject">A core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivityOfType coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // JobIdentity and UsableResources are filled in place, not replaced. JobIdentity must
            // hold an instance before this call, since the constructor does not create it.
            JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            HelpText = coreModelObject.HelpText;
            NodeName = coreModelObject.NodeName;
            Priority = coreModelObject.Priority;
            AssociatedFile = coreModelObject.AssociatedFile;
            DueDate = coreModelObject.DueDate;
            this.UsableResources.ConvertFromCoreModel(coreModelObject.UsableResources);
        }

        #endregion
    }
}
