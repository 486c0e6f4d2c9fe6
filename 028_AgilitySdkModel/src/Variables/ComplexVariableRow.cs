namespace Agility.Sdk.Model.Variables
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents a complex variable row. Contains cells of complex variable.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVariableRow")]
    public class ComplexVariableRow : IExtensibleDataObject, ICoreModelConvertible<ServerModel.ComplexVariableRow>
    {
        #region Private Fields

        /// <summary>
        /// Called when a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Cells of complex variable row
        /// </summary>
        private ComplexVariableCellCollection cells;        

        #endregion

        /// <summary>
        /// <para>Initialises a new instance of the <see cref="ComplexVariableRow"/> class</para>
        /// </summary>
        public ComplexVariableRow()
        {
            // Goes through the setter, so PropertyChanged is raised, but no handler can be
            // attached at this point.
            this.Cells = new ComplexVariableCellCollection();
        }

        /// <summary>
        /// Gets or sets the cells to be added on row adition.
        /// </summary>
        [DataMember(Name = "Cells", Order = 1, IsRequired = false)]
        public ComplexVariableCellCollection Cells 
        {
            get
            {
                return this.cells;
            }

            set
            {
                this.cells = value;
                // Raised on every assignment, even when the same collection is assigned again.
                // Changes inside the collection raise nothing here.
                OnPropertyChanged("Cells");
            }
        }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Converts a SDK model object to its corresponding core model object.
        /// </summary>
        /// <returns>Corresponding core model object to this SDK model object.</returns>
        public ServerModel.ComplexVariableRow ConvertToCoreModel()
        {
           
            var complexVariableRow = new ServerModel.ComplexVariableRow();

            // Cells are appended in their current order, and that order is the column order the
            // row carries.
            foreach (ServerModel.ComplexVariableCell cell in this.Cells.ConvertToCoreModel())
            {
                complexVariableRow.Cells.Add(cell);
            }

            return complexVariableRow;
        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public void ConvertFromCoreModel(ServerModel.ComplexVariableRow coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // Filling the existing Cells in place does not go through the setter, so no
            // PropertyChanged is raised.
            this.Cells.ConvertFromCoreModel(coreModelObject.Cells);
        }

        /// <summary>
        /// Called when the propert value has changed
        /// </summary>
        /// <param name="propertyName">Property name has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber removed between the check and
            // the call cannot leave it null.
            var handler = this.PropertyChanged;

            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);

                handler(this, args);
            }
        }
        
    }
}
