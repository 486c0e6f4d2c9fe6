/*
 * Carries the job count one resource produced for one process in a simulation run, as a data
 * contract, and fills itself from the matching core-model result. The constructor creates empty
 * resource and process identities. ConvertFromCoreModel copies into those identities in place
 * rather than replacing them. UserId and the job count are assigned directly.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Agility.Sdk.Model.Resources;
using Agility.Common.Validation;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Simulation.Results;

namespace Agility.Sdk.Model.Simulation.Results
{
    [DataContract(Name = "SimulationResourceJobResult", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SimulationResourceJobResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Simulation.Results.SimulationResourceJobResult>
    {
        #region Constructors

        public SimulationResourceJobResult()
        {
            ResourceIdentity = new ResourceIdentity();
            ProcessIdentity = new ProcessIdentity();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Every member uses Order 1, so DataContractSerializer writes them alphabetically by name:
        /// NumberOfJobsCreated, ProcessIdentity, ResourceIdentity, UserId. IsRequired makes
        /// deserialization fail when any of them is absent.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = true)]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember(Name = "UserId", Order = 1, IsRequired = true)]
        public string UserId { get; set; }

        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = true)]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember(Name = "NumberOfJobsCreated", Order = 1, IsRequired = true)]
        public int NumberOfJobsCreated { get; set; }

        /// <summary>
        /// Holds elements this contract does not know, so a round trip through this type keeps data
        /// added by a newer version of the contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.Simulation.Results.SimulationResourceJobResult ConvertToCoreModel()
        {
            throw new NotImplementedException();
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Simulation.Results.SimulationResourceJobResult coreModelObject)
        {
            // The argument is checked before any member is read. The identities are updated in
            // place, so ResourceIdentity and ProcessIdentity must still reference objects, as the
            // constructor leaves them.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            #region Convert Properties

            // ResourceIdentity
            if (coreModelObject.ResourceIdentity != null)
            {
                // A null core identity is skipped, leaving whatever this object's identity already
                // held; UserId and the job count are always overwritten.
                ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }

            //Userid
            this.UserId = coreModelObject.UserId;

            // Processidentity
            if (coreModelObject.ProcessIdentity != null)
            {
                ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }

            // NumberOfJobsCreated
            this.NumberOfJobsCreated = coreModelObject.NumberOfJobsCreated;

            #endregion
        }

        #endregion
    }
}
