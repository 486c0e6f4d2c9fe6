/*
 * Defines the SDK variable contract, which raises change notifications for some of its properties,
 * and converts it to and from the core-model variable. There are two outbound conversions: one
 * builds a new core object and one fills an object the caller passes in, and they differ in small
 * guards. The inbound conversion fills the nested identity, entity, process summary and display
 * properties in place on instances the constructor created. It also reshapes date, complex and
 * JSON expression values, turns the XML-serialized derived expression rule into a JSON string, and
 * flags resource expressions found in string values.
 */
namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using DalsaTix.Common.Xml;

    using Interface = Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model;
    using Entities = Agility.Sdk.Model.Entities;
    using Agility.Sdk.Model.Groupings;
    using Processes = Agility.Sdk.Model.Processes;
    using Rule = Agility.Sdk.Model.Rules.Rule;

    using Agility.Sdk.Model.Server;
    using DalsaTix.Core.Model.Enumerations;

    using System.Xml.Serialization;
    using System.Web;
    using System.Xml;
    using System.Xml.XPath;
    using System.Data;

    using Newtonsoft.Json;
    using System.IO;

    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Value is typed as object, so every runtime type it may carry is registered for both
    /// DataContractSerializer and XmlSerializer. Unlike JobVariable's list, this one adds
    /// CCMDataBackboneVariable and the two JSON expression types and has no object[][] entry.
    /// </summary>
    [DataContractAttribute(Name = "Variable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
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
    [KnownType(typeof(CCMDataBackboneVariable))]
    [XmlInclude(typeof(CCMDataBackboneVariable))]
    [KnownType(typeof(object[]))]
    [XmlInclude(typeof(object[]))]
    [KnownType(typeof(JsonExpressionVariable))]
    [XmlInclude(typeof(JsonExpressionVariable))]
    [KnownType(typeof(JsonExpressionVariableValue))]
    [XmlInclude(typeof(JsonExpressionVariableValue))]
    public class Variable : IExtensibleDataObject, INotifyPropertyChanged, Interface.ICoreModelConvertible<CoreModel.Variables.Variable>
    {
        #region Private Data Members

        // Backing fields for the four properties that raise PropertyChanged; the remaining
        // properties are auto-properties and change without notification.
        private short variableType;
        private object variableValue;
        private VariableIdentity2 identity;
        private Entities.EntityIdentity entity;

        #endregion

        #region Constructors

        // ConvertFromCoreModel fills Identity, Entity, ProcessSummary and
        // VariableDisplayProperties in place rather than replacing them, and both outbound
        // conversions call Identity.ConvertToCoreModel without a null check, so these four are
        // created here. Category and Grouping start null.
        public Variable()
        {
            this.Identity = new VariableIdentity2();
            this.Entity = new Entities.EntityIdentity();
            this.ProcessSummary = new Processes.ProcessSummary();
            this.VariableDisplayProperties = new VariableDisplayProperties();
        }


        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region SDK Model Properties        

        // Stored as a short and cast to and from the core VariableType enum during conversion, so
        // its numbers follow that enum's values.
        [DataMemberAttribute(Name = "VariableType", Order = 0, IsRequired = false)]
        public short VariableType
        {
            get
            {
                return this.variableType;
            }
            set
            {
                this.variableType = value;
                OnPropertyChanged("VariableType");
            }
        }

        [DataMemberAttribute(Name = "Value", Order = 1, IsRequired = false)]
        public object Value
        {
            get
            {
                return this.variableValue;
            }
            set
            {
                this.variableValue = value;
                OnPropertyChanged("Value");
            }
        }

        [DataMemberAttribute(Name = "Identity", Order = 2, IsRequired = false)]
        public VariableIdentity2 Identity
        {
            get
            {
                return this.identity;
            }
            set
            {
                this.identity = value;
                OnPropertyChanged("Identity");
            }
        }

        [DataMemberAttribute(Name = "Dynamic", Order = 4, IsRequired = false)]
        public bool Dynamic { get; set; }

        [DataMemberAttribute(Name = "Entity", Order = 5, IsRequired = false)]
        public Entities.EntityIdentity Entity
        {
            get
            {
                return this.entity;
            }
            set
            {
                this.entity = value;
                OnPropertyChanged("Entity");
            }
        }
        [DataMemberAttribute(Name = "Category", Order = 6, IsRequired = false)]
        public CategoryIdentity Category
        {
            get;
            set;
        }

        [DataMemberAttribute(Name = "Grouping", Order = 7, IsRequired = false)]
        public Grouping Grouping { get; set; }

        [DataMemberAttribute(Name = "ProcessSummary", Order = 8, IsRequired = false)]
        public Processes.ProcessSummary ProcessSummary { get; set; }

        // ConvertFromCoreModel copies this from the core object and then forces it to true when a
        // date value contains @Today.
        [DataMemberAttribute(Name = "IsDateExpression", Order = 9, IsRequired = false)]
        public bool IsDateExpression { get; set; }

        // After ConvertFromCoreModel this holds the rule serialized as JSON. The outbound
        // conversions pass it to Rule.TryParseRuleText before storing the rule script on the core
        // object.
        [DataMemberAttribute(Name = "DerivedExpression", Order = 10, IsRequired = false)]
        public string DerivedExpression { get; set; }


        [DataMemberAttribute(Name = "VariableDisplayProperties", Order = 11, IsRequired = false)]
        public VariableDisplayProperties VariableDisplayProperties { get; set; }

        [DataMemberAttribute(Name = "ErrorCodeMappingType", Order = 12, IsRequired = false)]
        public short ErrorCodeMappingType
        {
            get;
            set;
        }

        [DataMemberAttribute(Name = "VariableAccessScope", Order = 13, IsRequired = false)]
        public short VariableAccessScope
        {
            get;
            set;
        }
        // Set to true by ConvertFromCoreModel for string values that hold resource expression XML;
        // that method never sets it back to false.
        [DataMemberAttribute(Name = "IsResourceExpression", Order = 14, IsRequired = false)]
        public bool IsResourceExpression
        {
            get;
            set;
        }
        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<CoreModel.Variables.Variable> Members

        /// <summary>
        /// Converts a sdk variable object to a core model variable object
        /// </summary>
        public virtual CoreModel.Variables.Variable ConvertToCoreModel()
        {
            // Identity must be non-null. Grouping and ProcessSummary are copied only when their
            // Identity is set, which the overload taking a target object checks only for ProcessSummary.
            CoreModel.Variables.Variable coreModelVariable = new CoreModel.Variables.Variable();

            // The short is cast straight to the enum, so an undefined number is carried through
            // rather than rejected.
            coreModelVariable.VariableType = (CoreModel.Enumerations.VariableType)this.VariableType;
            // A non-null JsonExpression value must be an SDK JsonExpressionVariableValue to be
            // converted to its core form here. Any other value, including null, is copied by
            // reference.
            if (this.VariableType == (short)CoreModel.Enumerations.VariableType.JsonExpression && this.Value != null)
            {
                coreModelVariable.Value = (this.Value as JsonExpressionVariableValue).ConvertToCoreModel();
            }
            else
            {
                coreModelVariable.Value = this.Value;
            }
            // There is no null guard here, so this conversion requires Identity to be set; the
            // constructor creates one.
            coreModelVariable.Identity = this.Identity.ConvertToCoreModel();
            coreModelVariable.Dynamic = this.Dynamic;

            if (this.Entity != null)
            {
                coreModelVariable.Entity = this.Entity.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelVariable.Category = this.Category.ConvertToCoreModel();
            }
            if (this.Grouping != null && Grouping.Identity != null)
            {
                coreModelVariable.Grouping = this.Grouping.ConvertToCoreModel();
            }            
            if (this.ProcessSummary != null && ProcessSummary.Identity != null)
            {
                coreModelVariable.ProcessSummary = this.ProcessSummary.ConvertToCoreModel();
            }
            coreModelVariable.IsDateExpression = IsDateExpression;

            // A null or empty DerivedExpression leaves the core DerivedExpression untouched.
            // Otherwise the text is parsed into a Rule. If parsing succeeds, its Script is
            // regenerated in the new format; if it fails, the Script of the freshly constructed
            // Rule is what gets stored.
            if (!string.IsNullOrEmpty(this.DerivedExpression))
            {
                Rule derivedExpression = new Rule();
                if (Rule.TryParseRuleText(this.DerivedExpression, ref derivedExpression))
                {
                    derivedExpression.Script = derivedExpression.SerializeRuleToNewFormat(derivedExpression);
                }
                coreModelVariable.DerivedExpression = derivedExpression.Script;
            }

            if (this.VariableDisplayProperties != null)
            {
                coreModelVariable.VariableDisplayProperties = this.VariableDisplayProperties.ConvertToCoreModel();
            }

            // Both shorts are cast straight into their core enums with no range check.
            coreModelVariable.ErrorCodeMappingType = (CoreModel.Enumerations.ErrorCodeMappingType)this.ErrorCodeMappingType;
            coreModelVariable.VariableAccessScope = (CoreModel.Enumerations.VariableAccessScope)this.VariableAccessScope;

            return coreModelVariable;
        }

        /// <summary>
        /// Converts a sdk variable object to a core model variable object
        /// using the passed in object
        /// </summary>
        public CoreModel.Variables.Variable ConvertToCoreModel(CoreModel.Variables.Variable coreModelObject)
        {
            // Fills and returns the caller's object, so members skipped here keep whatever the
            // caller had set. Unlike the parameterless overload, a JsonExpression Value that is
            // not an SDK JsonExpressionVariableValue leaves the core Value unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            coreModelObject.VariableType = (CoreModel.Enumerations.VariableType)this.VariableType;
            if (this.VariableType == (short)CoreModel.Enumerations.VariableType.JsonExpression && this.Value != null)
            {
                JsonExpressionVariableValue jsonExpressionVariableValue = this.Value as JsonExpressionVariableValue;
                if (jsonExpressionVariableValue != null)
                {
                    CoreModel.Variables.JsonExpressionVariableValue jsonExpressionVariableValue_as_CoreModel = jsonExpressionVariableValue.ConvertToCoreModel();
                    coreModelObject.Value = jsonExpressionVariableValue_as_CoreModel;
                }
            }
            else
            {
                coreModelObject.Value = this.Value;
            }
            coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            coreModelObject.Dynamic = this.Dynamic;

            if (this.Entity != null)
            {
                coreModelObject.Entity = this.Entity.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.Grouping != null)
            {
                coreModelObject.Grouping = this.Grouping.ConvertToCoreModel();
            }
            if (this.ProcessSummary != null && ProcessSummary.Identity != null)
            {
                coreModelObject.ProcessSummary = this.ProcessSummary.ConvertToCoreModel();
            }
            coreModelObject.IsDateExpression = IsDateExpression;

            if (!string.IsNullOrEmpty(this.DerivedExpression))
            {
                Rule derivedExpression = new Rule();
                if (Rule.TryParseRuleText(this.DerivedExpression, ref derivedExpression))
                {
                    derivedExpression.Script = derivedExpression.SerializeRuleToNewFormat(derivedExpression);
                }
                coreModelObject.DerivedExpression = derivedExpression.Script;
            }

            if (this.VariableDisplayProperties != null)
            {
                coreModelObject.VariableDisplayProperties = this.VariableDisplayProperties.ConvertToCoreModel();
            }

            coreModelObject.ErrorCodeMappingType = (CoreModel.Enumerations.ErrorCodeMappingType)this.ErrorCodeMappingType;
            coreModelObject.VariableAccessScope = (CoreModel.Enumerations.VariableAccessScope)this.VariableAccessScope;

            return coreModelObject;
        }
        /// <summary>
        /// Converts a core model variable object to a sdk variable object
        /// </summary>
        public virtual void ConvertFromCoreModel(CoreModel.Variables.Variable coreModelObject)
        {
            // The scalar members are copied first so the date branch below can override
            // IsDateExpression after it has been taken from the core object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.VariableType = (short)coreModelObject.VariableType;
            ErrorCodeMappingType = (short)coreModelObject.ErrorCodeMappingType;
            VariableAccessScope = (short)coreModelObject.VariableAccessScope;
            IsDateExpression = coreModelObject.IsDateExpression;
            // Date and entity date values are handled before the complex and JSON checks. Example:
            // a DateTime value whose text contains @Today is kept as that text with
            // IsDateExpression true. Any other non-empty date value is run through the converter
            // as DateTime, with the fifth and ninth flags true. A value whose ToString is empty
            // skips this branch and is copied as it is at the end.
            if (coreModelObject.Value != null && !string.IsNullOrEmpty(coreModelObject.Value.ToString())
                && (coreModelObject.VariableType == CoreModel.Enumerations.VariableType.DateTime || (int)coreModelObject.VariableType == (int)DalsaTix.Core.Model.Enumerations.VariableType.EntityDateTime))
            {
                // This is a plain case-sensitive substring match, so text such as @Today+1 also
                // qualifies.
                if (coreModelObject.Value.ToString().Contains("@Today"))
                {
                    this.Value = coreModelObject.Value.ToString();
                    this.IsDateExpression = true;
                }
                else
                {
                    // Execute conversion
                    this.Value = CoreModel.Variables.VariableConverter.ConvertVariableValue(coreModelObject.Value,CoreModel.Enumerations.VariableType.DateTime, string.Empty, string.Empty, true, false, false, false, true,false,false);
                }
            }
            else if (coreModelObject.Value != null && (int)coreModelObject.VariableType == (int)DalsaTix.Core.Model.Enumerations.VariableType.Complex && coreModelObject.Value is CoreModel.Variables.ComplexVariableValue)
            {
                // Complex values that are not a core ComplexVariableValue fall through to the
                // plain copy at the end.
                ComplexVariableValue sdkObj = new ComplexVariableValue();
                sdkObj.ConvertFromCoreModel(coreModelObject.Value as CoreModel.Variables.ComplexVariableValue);
                Value = sdkObj;
            }
            else if (coreModelObject.Value != null && (int)coreModelObject.VariableType == (int)DalsaTix.Core.Model.Enumerations.VariableType.JsonExpression)
            {
                // Any non-null value of a JsonExpression variable takes this branch; a value of
                // another type reaches the SDK wrapper as null through the as-cast.
                JsonExpressionVariableValue sdkObj = new JsonExpressionVariableValue();
                sdkObj.ConvertFromCoreModel(coreModelObject.Value as CoreModel.Variables.JsonExpressionVariableValue);
                Value = sdkObj;
            }
            else
            {
                this.Value = coreModelObject.Value;
            }
            
            // Identity, Entity, ProcessSummary and VariableDisplayProperties are updated in place
            // on the existing instances, so none of them may have been set to null. Category and
            // Grouping get fresh objects. A nested member that is null on the core side leaves the
            // current SDK value as it was.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Dynamic = coreModelObject.Dynamic;

            if (coreModelObject.Entity != null)
            {
                this.Entity.ConvertFromCoreModel(coreModelObject.Entity);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.Grouping != null)
            {
                this.Grouping = new Grouping();
                this.Grouping.ConvertFromCoreModel(coreModelObject.Grouping);
            }
            if (coreModelObject.ProcessSummary != null)
            {
                this.ProcessSummary.ConvertFromCoreModel(coreModelObject.ProcessSummary);
            }

            if (coreModelObject.VariableDisplayProperties != null)
            {
                this.VariableDisplayProperties.ConvertFromCoreModel(coreModelObject.VariableDisplayProperties);
            }

            // On the core side DerivedExpression is XML for a core Rule. It is deserialized,
            // converted to the SDK Rule and stored as JSON, so the SDK property uses a different
            // text format from the core one. If the XML is malformed, XmlSerializer.Deserialize
            // throws InvalidOperationException, by which point all other members have already been
            // updated.
            Agility.Sdk.Model.Rules.Rule dyanmicVariableRule = new Agility.Sdk.Model.Rules.Rule();
            DalsaTix.Core.Model.Rules.Rule xmlDynamicVariableRuleFromDb = new DalsaTix.Core.Model.Rules.Rule();
            if (!string.IsNullOrEmpty(coreModelObject.DerivedExpression))
            {
                using (TextReader variableReader = new StringReader(coreModelObject.DerivedExpression))
                {
                    XmlSerializer serializer = new XmlSerializer(xmlDynamicVariableRuleFromDb.GetType());
                    xmlDynamicVariableRuleFromDb = (DalsaTix.Core.Model.Rules.Rule)serializer.Deserialize(variableReader);
                }
                dyanmicVariableRule.ConvertFromCoreModel(xmlDynamicVariableRuleFromDb);

                DerivedExpression = JsonConvert.SerializeObject(dyanmicVariableRule);
            }
            // Only String variables are checked. The value must pass the XML validity check and
            // contain the literal opening tag shown, so the same element written with different
            // spacing, quoting or attribute order is not detected.
            if (coreModelObject.Value != null)
            {
                if (coreModelObject.VariableType == CoreModel.Enumerations.VariableType.String)
                {
                    bool isValidXml = DalsaTix.Common.Xml.XmlValidation.IsValidXml(coreModelObject.Value.ToString());

                    if (isValidXml && coreModelObject.Value.ToString().Contains(@"<resources isresourceexpression=""true"">"))
                    {
                        this.IsResourceExpression = true;
                    }
                }
            }

        }

        #endregion
        // The handler is copied to a local first so that a subscriber removed between the null
        // check and the call cannot lead to a null invocation.
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
