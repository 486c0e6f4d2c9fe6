namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.XmlExpression"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "XmlExpression", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class XmlExpression : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.XmlExpression>
    {
        /// <summary>
        /// Gets or sets the source variable.
        /// </summary>
        [DataMember(Name = "SourceVariable", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity SourceVariable { get; set; }

        /// <summary>
        /// Gets or sets the source path.
        /// </summary>
        [DataMember(Name = "SourcePath", Order = 2, IsRequired = false)]
        public string SourcePath { get; set; }

        /// <summary>
        /// Gets or sets the expression text.
        /// </summary>
        [DataMember(Name = "ExpressionText", Order = 3, IsRequired = false)]
        public string ExpressionText { get; set; }

        /// <summary>
        /// Gets or sets the expression type.
        /// </summary>
        [DataMember(Name = "ExpressionType", Order = 4, IsRequired = false)]
        public short ExpressionType { get; set; }

        /// <summary>
        /// Gets or sets the result format.
        /// </summary>
        [DataMember(Name = "ResultFormat", Order = 5, IsRequired = false)]
        public short ResultFormat { get; set; }

        /// <summary>
        /// Gets or sets the expression id.
        /// </summary>
        [DataMember(Name = "ExpressionId", Order = 6, IsRequired = false)]
        public string ExpressionId { get; set; }

        /// <summary>
        /// Gets or sets the namespace bindings.
        /// </summary>
        [DataMember(Name = "NamespaceBindings", Order = 7, IsRequired = false)]
        public string NamespaceBindings { get; set; }

        /// <summary>
        /// Gets or sets the use schema.
        /// </summary>
        [DataMember(Name = "UseSchema", Order = 8, IsRequired = false)]
        public bool UseSchema { get; set; }

        /// <summary>
        /// Gets or sets the schema text.
        /// </summary>
        [DataMember(Name = "SchemaText", Order = 9, IsRequired = false)]
        public string SchemaText { get; set; }

        /// <summary>
        /// Gets or sets the schema variable.
        /// </summary>
        [DataMember(Name = "SchemaVariable", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity SchemaVariable { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Variables.XmlExpression ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Variables.XmlExpression();
            if (this.SourceVariable != null)
            {
                coreModelObject.SourceVariable = this.SourceVariable.ConvertToCoreModel();
            }
            coreModelObject.SourcePath = this.SourcePath;
            coreModelObject.ExpressionText = this.ExpressionText;
            coreModelObject.ExpressionType = this.ExpressionType;
            coreModelObject.ResultFormat = this.ResultFormat;
            coreModelObject.ExpressionId = this.ExpressionId;
            coreModelObject.NamespaceBindings = this.NamespaceBindings;
            coreModelObject.UseSchema = this.UseSchema;
            coreModelObject.SchemaText = this.SchemaText;
            if (this.SchemaVariable != null)
            {
                coreModelObject.SchemaVariable = this.SchemaVariable.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.XmlExpression coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SourceVariable != null)
            {
                this.SourceVariable = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.SourceVariable.ConvertFromCoreModel(coreModelObject.SourceVariable);
            }
            this.SourcePath = coreModelObject.SourcePath;
            this.ExpressionText = coreModelObject.ExpressionText;
            this.ExpressionType = coreModelObject.ExpressionType;
            this.ResultFormat = coreModelObject.ResultFormat;
            this.ExpressionId = coreModelObject.ExpressionId;
            this.NamespaceBindings = coreModelObject.NamespaceBindings;
            this.UseSchema = coreModelObject.UseSchema;
            this.SchemaText = coreModelObject.SchemaText;
            if (coreModelObject.SchemaVariable != null)
            {
                this.SchemaVariable = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.SchemaVariable.ConvertFromCoreModel(coreModelObject.SchemaVariable);
            }
        }
    }
}
