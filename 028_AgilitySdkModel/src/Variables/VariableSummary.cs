/*
 * Full SDK description of a variable: its identity, type codes, value, grouping, category, owning
 * entity and flags, with conversion to and from the core VariableSummary. Id and DisplayName are
 * unserialized shortcuts into Identity. Type codes travel as shorts. On the way out only
 * VariableType is checked against the core enumeration, and it also decides which value wrapper
 * gets converted. On the way in, the value's runtime type decides which SDK wrapper is built, and
 * the nested category, grouping and entity are converted in place, created first when missing.
 */
namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Entities;
    using Agility.Sdk.Model.Groupings;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    
	/// <summary>
	/// Value is typed as object, so each concrete type it may hold is registered here for both the
	/// data contract serializer and XmlSerializer; those serializers reject a runtime type in Value
	/// that is not known to them.
	/// </summary>
	[XmlInclude(typeof(ComplexVariable))]
	[KnownType(typeof(ComplexVariable))]
	[XmlInclude(typeof(ComplexVariableRow))]
	[KnownType(typeof(ComplexVariableRow))]
	[XmlInclude(typeof(ComplexVariableCell))]
	[KnownType(typeof(ComplexVariableCell))]
	[XmlInclude(typeof(ComplexVariableRowCollection))]
	[KnownType(typeof(ComplexVariableRowCollection))]
	[XmlInclude(typeof(ComplexVariableCellCollection))]
	[KnownType(typeof(ComplexVariableCellCollection))]
	[XmlInclude(typeof(ComplexVariableValue))]
	[KnownType(typeof(ComplexVariableValue))]
    [XmlInclude(typeof(SimpleVariable))]
    [KnownType(typeof(SimpleVariable))]
    [XmlInclude(typeof(XmlVariable))]
    [KnownType(typeof(XmlVariable))]
    [XmlInclude(typeof(XmlExpressionVariable))]
    [KnownType(typeof(XmlExpressionVariable))]
    [XmlInclude(typeof(object[][]))]
    [KnownType(typeof(object[][]))]
    [XmlInclude(typeof(JsonExpressionVariable))]
    [KnownType(typeof(JsonExpressionVariable))]
    [XmlInclude(typeof(JsonExpressionVariableValue))]
    [KnownType(typeof(JsonExpressionVariableValue))]
    
	[DataContract(Name = "VariableSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableSummary : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Variables.VariableSummary>
    {
        private VariableIdentity2 identity;
        private CategoryIdentity categoryIdentity;
        private bool isSecure;
        private object variableValue;
        private short variableType;
        
        /// <summary>
        /// Only Identity is created. Category, Grouping, Entity and Value start null, and the
        /// conversion code checks them before use.
        /// </summary>
        public VariableSummary()
        {
            Identity = new VariableIdentity2();
        }

        public VariableSummary(VariableSummary varSummary)
            : this()
        {
            if (varSummary != null)
            {
                this.Category = new CategoryIdentity(varSummary.Category);
                // Id and DisplayName are read only when the source has an identity, because both
                // getters dereference Identity.
                if(varSummary.Identity != null) this.DisplayName = varSummary.DisplayName;
                this.Dynamic = varSummary.Dynamic;
                this.Entity = new EntityIdentity(varSummary.Entity);
                this.Grouping = varSummary.Grouping;
                if(varSummary.Identity != null) this.Id = varSummary.Id;
                this.Identity = new VariableIdentity2(varSummary.Identity);
                this.TypeOfValue = varSummary.TypeOfValue;
                // Value is assigned by reference, so the copy shares the same value object with
                // the source; Category, Entity and Identity are given new instances built from the
                // source's.
                this.Value = varSummary.Value;
                this.VariableBaseType = varSummary.VariableBaseType;
                this.VariableType = varSummary.VariableType;
                this.ValueChanged = varSummary.ValueChanged;
                this.IsSecure = varSummary.IsSecure;
                this.ErrorCodeMappingType = varSummary.ErrorCodeMappingType;
            }
        }

        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public VariableIdentity2 Identity
        {
            get { return this.identity; }
            set { this.identity = value; OnPropertyChanged("Identity");}
         }
	    
        /// <summary>
        /// Not serialized. Reads and writes go through Identity, so either one throws a
        /// NullReferenceException while Identity is null.
        /// </summary>
        public string Id
        {
            get { return Identity.Id; }
            set { Identity.Id = value; }
        }
        
        public string DisplayName
        {
            get { return Identity.Name; }
            set { Identity.Name = value; }
        }

        [DataMember(Name = "VariableType", Order = 1, IsRequired = false)]
        public short VariableType
        {
            get { return this.variableType; }
            set { this.variableType = value; OnPropertyChanged("VariableType");}
        }
	    
        /// <summary>
        /// Serialized under the name SimpleVariableType, the name the core model uses, while the
        /// SDK property is called TypeOfValue.
        /// </summary>
        [DataMember(Name = "SimpleVariableType", Order = 2, IsRequired = false)]
        public short TypeOfValue { get; set; }
        
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public object Value
        {
            get { return this.variableValue; }
            set { this.variableValue = value; OnPropertyChanged("Value"); }
        }
	    
        [DataMember(Name = "Dynamic", Order = 4, IsRequired = false)]
        public bool Dynamic { get; set; }
        
        [DataMember(Name = "Grouping", Order = 5, IsRequired = false)]
        public Grouping Grouping  { get; set; }
        
        [DataMember(Name = "Category", Order = 6, IsRequired = false)]
        public CategoryIdentity Category  
        {
              get { return this.categoryIdentity; }
              set { this.categoryIdentity = value; OnPropertyChanged("Category");}
         }
            
        [DataMember(Name = "VariableBaseType", Order = 7, IsRequired = false)]
        public short VariableBaseType { get; set; }
        
        [DataMember(Name = "Entity", Order = 8, IsRequired = false)]
        public EntityIdentity Entity { get; set; }
        
		[SuppressMessage("Microsoft.Maintainability", "CA1500", Justification="Value member is required")]
        [DataMember(Name = "IsSecure", Order = 9, IsRequired = false)]
        public bool IsSecure
        {
            get { return this.isSecure; }
            set { this.isSecure = value; OnPropertyChanged("IsSecure");}
        }
	    
        [DataMember(Name = "ValueChanged", Order = 10, IsRequired = false)]
        public bool ValueChanged { get; set; }
        
        [DataMember(Name = "ErrorCodeMappingType", Order = 11, IsRequired = false)]
        public short ErrorCodeMappingType { get; set; }
        
        /// <summary>
        /// Holds members unknown to this contract, so a read-modify-write round trip keeps them.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        // Place holder for future properties
        
        public DalsaTix.Core.Model.Variables.VariableSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Variables.VariableSummary cm = new DalsaTix.Core.Model.Variables.VariableSummary();
            // Identity is converted first. Id and DisplayName are then set again from the SDK
            // identity's Id and Name, so the core identity carries those two values whatever the
            // identity's own conversion wrote.
            if (this.Identity != null)
            {
                cm.Identity = this.Identity.ConvertToCoreModel();
                cm.Identity.Id = this.identity.Id;
                cm.Identity.DisplayName = this.identity.Name;
            }
            // Only VariableType is validated: a short with no member in the core enumeration stops
            // the conversion with a ValueOutOfRange user error. VariableBaseType, TypeOfValue and
            // ErrorCodeMappingType are cast unchecked.
            int variableTypeInt = (int) this.VariableType;
            if (!Enum.IsDefined(typeof(DalsaTix.Core.Model.Enumerations.VariableType), variableTypeInt))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ValueOutOfRange, null);
            }
            cm.VariableType = (DalsaTix.Core.Model.Enumerations.VariableType) variableTypeInt;
            cm.VariableBaseType = (DalsaTix.Core.Model.Enumerations.VariableBaseType) this.VariableBaseType;
            cm.SimpleVariableType = (DalsaTix.Core.Model.Enumerations.SimpleVariableType) this.TypeOfValue;
            cm.IsSecure = this.IsSecure;
            // The raw value is copied first, so any variable type without a wrapper, and any
            // wrapper type whose value is not the matching SDK class, keeps its value as is.
            cm.Value = this.Value; 
            cm.ValueChanged = this.ValueChanged;

            // Each of the three checks replaces the raw value only when VariableType names that
            // kind and Value holds the matching SDK wrapper. For example, an ExpressionValue
            // variable whose Value is a plain string is sent as that string.
            if (cm.VariableType == DalsaTix.Core.Model.Enumerations.VariableType.ExpressionValue)
            {
                XmlExpressionVariable xev = this.Value as XmlExpressionVariable;
                if(xev != null)
                {
                    var cmVariable = xev.ConvertToCoreModel();
                    cm.Value = cmVariable;
                }
            }

            if(cm.VariableType == DalsaTix.Core.Model.Enumerations.VariableType.JsonExpression)
            {
                JsonExpressionVariableValue jsonExpressionVariable = this.Value as JsonExpressionVariableValue;
                if(jsonExpressionVariable != null)
                {
                    var cmVariable = jsonExpressionVariable.ConvertToCoreModel();
                    cm.Value = cmVariable;
                }
            }

            if (cm.VariableType == DalsaTix.Core.Model.Enumerations.VariableType.ComplexData)
            {
                ComplexVariableValue cv = this.Value as ComplexVariableValue;
                if(cv != null)
                {
                    DalsaTix.Core.Model.Variables.ComplexVariableValue complexVariable = cv.ConvertToCoreModel();
                    cm.Value = complexVariable;
                }
            }            
            
            cm.Dynamic = this.Dynamic;
            // Each nested object is converted only when set; a null one leaves the core member as
            // the core constructor left it.
            if (this.Grouping != null)
            {
                cm.Grouping = this.Grouping.ConvertToCoreModel();
            }
            if(this.Category != null)
            {
                cm.Category = this.Category.ConvertToCoreModel();              
            }
            if (this.Entity != null)
            {
                cm.Entity = this.Entity.ConvertToCoreModel();                
            }
            cm.ErrorCodeMappingType = (DalsaTix.Core.Model.Enumerations.ErrorCodeMappingType) this.ErrorCodeMappingType;
            return cm;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.VariableSummary coreModelObject)
        {
            // Unlike the outgoing path, this direction does not validate VariableType; the type
            // codes are cast to short as they come.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.Identity != null)
            {
                // An identity set to null by a caller is recreated, so the in-place conversion
                // below has a target.
                if (this.Identity == null)
                {
                   this.Identity = new VariableIdentity2();
                }
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
                this.Id = coreModelObject.Identity.Id;
                this.DisplayName = coreModelObject.Identity.DisplayName;
            }
            this.VariableType = (short) coreModelObject.VariableType;
            this.VariableBaseType = (short) coreModelObject.VariableBaseType;
            this.TypeOfValue = (short) coreModelObject.SimpleVariableType;
            this.IsSecure = coreModelObject.IsSecure;
            this.ValueChanged = coreModelObject.ValueChanged;
            this.ErrorCodeMappingType = (short) coreModelObject.ErrorCodeMappingType;
            // The wrapper is chosen by the runtime type of the core value, not by VariableType.
            // Assigning the empty wrapper to Value raises PropertyChanged before the wrapper is
            // filled, so a listener that reads Value at that moment sees it unpopulated.
            if (coreModelObject.Value is DalsaTix.Core.Model.Variables.XmlExpressionVariable)
            {
                Value = new XmlExpressionVariable();
                ((XmlExpressionVariable)Value).ConvertFromCoreModel((DalsaTix.Core.Model.Variables.XmlExpressionVariable)coreModelObject.Value);
            } 
            else if (coreModelObject.Value is DalsaTix.Core.Model.Variables.ComplexVariableValue)
            {
                Value = new ComplexVariableValue();
                ((ComplexVariableValue)Value).ConvertFromCoreModel((DalsaTix.Core.Model.Variables.ComplexVariableValue)coreModelObject.Value);
            } 
            else if (coreModelObject.Value is DalsaTix.Core.Model.Variables.JsonExpressionVariableValue)
            {
                Value = new JsonExpressionVariableValue();
                ((JsonExpressionVariableValue)Value).ConvertFromCoreModel((DalsaTix.Core.Model.Variables.JsonExpressionVariableValue)coreModelObject.Value);
            }
            else
            {
                // Any other value, including null and plain scalars, is shared with the core
                // object as is.
                this.Value = coreModelObject.Value;
            }     

            this.Dynamic = coreModelObject.Dynamic;
            // When a nested core object is null, the SDK object this instance already holds is
            // kept rather than cleared, so its earlier category, grouping or entity data remains.
            if (coreModelObject.Category != null)
            {
                if (this.Category == null)
                {
                    Category = new CategoryIdentity();
                }
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.Grouping != null)
            {
                if (this.Grouping == null)
                {
                    Grouping = new Grouping();
                }
                Grouping.ConvertFromCoreModel(coreModelObject.Grouping);
            }

            if (coreModelObject.Entity != null)
            {
                if (this.Entity == null)
                {
                    Entity = new EntityIdentity();
                }
                Entity.ConvertFromCoreModel(coreModelObject.Entity);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        private void OnPropertyChanged(string propertyName)
        {
            // Taking a local copy of the event means a handler detached concurrently cannot null
            // it between the check and the invocation.
            var handler = this.PropertyChanged;
            
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
