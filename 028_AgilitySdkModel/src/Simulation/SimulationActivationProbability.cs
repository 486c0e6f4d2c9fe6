/*
 * Pairs a process node with the probability that the simulation activates it, as a data contract
 * that converts both ways to the core SimActProb type. ConvertToCoreModel builds a fresh core
 * object. ConvertFromCoreModel copies into this instance and its existing node identity.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Agility.Sdk.Model.Nodes;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Simulation
{
    [DataContract(Name = "SimulationActivationProbability", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SimulationActivationProbability : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Simulation.SimActProb>
    {
        #region Constructors

        public SimulationActivationProbability()
        {
            Node = new ProcessNodeIdentity();
        }

        #endregion

        #region Public Properties

        [DataMember(Name = "Node", Order = 1, IsRequired = true)]
        public ProcessNodeIdentity Node { get; set; }

        /// <summary>
        /// Copied unchanged in both directions as a short; neither conversion limits its range.
        /// </summary>
        [DataMember(Name = "ActivationProbability", Order = 2, IsRequired = true)]
        public short ActivationProbability { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// A null Node is not converted, so the new core object keeps whatever Node its own
        /// constructor gives it; the probability is always copied.
        /// </summary>
        public DalsaTix.Core.Model.Simulation.SimActProb ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Simulation.SimActProb();

            #region Set Properties

            // Node Identity
            if (this.Node != null)
            {
                coreModel.Node = this.Node.ConvertToCoreModel();
            }

            //ActivationProbability
            coreModel.ActivationProbability = this.ActivationProbability;

            #endregion

            return coreModel;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Simulation.SimActProb coreModelObject)
        {
            // The argument is checked before use. Node is filled in place, so it must still
            // reference the object the constructor made, and a null core node leaves it unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            #region Convert Properties

            // ProcessNodeIdentity
            if (coreModelObject.Node != null) 
            {
                this.Node.ConvertFromCoreModel(coreModelObject.Node);
            }

            //ActivationProbability
            this.ActivationProbability = coreModelObject.ActivationProbability;

            #endregion
        }

        #endregion
    }
}
