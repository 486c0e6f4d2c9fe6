/*
 * Gathers every result of one simulation run into one data contract and fills it from the
 * core-model results. The parts are the summary plus the process, associated-process, activity,
 * resource, resource-activity and resource-job result lists. The constructor creates each part
 * empty. ConvertFromCoreModel hands each non-null core part to the matching object's own
 * ConvertFromCoreModel, so conversion reaches every nested result type. A null core part leaves
 * the corresponding object as it was.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Agility.Sdk.Model.Simulation.Results;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Simulation.Results
{
    [DataContract(Name = "SimulationResults", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SimulationResults : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Simulation.Results.SimulationResults>
    {
        #region Constructors

        /// <summary>
        /// DataContractSerializer skips this constructor when deserializing; the parts then come
        /// from the required elements, and a missing one fails deserialization.
        /// </summary>
        public SimulationResults()
        {
            Summary = new SimulationResultSummary();
            ProcessResults = new SimulationProcessResultCollection();
            AssociatedProcessResults = new SimulationAssociatedProcessResultCollection();
            ActivityResults = new SimulationActivityResultCollection();
            ResourceResults = new SimulationResourceResultCollection();
            ResourceActivityResults = new SimulationResourceActivityResultCollection();
            ResourceJobResults = new SimulationResourceJobResultCollection();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Orders 1 to 7 fix the sequence of the parts on the wire.
        /// </summary>
        [DataMember(Name = "Summary", Order = 1, IsRequired = true)]
        public SimulationResultSummary Summary { get; set; }

        [DataMember(Name = "ProcessResults", Order = 2, IsRequired = true)]
        public SimulationProcessResultCollection ProcessResults { get; set; }

        [DataMember(Name = "AssociatedProcessResults", Order = 3, IsRequired = true)]
        public SimulationAssociatedProcessResultCollection AssociatedProcessResults { get; set; }

        [DataMember(Name = "ActivityResults", Order = 4, IsRequired = true)]
        public SimulationActivityResultCollection ActivityResults { get; set; }

        [DataMember(Name = "Id", Order = 5, IsRequired = true)]
        public SimulationResourceResultCollection ResourceResults { get; set; }

        [DataMember(Name = "ResourceActivityResults", Order = 6, IsRequired = true)]
        public SimulationResourceActivityResultCollection ResourceActivityResults { get; set; }

        [DataMember(Name = "ResourceJobResults", Order = 7, IsRequired = true)]
        public SimulationResourceJobResultCollection ResourceJobResults { get; set; }

        /// <summary>
        /// Keeps elements unknown to this contract, so a round trip through this type keeps data
        /// added by a newer version.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.Simulation.Results.SimulationResults ConvertToCoreModel()
        {
            throw new NotImplementedException();
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Simulation.Results.SimulationResults coreModelObject)
        {
            // The argument is checked before any part is read. Each part is converted into the
            // object already held, so no property may have been set to null before this call.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            #region Convert Properties

           // Summary
            if (coreModelObject.Summary != null)
            {
                // The summary's count setters raise PropertyChanged during this call, once for
                // each count.
                Summary.ConvertFromCoreModel(coreModelObject.Summary);
            }
            
            //ProcessResults
            if (coreModelObject.ProcessResults != null)
            {
                // Each collection receives the core list whole; a null list is skipped rather than
                // passed on, leaving the collection as it was.
                ProcessResults.ConvertFromCoreModel(coreModelObject.ProcessResults);
            }

            // AssociatedProcessResults
            if (coreModelObject.AssociatedProcessResults != null)
            {
                AssociatedProcessResults.ConvertFromCoreModel(coreModelObject.AssociatedProcessResults);
            }

            // ActivityResults
            if (coreModelObject.ActivityResults != null)
            {
                ActivityResults.ConvertFromCoreModel(coreModelObject.ActivityResults);
            }

            //ResourceResults
            if (coreModelObject.ResourceResults != null)
            {
                ResourceResults.ConvertFromCoreModel(coreModelObject.ResourceResults);
            }

            // ResourceActivityResults
            if (coreModelObject.ResourceActivityResults != null)
            {
                ResourceActivityResults.ConvertFromCoreModel(coreModelObject.ResourceActivityResults);
            }

            // ResourceJobResults
            if (coreModelObject.ResourceJobResults != null)
            {
                ResourceJobResults.ConvertFromCoreModel(coreModelObject.ResourceJobResults);
            }

            #endregion
        }

        #endregion
    }
}
