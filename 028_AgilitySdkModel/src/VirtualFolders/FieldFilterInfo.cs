/*
 * Carries one field filter (a name, an operator and a value) in a data contract and copies it to
 * and from the core model's field filter type. Both conversion methods copy the three values one
 * to one. Value passes through as the same object with no formatting. ExtensionData keeps
 * serialized members this contract doesn't know, so they are written back on reserialization.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.VirtualFolders
{
    [DataContract(Name = "FieldFilterInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldFilterInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo>
    {
        #region Properties
        [DataMember(Name = "Name", Order = 0, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "Operator", Order = 1, IsRequired = false)]
        public string Operator { get; set; }

        /// <summary>
        /// Typed as object, so whatever is stored here must be a type the data contract serializer
        /// can resolve as a known type.
        /// </summary>
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }
        #endregion

        #region ICoreModelConvertible implementation
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo ConvertToCoreModel()
        {
            var fieldFilterInfo = new DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo
                                     {
                                         Name = Name,
                                         Operator = Operator,
                                         Value = Value
                                     };

            return fieldFilterInfo;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo coreModelObject)
        {
            // A null source is rejected before any property is read; the three copies that follow
            // overwrite whatever this instance held.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Operator = coreModelObject.Operator;
            this.Value = coreModelObject.Value;
        }
        #endregion
    }
}
