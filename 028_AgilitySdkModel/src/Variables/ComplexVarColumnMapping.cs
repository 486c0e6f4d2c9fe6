namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;
    using ServerModel = DalsaTix.Core.Model.Variables;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    
    /// <summary>
    /// Represents information on Complex Variable column mapping
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVarColumnMapping")]
    public class ComplexVarColumnMapping : IExtensibleDataObject, ICoreModelConvertible<ServerModel.ComplexVarColumnMapping>
    {
        #region Private Fields.

        /// <summary>
        /// Column index
        /// </summary>
        private int columnIndex;

        /// <summary>
        /// Variable Id
        /// </summary>
        private string variableId;

        /// <summary>
        /// Column value
        /// </summary>
        private object variableValue;

        #endregion Private Fields.

        #region Constructors

        /// <summary>
        /// Only the index and the value get explicit defaults. VariableId and FieldId stay null
        /// until they are set.
        /// </summary>
        public ComplexVarColumnMapping()
        {
            // Requires default values for comparisons.
            this.columnIndex = 0;
            this.variableValue = null;
        }

        #endregion Constructors

        /// <summary>
        /// <para>Gets or sets the column index.</para>
        /// </summary>   
        [DataMember(Name = "ColumnIndex", Order = 1, IsRequired = false)]
        public int ColumnIndex
        {
            get { return this.columnIndex; }
            set { this.columnIndex = value; }
        }

        /// <summary>
        /// <para>Gets or sets the variable id.</para>
        /// </summary>  
        [DataMember(Name = "VariableName", Order = 2, IsRequired = false)]
        public string VariableId
        {
            // The data member is named "VariableName" on the wire although the property is
            // VariableId. Renaming the data member changes the contract that existing callers send
            // and expect.
            get { return this.variableId; }
            set { this.variableId = value; }
        }

        /// <summary>
        /// <para>Gets or sets the column value.</para>
        /// </summary>  
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public object Value
        {
            get { return this.variableValue; }
            set { this.variableValue = value; }
        }

        /// <summary>
        /// <para>Gets or sets the Complex variable columns FieldId.</para>
        /// </summary>  
        [DataMember(Name = "FieldId", Order = 4, IsRequired = false)]
        public string FieldId { get; set; }        

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #region ICoreModelConvertible<ComplexVarColumnMapping> Members

        /// <summary>
        /// Converts a SDK model object to its corresponding core model object.
        /// </summary>
        /// <returns>Corresponding core model object to this SDK model object.</returns>
        public ServerModel.ComplexVarColumnMapping ConvertToCoreModel()
        {
            // This is a straight member copy with no null checks. Value is shared by reference,
            // and a null VariableId or FieldId reaches the core object as null.
            var complexVarColumnMapping = 
                new ServerModel.ComplexVarColumnMapping
                {
                    ColumnIndex = this.ColumnIndex, 
                    VariableId = this.VariableId, 
                    Value = this.Value,
                    FieldId = this.FieldId
                };

            return complexVarColumnMapping;
        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public void ConvertFromCoreModel(ServerModel.ComplexVarColumnMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Every member is overwritten, including with null, so nothing from an earlier state
            // of this instance survives.
            this.ColumnIndex = coreModelObject.ColumnIndex;
            this.VariableId = coreModelObject.VariableId;
            this.Value = coreModelObject.Value;
            this.FieldId = coreModelObject.FieldId;
        }

        #endregion
    }

}
