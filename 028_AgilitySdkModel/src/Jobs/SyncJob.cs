/*
 * Carries the result of a synchronous job run, its identity and the variables it returned, and
 * converts it to and from the core SyncJob. Both conversions use the objects the constructor
 * creates, without null checks.
 */
#region Namespaces

using System.Runtime.Serialization;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Jobs;
using Agility.Common.Validation;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Table Class for Sync Situation.
    /// </summary>
    [DataContract(Name = "SyncJob", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SyncJob : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.SyncJob>
    {
        #region Constructor

        public SyncJob()
        {
            ReturnedVariables = new VariableValueCollection();
            Job = new JobIdentity();
        }

        #endregion
        #region Public Properties

        [DataMember(Name = "ReturnedVariables", IsRequired = false, Order = 1)]
        public VariableValueCollection ReturnedVariables
        {
            get;
            set;
        }

        /// <summary>
        /// The contract member Job maps to JobIdentity on the core object.
        /// </summary>
        [DataMember(Name = "Job", IsRequired = false, Order = 2)]
        public JobIdentity Job
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData { get; set; }
        #endregion Public Properties
        #region Public Methods

        public DalsaTix.Core.Model.Jobs.SyncJob ConvertToCoreModel()
        {
            var syncjob = new DalsaTix.Core.Model.Jobs.SyncJob();
            // The core object's own ReturnedVariables collection is passed in as the target
            // instead of being assigned from a returned value.
            ReturnedVariables.ConvertCollectionToCoreModel(syncjob.ReturnedVariables);
            syncjob.JobIdentity = Job.ConvertToCoreModel();

            return syncjob;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.SyncJob coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both members are filled in place, so they must still hold objects when this runs.
            ReturnedVariables.ConvertFromCoreModel(coreModelObject.ReturnedVariables);
            Job.ConvertFromCoreModel(coreModelObject.JobIdentity);           

        }
        #endregion
    }
}
