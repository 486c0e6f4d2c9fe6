/*
 * Defines the serializable SDK form of a single job variable with an untyped value, and converts
 * it to and from the core-model job variable. The known-type attributes let both the data contract
 * serializer and the XML serializer handle the polymorphic Value. Conversion copies scalar members
 * directly. It hands the nested display properties and data model identity to their own
 * converters, and only when they are present.
 */
using Agility.Sdk.Model.Server;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Variables
{
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;

    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;

    using CoreModel = DalsaTix.Core.Model;
    using Interface = Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Rule = Agility.Sdk.Model.Rules.Rule;

    using Agility.Sdk.Model.Server;
    using DalsaTix.Core.Model.Enumerations;

    using System.Xml.XPath;
    using System.Data;

    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Value is declared as object, so each concrete type it may hold at runtime, including the
    /// flat and jagged object arrays, must be listed for DataContractSerializer (KnownType) and for
    /// XmlSerializer (XmlInclude). A type not listed here cannot be serialized as Value.
    /// </summary>
    [DataContractAttribute(Name = "JobVariable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(ChecklistVariable))]
    [XmlInclude(typeof(ChecklistVariable))]
    [KnownType(typeof(ComplexVariable))]
    [XmlInclude(typeof(ComplexVariable))]
    [KnownType(typeof(ComplexVariableRow))]
    [XmlInclude(typeof(ComplexVariableRow))]
    [KnownType(typeof(ComplexVariableCell))]
    [XmlInclude(typeof(ComplexVariableCell))]
    [KnownType(typeof(ComplexVariableRowCollection))]
    [XmlInclude(typeof(ComplexVariableRowCollection))]
    [KnownType(typeof(ComplexVariableCellCollection))]
    [XmlInclude(typeof(ComplexVariableCellCollection))]
    [KnownType(typeof(ComplexVariableValue))]
    [XmlInclude(typeof(ComplexVariableValue))]
    [KnownType(typeof(SimpleVariable))]
    [XmlInclude(typeof(SimpleVariable))]
    [KnownType(typeof(EntityVariable))]
    [XmlInclude(typeof(EntityVariable))]
    [KnownType(typeof(XmlVariable))]
    [XmlInclude(typeof(XmlVariable))]
    [KnownType(typeof(XmlExpressionVariable))]
    [XmlInclude(typeof(XmlExpressionVariable))]
    [KnownType(typeof(object[][]))]
    [XmlInclude(typeof(object[][]))]
    [KnownType(typeof(object[]))]
    [XmlInclude(typeof(object[]))]
    public class JobVariable : IExtensibleDataObject, Interface.ICoreModelConvertible<CoreModel.Variables.JobVariable>
    {
        /// <summary>
        /// VariableType is always created so ConvertToCoreModel can read VariableType.Value without
        /// a check. DisplayName starts as an empty string rather than null, while Id, Value and the
        /// nested objects start null.
        /// </summary>
        public JobVariable()
            : base()
        {
            this.VariableType = new VariableType();
            DisplayName = string.Empty;
        }

        #region SDK Model Properties


        [DataMemberAttribute(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        [DataMemberAttribute(Name = "VariableType", Order = 1, IsRequired = false)]
        public VariableType VariableType { get; set; }

        [DataMemberAttribute(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }


        [DataMemberAttribute(Name = "DisplayName", Order = 3, IsRequired = false)]
        public string DisplayName { get; set; }

        [DataMemberAttribute(Name = "VariableDisplayProperties", Order = 4, IsRequired = false)]
        public VariableDisplayProperties VariableDisplayProperties { get; set; }

        [DataMemberAttribute(Name = "DataModelIdentity", Order = 5, IsRequired = false)]
        public DataModelIdentity DataModelIdentity { get; set; }



        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds members from an incoming payload that this contract does not define, so they
        /// survive a deserialize-serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<CoreModel.Variables.JobVariable> Members

        /// <summary>
        /// Value is passed on by reference without conversion. The wrapper's VariableType.Value is
        /// cast straight to the core enum, so a number with no matching member is carried through
        /// rather than rejected. Nested objects that are null here stay unset on the core side.
        /// </summary>
        public CoreModel.Variables.JobVariable ConvertToCoreModel()
        {
            CoreModel.Variables.JobVariable coreModelObject = new CoreModel.Variables.JobVariable();
            coreModelObject.Id = Id;
            coreModelObject.VariableType = (CoreModel.Enumerations.VariableType)VariableType.Value;
            coreModelObject.Value = Value;
            coreModelObject.DisplayName = DisplayName;

            if (VariableDisplayProperties != null)
            {
                coreModelObject.VariableDisplayProperties = VariableDisplayProperties.ConvertToCoreModel();
            }
            if (DataModelIdentity != null)
            {
                coreModelObject.DataModelIdentity = DataModelIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// VariableType is rebuilt as a new wrapper on every call. VariableDisplayProperties and
        /// DataModelIdentity are left untouched when the core object has null for them, so values
        /// already held survive a reload into the same instance.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.Variables.JobVariable coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.VariableType = new VariableType();
            this.VariableType.ConvertFromCoreModel(coreModelObject.VariableType);
            this.Value = coreModelObject.Value;
            this.DisplayName = coreModelObject.DisplayName;
            if (coreModelObject.VariableDisplayProperties != null)
            {
                this.VariableDisplayProperties = new VariableDisplayProperties();
                this.VariableDisplayProperties.ConvertFromCoreModel(coreModelObject.VariableDisplayProperties);
            }
            if (coreModelObject.DataModelIdentity != null)
            {
                this.DataModelIdentity = new Server.DataModelIdentity();
                this.DataModelIdentity.ConvertFromCoreModel(coreModelObject.DataModelIdentity);
            }
            
        }

        #endregion
    }
}
