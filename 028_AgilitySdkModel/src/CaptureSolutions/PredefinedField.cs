namespace Agility.Sdk.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.CaptureSolutions;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Model.Server;

    /// <summary>
    /// PredefinedField
    /// </summary>
    [DataContract(Name = "PredefinedField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PredefinedField : IExtensibleDataObject, ICoreModelConvertible<global::DalsaTix.Core.Model.CaptureSolutions.PredefinedField>
    {
        /// <summary>
        /// Initializes a new instance of the PredefinedField class.
        /// </summary>
        public PredefinedField()
        {
            // Columns starts as an empty collection so both conversions can use it straight away.
            this.Name = string.Empty;
            this.IsTable = false;
            this.Columns = new StringCollection();
        }

        /// <summary>
        /// Gets or sets the Name of the Predefined field.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Predefined Field is a table.
        /// </summary>
        [DataMember(Name = "IsTable", Order = 2, IsRequired = false)]
        public bool IsTable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Columns of the Predefined Field.
        /// </summary>
        [DataMember(Name = "Columns", Order = 3, IsRequired = false)]
        public StringCollection Columns
        {
            get;
            set;
        }
        
        /// <summary>
        /// Data Contract extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Convers the data contract object to the respective core object.
        /// </summary>
        /// <returns>Converted object instance as Core Model.</returns>
        public global::DalsaTix.Core.Model.CaptureSolutions.PredefinedField ConvertToCoreModel()
        {
            global::DalsaTix.Core.Model.CaptureSolutions.PredefinedField coreModel = new global::DalsaTix.Core.Model.CaptureSolutions.PredefinedField();
            coreModel.Name = this.Name;
            coreModel.IsTable = this.IsTable;
            // Replaces a null Columns on this object itself, so converting to core changes the
            // source object.
            if (this.Columns == null)
            {
                this.Columns = new StringCollection();
            }

            global::DalsaTix.Core.Model.StringCollection columns = this.Columns.ConvertToCoreModel();
            // If the core constructor already supplies Columns, the converted values are appended
            // to it. Otherwise the converted collection is assigned as it is.
            if (coreModel.Columns == null)
            {
                coreModel.Columns = columns;
            }
            else
            {
                coreModel.Columns.AddRange(columns);
            }

            return coreModel;
        }

        /// <summary>
        /// Converts the core model object to the respective data contract object.
        /// </summary>
        /// <param name="coreModelObject">Instance of a core object.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.CaptureSolutions.PredefinedField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.IsTable = coreModelObject.IsTable;
            if (this.Columns == null)
            {
                this.Columns = new StringCollection();
            }

            if (coreModelObject.Columns != null)
            {
                // Columns are replaced, so converting into the same object twice keeps one copy.
                this.Columns = new StringCollection();
                this.Columns.AddRange(coreModelObject.Columns);
            }
        }
    }
}
