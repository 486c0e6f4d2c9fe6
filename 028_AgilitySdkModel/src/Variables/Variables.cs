/*
 * Defines data-contract classes for session variable associations, variable display properties, a
 * versioned variable identity and variable type codes, together with collection contracts for the
 * first two. The four non-collection classes copy their values to and from a matching core-model
 * type. ConvertToCoreModel produces the core value from this object, and ConvertFromCoreModel
 * checks its argument with ArgumentValidator and then overwrites this object's properties.
 * Enumeration values travel as short on the wire and are cast at conversion, and
 * VariableDisplayProperties converts its nested identity and string settings alongside its own
 * fields.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
using CoreModel = DalsaTix.Core.Model;
using CoreModelEnum = DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// The contract Name and Namespace form the serialized identity of this type, so changing
    /// either breaks clients that exchange the existing XML shape.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "SessionVariableAssociation")]
    public class SessionVariableAssociation : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Variables.SessionVariableAssociation>
    {
        public SessionVariableAssociation()
        {

        }

        /// <summary>
        /// Order fixes the position of each element in serialized output, and IsRequired = false
        /// lets a message omit it, in which case the property keeps its default.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Held as a short rather than the core enumeration, and cast in both conversion methods; a
        /// C# enum cast does not check range, so a short with no matching member still converts
        /// without error.
        /// </summary>
        [DataMember(Name = "AssociationType", Order = 2, IsRequired = false)]
        public short AssociationType { get; set; }

        [DataMember(Name = "AssociationInfo", Order = 3, IsRequired = false)]
        public string AssociationInfo { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        ///     Gets or sets the extension data object. 
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region ICoreModelConvertible<CoreModel.Variables.SessionVariableAssociation> Members

        /// <summary>
        /// Every property is copied as is, so null strings pass straight through to the core
        /// object.
        /// </summary>
        public CoreModel.Variables.SessionVariableAssociation ConvertToCoreModel()
        {
            return new CoreModel.Variables.SessionVariableAssociation
            {
                Id = Id,
                Name = Name,
                AssociationType = (CoreModelEnum.SessionVariableAssociationType) AssociationType,
                AssociationInfo = AssociationInfo,
            };
        }

        /// <summary>
        /// The argument is checked for null before any of its properties is read.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.Variables.SessionVariableAssociation coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
            AssociationType = (short)coreModelObject.AssociationType;
            AssociationInfo = coreModelObject.AssociationInfo;
        }

        #endregion
    }

    /// <summary>
    /// The type arguments pair each SDK element type with its core-model counterpart for the
    /// collection base class.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "SessionVariableAssociationCollection")]
    public class SessionVariableAssociationCollection : BaseCollection<SessionVariableAssociation, CoreModel.Variables.SessionVariableAssociation>
    {
        public SessionVariableAssociationCollection()
        {

        }
    }

    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "VariableDisplayProperties")]
    public class VariableDisplayProperties : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Variables.VariableDisplayProperties>
    {
        /// <summary>
        /// Gives the nested objects and strings non-null starting values; DataContractSerializer
        /// does not run constructors when it deserializes, so received instances can still hold
        /// nulls, which is why ConvertToCoreModel tests the nested objects.
        /// </summary>
        public VariableDisplayProperties()
        {
            StringVariableDisplayProperties = new StringVariableDisplayProperties();
            VariableIdentity = new VariableIdentity();
            MinValue = String.Empty;
            MaxValue = String.Empty;
            LabelText = String.Empty;
        }

        #region Public Properties

        [DataMember(Name = "VariableIdentity", Order = 0, IsRequired = false)]
        public VariableIdentity VariableIdentity
        {
            get;
            set;
        }

        [DataMember(Name = "StringVariableDisplayProperties", Order = 1, IsRequired = false)]
        public StringVariableDisplayProperties StringVariableDisplayProperties
        {
            get;
            set;
        }

        [DataMember(Name = "MinValue", Order = 2, IsRequired = false)]
        public string MinValue
        {
            get;
            set;
        }

        [DataMember(Name = "MaxValue", Order = 3, IsRequired = false)]
        public string MaxValue
        {
            get;
            set;
        }

        /// <summary>
        /// Null dates are copied unchanged in both directions.
        /// </summary>
        [DataMember(Name = "MinDate", Order = 4, IsRequired = false)]
        public DateTime? MinDate
        {
            get;
            set;
        }

        [DataMember(Name = "MaxDate", Order = 5, IsRequired = false)]
        public DateTime? MaxDate
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to 0 when the element is absent from a message.
        /// </summary>
        [DataMember(Name = "DecimalPrecision", Order = 6, IsRequired = false)]
        public int DecimalPrecision
        {
            get;
            set;
        }

        [DataMember(Name = "LabelText", Order = 7, IsRequired = false)]
        public string LabelText
        {
            get;
            set;
        }

        [DataMember(Name = "ShowTime", Order = 8, IsRequired = false)]
        public bool ShowTime
        {
            get;
            set;
        }

        /// <summary>
        /// No Name is given, so the element is serialized under the property name IsSecure.
        /// </summary>
        [DataMember(IsRequired = false, Order = 9)]
        public bool IsSecure
        {
            get;
            set;
        }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        ///     Gets or sets the extension data object. 
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region ICoreModelConvertible<CoreModel.Variables.VariableDisplayProperties> Members

        /// <summary>
        /// When a nested SDK object is null, the matching core property is left at whatever value
        /// the new core object starts with.
        /// </summary>
        public CoreModel.Variables.VariableDisplayProperties ConvertToCoreModel()
        {
            var variableDisplayProperties =
                new CoreModel.Variables.VariableDisplayProperties();

            // Guards against a null identity, which can arrive from deserialization or from a
            // caller assigning null.
            if (VariableIdentity != null)
            {
                variableDisplayProperties.VariableIdentity = VariableIdentity.ConvertToCoreModel();
            }

            if (StringVariableDisplayProperties != null)
            {
                variableDisplayProperties.StringVariableDisplayProperties = StringVariableDisplayProperties.ConvertToCoreModel();
            }

            variableDisplayProperties.MinValue = MinValue;
            variableDisplayProperties.MaxValue = MaxValue;
            variableDisplayProperties.MinDate = MinDate;
            variableDisplayProperties.MaxDate = MaxDate;
            variableDisplayProperties.DecimalPrecision = DecimalPrecision;
            variableDisplayProperties.LabelText = LabelText;
            variableDisplayProperties.ShowTime = ShowTime;
            variableDisplayProperties.IsSecure = IsSecure;

            return variableDisplayProperties;
        }

        /// <summary>
        /// When a nested core object is null, the existing nested SDK object is kept rather than
        /// cleared, so a fresh instance keeps its constructor defaults while a reused instance
        /// keeps its earlier values.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.Variables.VariableDisplayProperties coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);


            if (coreModelObject.VariableIdentity != null)
            {
                // A new nested instance is created before converting, so an object previously
                // assigned here, and possibly shared, is not modified.
                VariableIdentity = new VariableIdentity();
                VariableIdentity.ConvertFromCoreModel(coreModelObject.VariableIdentity);
            }

            if (coreModelObject.StringVariableDisplayProperties != null)
            {
                StringVariableDisplayProperties = new StringVariableDisplayProperties();
                StringVariableDisplayProperties.ConvertFromCoreModel(coreModelObject.StringVariableDisplayProperties);
            }
            MinValue = coreModelObject.MinValue;
            MaxValue = coreModelObject.MaxValue;
            MinDate = coreModelObject.MinDate;
            MaxDate = coreModelObject.MaxDate;
            DecimalPrecision = coreModelObject.DecimalPrecision;
            LabelText = coreModelObject.LabelText;
            ShowTime = coreModelObject.ShowTime;
            IsSecure = coreModelObject.IsSecure;
        }

        #endregion
    }

    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "VariableDisplayPropertiesCollection")]
    public class VariableDisplayPropertiesCollection : BaseCollection<VariableDisplayProperties, CoreModel.Variables.VariableDisplayProperties>
    {
        public VariableDisplayPropertiesCollection()
        {

        }
    }

    /// <summary>
    /// Extends VariableIdentity with Version and OwnerId, and inherits Id and Name; its contract
    /// name VariableIdentity2 keeps it distinct from the base contract on the wire.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "VariableIdentity2")]
    public class VariableIdentity2 : VariableIdentity, IExtensibleDataObject, ICoreModelConvertible<CoreModel.Variables.VariableIdentity>
    {
        public VariableIdentity2()
        {
            OwnerId = String.Empty;
        }

        /// <summary>
        /// Copy constructor that does not chain to the parameterless one, so a null argument leaves
        /// OwnerId null rather than empty and Version at 0.
        /// </summary>
        public VariableIdentity2(VariableIdentity2 variableIdentity2)
        {
            if (variableIdentity2 != null)
            {
                OwnerId = variableIdentity2.OwnerId;
                Version = variableIdentity2.Version;
                Id = variableIdentity2.Id;
                Name = variableIdentity2.Name;
            }
        }

        /// <summary>
        /// In data contract inheritance the base type's members are serialized first, so Order 1
        /// and 2 place these after the inherited members.
        /// </summary>
        [DataMember(Name = "Version", Order = 1, IsRequired = false)]
        public double Version { get; set; }

        [DataMember(Name = "OwnerId", Order = 2, IsRequired = false)]
        public string OwnerId { get; set; }

        /// <summary>
        /// Name maps to the core DisplayName, and ConvertFromCoreModel maps it back, so the two
        /// names must stay paired in both methods.
        /// </summary>
        public CoreModel.Variables.VariableIdentity ConvertToCoreModel()
        {
            return new CoreModel.Variables.VariableIdentity { Id = Id, DisplayName = Name, OwnerId = OwnerId, Version = Version };
        }

        public void ConvertFromCoreModel(CoreModel.Variables.VariableIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Id = coreModelObject.Id;
            OwnerId = coreModelObject.OwnerId;
            Name = coreModelObject.DisplayName;
            Version = coreModelObject.Version;
        }
    }
    /// <summary>
    /// Wraps a variable type code in the Value and FormattedAsText members it gets from BaseEnum,
    /// while the constants give callers the raw codes for comparison with a short field.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "VariableType")]
    public class VariableType : BaseEnum, ICoreModelConvertible<CoreModel.Enumerations.VariableType>
    {
        /// <summary>
        /// The short code of a trigger variable, as <see cref="Variable.VariableType"/> carries it.
        /// </summary>
        public const short Trigger = (short)CoreModel.Enumerations.VariableType.Trigger;

        /// <summary>
        /// The short code of a trigger response variable, as <see cref="Variable.VariableType"/> carries it.
        /// </summary>
        public const short TriggerResponse = (short)CoreModel.Enumerations.VariableType.TriggerResponse;

        /// <summary>
        /// The short codes of the document, folder and data object variable types.
        /// </summary>
        public const short Document = (short)CoreModel.Enumerations.VariableType.Document;

        public const short Folder = (short)CoreModel.Enumerations.VariableType.Folder;

        public const short DataObject = (short)CoreModel.Enumerations.VariableType.DataObject;

        /// <summary>
        /// The short code of a data object entity variable type.
        /// </summary>
        public const short DataObjectEntity = (short)CoreModel.Enumerations.VariableType.DataObjectEntity;

        public VariableType()
        {
        }

        /// <summary>
        ///     Gets or sets the extension data object. 
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<CoreModel.Enumerations.VariableType> Members

        /// <summary>
        /// Casts the stored short straight to the enumeration with no range check, so an unknown
        /// code yields an unnamed enumeration value.
        /// </summary>
        public CoreModel.Enumerations.VariableType ConvertToCoreModel()
        {
            return (CoreModel.Enumerations.VariableType)Value;
        }

        /// <summary>
        /// Sets the code and its display text together from the same enumeration value, so
        /// FormattedAsText always matches Value after this call; EnumDescriptor supplies the text.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.Enumerations.VariableType coreModelObject)
        {
            Value = (short)coreModelObject;
            FormattedAsText = CoreModel.EnumDescriptor.GetDescription(coreModelObject);
        }

        #endregion
    }
}
