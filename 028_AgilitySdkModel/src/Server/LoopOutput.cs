/*
 * Carries the result of one step of a loop over a complex variable's rows: the loop index after
 * the step, whether a further row was found, and the column mappings of that row.
 * ConvertToCoreModel copies the two scalars and hands the mappings to the core object's own
 * collection, and ConvertFromCoreModel does the reverse into the collection this object already
 * holds. It implements IExtensibleDataObject, so unknown members from a newer sender survive a
 * re-serialization.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.Server
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LoopOutput")]
    public class LoopOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.LoopOutput>
    {
        #region Member Variables
        private int updatedIndex;
        private bool rowFound;
        /// <summary>
        /// The initializer runs only for instances built with new; the serializer skips field
        /// initializers, so after deserialization the collection is whatever the message supplied.
        /// </summary>
        private ComplexVarColumnMappingCollection variableMappings = new ComplexVarColumnMappingCollection();
        #endregion

        #region Constructors
        public LoopOutput()
        {
        }
        #endregion

        #region Public Members
        /// <summary>
        /// The (potentially adjusted) index of the loop.
        /// </summary>
        [DataMember(IsRequired = false, Name = "UpdatedIndex", Order = 1)]
        public int UpdatedIndex
        {
            get { return this.updatedIndex; }
            set { this.updatedIndex = value; }
        }

        /// <summary>
        /// true if the next row from the complex variable is found.
        /// </summary>
        [DataMember(IsRequired = false, Name = "RowFound", Order = 2)]
        public bool RowFound
        {
            get { return this.rowFound; }
            set { this.rowFound = value; }
        }

        /// <summary>
        /// The column mappings for the retrieved row.
        /// </summary>
        [DataMember(IsRequired = false, Name = "VariableMappings", Order = 3)]
        public ComplexVarColumnMappingCollection VariableMappings
        {
            get { return this.variableMappings; }
            set { this.variableMappings = value; }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts sdk object to a core model object.
        /// </summary>
        public DalsaTix.Core.Model.Server.LoopOutput ConvertToCoreModel()
        {
            var coreObject = new DalsaTix.Core.Model.Server.LoopOutput();

            coreObject.RowFound = this.RowFound;
            coreObject.UpdatedIndex = this.UpdatedIndex;
            // Scalars are set first; the mappings are passed into the collection the new core
            // object already holds instead of being assigned.
            this.VariableMappings.ConvertCollectionToCoreModel(coreObject.VariableMappings);

            return coreObject;
        }

        /// <summary>
        /// Converts core model object to an sdk object.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LoopOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.RowFound = coreModelObject.RowFound;
            this.UpdatedIndex = coreModelObject.UpdatedIndex;
            // Converts into the existing VariableMappings instance, so a reference a caller
            // already holds to that collection is the one being converted into.
            this.VariableMappings.ConvertFromCoreModel(coreModelObject.VariableMappings);
        }
        #endregion
    }
}
