/*
 * Defines two serializable data contracts that mirror core model types of the same names and copy
 * their properties one to one in both directions. ConvertToCoreModel builds a new core object from
 * the current values, while ConvertFromCoreModel overwrites this instance in place. ExtensionData
 * holds members the serializer did not recognise, so they survive a read-then-write round trip,
 * but neither conversion copies it.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Common;
using DalsaTix.Core.Model.DotNet;

namespace Agility.Sdk.Model.DotNet
{
    [DataContract(Name = "ArrayElementField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ArrayElementField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.DotNet.ArrayElementField>
    {
        /// <summary>
        /// Every member is optional and uses a lowercase wire name, so a message missing any of
        /// them deserializes with that property left null.
        /// </summary>
        [DataMember(IsRequired = false, Name = "name")]
        public string Name { get; set; }

        [DataMember(IsRequired = false, Name = "source")]
        public string Source { get; set; }

        /// <summary>
        /// Exposed as FieldType but serialized under the wire name "type".
        /// </summary>
        [DataMember(IsRequired = false, Name = "type")]
        public string FieldType { get; set; }

        [DataMember(IsRequired = false, Name = "value")]
        public string Value { get; set; }

        [DataMember(IsRequired = false, Name = "field")]
        public string Field { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Kept only for the serializer; the conversions below neither read nor write it, so
        /// unknown members are dropped when data passes through the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.DotNet.ArrayElementField ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.DotNet.ArrayElementField
            {
                Field = Field,
                FieldType = FieldType,
                Name = Name,
                Source = Source,
                Value = Value
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.DotNet.ArrayElementField coreModelObject)
        {
            // A null argument leaves all current values unchanged rather than clearing them or
            // throwing.
            if (coreModelObject != null)
            {
                Field = coreModelObject.Field;
                FieldType = coreModelObject.FieldType;
                Name = coreModelObject.Name;
                Source = coreModelObject.Source;
                Value = coreModelObject.Value;
            }
        }

        #endregion
    }

    [DataContract(Name = "MethodIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MethodIdentity : IExtensibleDataObject
        , ICoreModelConvertible<DalsaTix.Core.Model.DotNet.MethodIdentity>
    {
        public MethodIdentity()
        {
        }

        /// <summary>
        /// Without explicit names these members serialize under their property names, unlike the
        /// lowercase names used by ArrayElementField.
        /// </summary>
        [DataMember]
        public string MethodName { get; set; }

        [DataMember]
        public short DuplicateMethodNo { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.DotNet.MethodIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.DotNet.MethodIdentity
            {
                MethodName = MethodName,
                DuplicateMethodNo = DuplicateMethodNo
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.DotNet.MethodIdentity coreModelObject)
        {
            // Same null rule as ArrayElementField: a null argument is ignored and the current
            // values are kept.
            if (coreModelObject != null)
            {
                MethodName = coreModelObject.MethodName;
                DuplicateMethodNo = coreModelObject.DuplicateMethodNo;
            }
        }
    }
}
