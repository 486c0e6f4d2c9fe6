namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.XmlVariable"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "XmlVariable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class XmlVariable : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.XmlVariable>
    {
        /// <summary>
        /// Gets or sets the variable type.
        /// </summary>
        [DataMember(Name = "VariableType", Order = 1, IsRequired = false)]
        public int VariableType { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 2, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the dynamic.
        /// </summary>
        [DataMember(Name = "Dynamic", Order = 4, IsRequired = false)]
        public bool Dynamic { get; set; }

        /// <summary>
        /// Gets or sets the entity.
        /// </summary>
        [DataMember(Name = "Entity", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Entities.EntityIdentity Entity { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the grouping.
        /// </summary>
        [DataMember(Name = "Grouping", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Groupings.Grouping Grouping { get; set; }

        /// <summary>
        /// Gets or sets the variable to use.
        /// </summary>
        [DataMember(Name = "VariableToUse", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity VariableToUse { get; set; }

        /// <summary>
        /// Gets or sets the process summary.
        /// </summary>
        [DataMember(Name = "ProcessSummary", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessSummary ProcessSummary { get; set; }

        /// <summary>
        /// Gets or sets the use in skin.
        /// </summary>
        [DataMember(Name = "UseInSkin", Order = 10, IsRequired = false)]
        public bool UseInSkin { get; set; }

        /// <summary>
        /// Gets or sets the found.
        /// </summary>
        [DataMember(Name = "Found", Order = 11, IsRequired = false)]
        public bool Found { get; set; }

        /// <summary>
        /// Gets or sets the is secure.
        /// </summary>
        [DataMember(Name = "IsSecure", Order = 12, IsRequired = false)]
        public bool IsSecure { get; set; }

        /// <summary>
        /// Gets or sets the variable scope.
        /// </summary>
        [DataMember(Name = "VariableScope", Order = 13, IsRequired = false)]
        public Int16 VariableScope { get; set; }

        /// <summary>
        /// Gets or sets the is date expression.
        /// </summary>
        [DataMember(Name = "IsDateExpression", Order = 14, IsRequired = false)]
        public bool IsDateExpression { get; set; }

        /// <summary>
        /// Gets or sets the derived expression.
        /// </summary>
        [DataMember(Name = "DerivedExpression", Order = 15, IsRequired = false)]
        public string DerivedExpression { get; set; }

        /// <summary>
        /// Gets or sets the error code mapping type.
        /// </summary>
        [DataMember(Name = "ErrorCodeMappingType", Order = 16, IsRequired = false)]
        public Int16 ErrorCodeMappingType { get; set; }

        /// <summary>
        /// Gets or sets the variable display properties.
        /// </summary>
        [DataMember(Name = "VariableDisplayProperties", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableDisplayProperties VariableDisplayProperties { get; set; }

        /// <summary>
        /// Gets or sets the variable access scope.
        /// </summary>
        [DataMember(Name = "VariableAccessScope", Order = 18, IsRequired = false)]
        public Int16 VariableAccessScope { get; set; }

        /// <summary>
        /// Gets or sets the is resource expression.
        /// </summary>
        [DataMember(Name = "IsResourceExpression", Order = 19, IsRequired = false)]
        public bool IsResourceExpression { get; set; }

        /// <summary>
        /// Gets or sets the data model identity.
        /// </summary>
        [DataMember(Name = "DataModelIdentity", Order = 20, IsRequired = false)]
        public Agility.Sdk.Model.Server.DataModelIdentity DataModelIdentity { get; set; }

        /// <summary>
        /// Gets or sets the is data object field.
        /// </summary>
        [DataMember(Name = "IsDataObjectField", Order = 21, IsRequired = false)]
        public bool IsDataObjectField { get; set; }

        /// <summary>
        /// Gets or sets the is data object field of type object.
        /// </summary>
        [DataMember(Name = "IsDataObjectFieldOfTypeObject", Order = 22, IsRequired = false)]
        public bool IsDataObjectFieldOfTypeObject { get; set; }

        /// <summary>
        /// Gets or sets the base variable type.
        /// </summary>
        [DataMember(Name = "BaseVariableType", Order = 23, IsRequired = false)]
        public int BaseVariableType { get; set; }

        /// <summary>
        /// Gets or sets the base variable id.
        /// </summary>
        [DataMember(Name = "BaseVariableId", Order = 24, IsRequired = false)]
        public string BaseVariableId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Variables.XmlVariable ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Variables.XmlVariable();
            coreModelObject.VariableType = (DalsaTix.Core.Model.Enumerations.VariableType)this.VariableType;
            coreModelObject.Value = this.Value;
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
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
            if (this.VariableToUse != null)
            {
                coreModelObject.VariableToUse = this.VariableToUse.ConvertToCoreModel();
            }
            if (this.ProcessSummary != null)
            {
                coreModelObject.ProcessSummary = this.ProcessSummary.ConvertToCoreModel();
            }
            coreModelObject.UseInSkin = this.UseInSkin;
            coreModelObject.Found = this.Found;
            coreModelObject.IsSecure = this.IsSecure;
            coreModelObject.VariableScope = (DalsaTix.Core.Model.Enumerations.VariableScope)this.VariableScope;
            coreModelObject.IsDateExpression = this.IsDateExpression;
            coreModelObject.DerivedExpression = this.DerivedExpression;
            coreModelObject.ErrorCodeMappingType = (DalsaTix.Core.Model.Enumerations.ErrorCodeMappingType)this.ErrorCodeMappingType;
            if (this.VariableDisplayProperties != null)
            {
                coreModelObject.VariableDisplayProperties = this.VariableDisplayProperties.ConvertToCoreModel();
            }
            coreModelObject.VariableAccessScope = (DalsaTix.Core.Model.Enumerations.VariableAccessScope)this.VariableAccessScope;
            coreModelObject.IsResourceExpression = this.IsResourceExpression;
            if (this.DataModelIdentity != null)
            {
                coreModelObject.DataModelIdentity = this.DataModelIdentity.ConvertToCoreModel();
            }
            coreModelObject.IsDataObjectField = this.IsDataObjectField;
            coreModelObject.IsDataObjectFieldOfTypeObject = this.IsDataObjectFieldOfTypeObject;
            coreModelObject.BaseVariableType = (DalsaTix.Core.Model.Enumerations.VariableType)this.BaseVariableType;
            coreModelObject.BaseVariableId = this.BaseVariableId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.XmlVariable coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.VariableType = (int)coreModelObject.VariableType;
            this.Value = coreModelObject.Value;
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Dynamic = coreModelObject.Dynamic;
            if (coreModelObject.Entity != null)
            {
                this.Entity = new Agility.Sdk.Model.Entities.EntityIdentity();
                this.Entity.ConvertFromCoreModel(coreModelObject.Entity);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.Grouping != null)
            {
                this.Grouping = new Agility.Sdk.Model.Groupings.Grouping();
                this.Grouping.ConvertFromCoreModel(coreModelObject.Grouping);
            }
            if (coreModelObject.VariableToUse != null)
            {
                this.VariableToUse = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.VariableToUse.ConvertFromCoreModel(coreModelObject.VariableToUse);
            }
            if (coreModelObject.ProcessSummary != null)
            {
                this.ProcessSummary = new Agility.Sdk.Model.Processes.ProcessSummary();
                this.ProcessSummary.ConvertFromCoreModel(coreModelObject.ProcessSummary);
            }
            this.UseInSkin = coreModelObject.UseInSkin;
            this.Found = coreModelObject.Found;
            this.IsSecure = coreModelObject.IsSecure;
            this.VariableScope = (Int16)coreModelObject.VariableScope;
            this.IsDateExpression = coreModelObject.IsDateExpression;
            this.DerivedExpression = coreModelObject.DerivedExpression;
            this.ErrorCodeMappingType = (Int16)coreModelObject.ErrorCodeMappingType;
            if (coreModelObject.VariableDisplayProperties != null)
            {
                this.VariableDisplayProperties = new Agility.Sdk.Model.Variables.VariableDisplayProperties();
                this.VariableDisplayProperties.ConvertFromCoreModel(coreModelObject.VariableDisplayProperties);
            }
            this.VariableAccessScope = (Int16)coreModelObject.VariableAccessScope;
            this.IsResourceExpression = coreModelObject.IsResourceExpression;
            if (coreModelObject.DataModelIdentity != null)
            {
                this.DataModelIdentity = new Agility.Sdk.Model.Server.DataModelIdentity();
                this.DataModelIdentity.ConvertFromCoreModel(coreModelObject.DataModelIdentity);
            }
            this.IsDataObjectField = coreModelObject.IsDataObjectField;
            this.IsDataObjectFieldOfTypeObject = coreModelObject.IsDataObjectFieldOfTypeObject;
            this.BaseVariableType = (int)coreModelObject.BaseVariableType;
            this.BaseVariableId = coreModelObject.BaseVariableId;
        }
    }
}
