/*
 * Carries a process data summary over a data contract and converts it to and from a core-model
 * entity. Fields serialize before NodeIdentities, and members the contract does not know are kept
 * in ExtensionData. ConvertToCoreModel builds a new entity, while ConvertFromCoreModel fills the
 * existing Fields and NodeIdentities objects, so both must be set before either call.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessDataSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDataSummary : IExtensibleDataObject, ICoreModelConvertible<ProcessDataSummaryEntity>
    {
        public ProcessDataSummary() { }


        [DataMember(Name = "Fields", IsRequired = false, Order = 1)]
        public ProcessDataFields Fields { get; set; }

        [DataMember(Name = "NodeIdentities", IsRequired = false, Order = 2)]
        public NodeIdentityCollection NodeIdentities { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public ProcessDataSummaryEntity ConvertToCoreModel()
        {
            var processDataSummaryEty = new ProcessDataSummaryEntity();
            // Fields is optional in the contract, so a summary deserialized without it throws
            // here.
            processDataSummaryEty.FieldsEntity = this.Fields.ConvertToCoreModel();
            // The casts expect both the converted identities and the entity's NodeRefs to be
            // Lists; other collection types throw InvalidCastException.
            foreach (global::DalsaTix.Core.Model.Nodes.NodeIdentity item in (List<global::DalsaTix.Core.Model.Nodes.NodeIdentity>)this.NodeIdentities.ConvertToCoreModel())
            {
                ((List<global::DalsaTix.Core.Model.Nodes.NodeIdentity>)processDataSummaryEty.NodeRefs).Add(item);
            }
            return processDataSummaryEty; 
        }

        public void ConvertFromCoreModel(ProcessDataSummaryEntity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", (object)coreModelObject);
            this.Fields.ConvertFromCoreModel(coreModelObject.FieldsEntity);
            // NodeRefs is cast to BaseCollection before being handed to the collection's
            // conversion.
            this.NodeIdentities.ConvertFromCoreModel((global::DalsaTix.Core.Model.BaseCollection<global::DalsaTix.Core.Model.Nodes.NodeIdentity>)coreModelObject.NodeRefs);
        }
    }
}
