/*
 * Describes one compared artefact: its grouping, the node it belongs to and a list of per-property
 * child results, and converts all three to and from the core-model ArtefactCompareResult. The
 * child list is kept non-null both after construction and after deserialization, which the
 * conversion methods depend on.
 */
namespace Agility.Sdk.Model.Compare
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.Compare;
    using System.Runtime.Serialization;

    [DataContract(Name = "ArtefactCompareResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ArtefactCompareResult : IExtensibleDataObject, ICoreModelConvertible<CoreModel.ArtefactCompareResult>
    {
        [DataMember(Name = "Grouping", IsRequired = false, Order = 0)]
        public ProcessCompareResultGrouping Grouping { get; set; }
        [DataMember(Name = "ChildArtefacts", IsRequired = false, Order = 1)]
        public ChildArtefactCompareResultCollection ChildArtefacts { get; set; } = new ChildArtefactCompareResultCollection();
        [DataMember(Name = "NodeId", IsRequired = false, Order = 2)]
        public short NodeId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors or property initializers, so a payload
        /// without ChildArtefacts would leave it null; this hook restores an empty collection.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (this.ChildArtefacts == null)
            {
                this.ChildArtefacts = new ChildArtefactCompareResultCollection();
            }
        }

        public CoreModel.ArtefactCompareResult ConvertToCoreModel()
        {
            var model = new CoreModel.ArtefactCompareResult();
            // The child results are written into the collection the new core object already holds,
            // not assigned as a new one.
            this.ChildArtefacts.ConvertCollectionToCoreModel(model.ChildArtefacts);
            model.Grouping = this.Grouping;
            model.NodeId = this.NodeId;
            return model;
        }

        public void ConvertFromCoreModel(CoreModel.ArtefactCompareResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fills the existing ChildArtefacts in place from the core list.
            this.ChildArtefacts.ConvertFromCoreModel(coreModelObject.ChildArtefacts);
            this.Grouping = coreModelObject.Grouping;
            this.NodeId = coreModelObject.NodeId;
        }
    }

    [CollectionDataContract(Name = "ArtefactCompareResultCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ArtefactCompareResultCollection : BaseCollection<ArtefactCompareResult, CoreModel.ArtefactCompareResult>
    {

    }
}
