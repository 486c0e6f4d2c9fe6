namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents information on Complex Variable column
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVarColumn")]
    public class ComplexVarColumn : IExtensibleDataObject, ICoreModelConvertible<ServerModel.ComplexVarColumn>
    {
        #region Private Fields

        /// <summary>
        /// Column index
        /// </summary>
        private int columnIndex;

        /// <summary>
        /// Column value
        /// </summary>
        private object variableValue;

        /// <summary>
        /// Column type
        /// </summary>
        private Int16 columnType;

        /// <summary>
        /// Column name
        /// </summary>
        private string columnName;

        #endregion Private Fields.

        #region Constructors

        /// <summary>
        /// DisplayName starts empty, so ConvertToCoreModel falls back to ColumnName until a label
        /// is set.
        /// </summary>
        public ComplexVarColumn()
        {
            // Requires default values for comparisons.
            this.columnIndex = 0;
            this.variableValue = null;
            this.columnType = 0;
            this.columnName = string.Empty;
            this.DisplayName = string.Empty;
        }

        #endregion Constructors

        /// <summary>
        /// <para>Gets or sets the column index.</para>
        /// </summary>   
        [DataMember(Name = "ColumnIndex", Order = 0, IsRequired = false)]
        public int ColumnIndex
        {
            get { return this.columnIndex; }
            set { this.columnIndex = value; }
        }        

        /// <summary>
        /// <para>Gets or sets the column value.</para>
        /// </summary>  
        [DataMember(Name = "Value", Order = 1, IsRequired = false)]
        public object Value
        {
            get { return this.variableValue; }
            set { this.variableValue = value; }
        }
        /// <summary>
        /// <para>Gets or sets the column type.</para>
        /// </summary>  
        [DataMember(Name = "ColumnType", Order = 2, IsRequired = false)]
        public Int16 ColumnType
        {
            get { return this.columnType; }
            set { this.columnType = value; }
        }
        /// <summary>
        /// <para>Gets or sets the column name.</para>
        /// </summary>  
        [DataMember(Name = "ColumnName", Order = 3, IsRequired = false)]
        public string ColumnName
        {
            get { return this.columnName; }
            set { this.columnName = value; }
        }

        /// <summary>
        /// <para>Gets or sets the represents a label for the column.</para>
        /// </summary>  
        [DataMember(Name = "DisplayName", Order = 4, IsRequired = false)]
        public string DisplayName { get; set; }        

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #region ICoreModelConvertible<ComplexVarColumn> Members

        /// <summary>
        /// Converts a SDK model object to its corresponding core model object.
        /// </summary>
        /// <returns>Corresponding core model object to this SDK model object.</returns>
        public ServerModel.ComplexVarColumn ConvertToCoreModel()
        {
            ServerModel.ComplexVarColumn colum = new ServerModel.ComplexVarColumn();

            colum.ColumnIndex = this.ColumnIndex;
            colum.Value = this.Value;

            // ColumnType is cast to the general VariableType enum with no range check.
            colum.ColumnType = (DalsaTix.Core.Model.Enumerations.VariableType)this.ColumnType; 
            colum.ColumnName = this.ColumnName;

            // A null or empty DisplayName falls back to ColumnName. For example, ColumnName
            // "Amount" with DisplayName "" sends DisplayName "Amount" to the core side.
            if (string.IsNullOrEmpty(this.DisplayName))
            {
                colum.DisplayName = this.ColumnName;
            }
            else
            {
                colum.DisplayName = this.DisplayName;
            }

            return colum;

        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public void ConvertFromCoreModel(ServerModel.ComplexVarColumn coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ColumnIndex = coreModelObject.ColumnIndex;
            this.Value = coreModelObject.Value;
            // The enum is narrowed back to the Int16 used by the data member.
            this.ColumnType = (Int16)coreModelObject.ColumnType;
            this.ColumnName = coreModelObject.ColumnName;
            this.DisplayName = coreModelObject.DisplayName;

            // The same fallback applies on the way in. A core column with no label reads back with
            // DisplayName equal to ColumnName, so a later ConvertToCoreModel sends that name as an
            // explicit label.
            if (string.IsNullOrEmpty(this.DisplayName))
            {
                this.DisplayName = coreModelObject.ColumnName;
            }
            
        }

        #endregion
    }

}
