/*
 * Carries a parent process identity and a collection of activity summaries between the service
 * contract and the DalsaTix core model. The constructor gives both members empty instances, and
 * each conversion method skips a member that is null. ConvertToCoreModel builds a new core object.
 * ConvertFromCoreModel instead fills the existing SDK sub-objects in place.
 * ProcessActivitiesCollection gets its list and conversion behaviour from BaseCollection.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Processes;
using Agility.Sdk.Model.Activities;
using DalsaTix.Common;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    ///   ProcessActivity object is returned as a result of the
    ///   IProcess.GetActivitiesByParentProcessIdenitity() action, abstracting the relevant Activity
    ///   information and their corresponding Status'
    /// </summary>
    [DataContract(Name = "ProcessActivities", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivities : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessActivities>
    {
        #region Public Properties

        [DataMember(Name = "ParentProcessIdentity", Order = 1, IsRequired = false)]
        public ProcessIdentity ParentProcessIdentity { get; set; }

        [DataMember(Name = "ActivitySummaryCollection", Order = 2, IsRequired = false)]
        public ProcessActivitySummary2Collection ActivitySummaryCollection { get; set; }

        /// <summary>
        ///   Represents the structure of data added by future versions of the
        ///   contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        public ProcessActivities()
        {
            // DataContractSerializer does not run constructors when it deserializes, so these
            // defaults apply only to objects built in code; a received message can still leave
            // either property null.
            this.ActivitySummaryCollection = new ProcessActivitySummary2Collection();
            this.ParentProcessIdentity = new ProcessIdentity();
        }

        #region ICoreModelConvertible<T> Members

        /// <summary>
        /// The identity is replaced with a freshly converted core identity, while the summaries are
        /// converted into the collection the new core object already holds rather than assigned.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessActivities ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.Processes.ProcessActivities();
            if (ParentProcessIdentity != null)
                result.ParentProcessIdentity = ParentProcessIdentity.ConvertToCoreModel();
            // A null SDK collection leaves the core object's collection exactly as its constructor
            // made it.
            if (ActivitySummaryCollection != null)
                ActivitySummaryCollection.ConvertCollectionToCoreModel(result.ActivitySummaryCollection);

            return (result);
        }

        /// <summary>
        /// Unlike ProcessPrecompileResults, nothing new is allocated here; the values are written
        /// into the current ParentProcessIdentity and ActivitySummaryCollection instances.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessActivities coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // If either SDK property was set to null beforehand, that part of the core object is
            // not copied at all and the property stays null.
            if (ParentProcessIdentity != null)
                ParentProcessIdentity.ConvertFromCoreModel(coreModelObject.ParentProcessIdentity);
            if (ActivitySummaryCollection != null)
                ActivitySummaryCollection.ConvertFromCoreModel(coreModelObject.ActivitySummaryCollection);
        }

        #endregion
    }

    /// <summary>
    ///   Represents a Collection of Process Activity objects
    /// </summary>
    [CollectionDataContract (Name = "ProcessActivitiesCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivitiesCollection :
        BaseCollection<ProcessActivities, DalsaTix.Core.Model.Processes.ProcessActivities>
    { }
}
