namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents a Complex variable cell (a single unit within a Table/Complex variable).
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVariableCell")]
    public class ComplexVariableCell : IExtensibleDataObject, ICoreModelConvertible<ServerModel.ComplexVariableCell>
    {
        #region Private Fields

        /// <summary>
        /// Type of variable i.e. Normal, Static, Lookup, etc.        
        /// </summary>
        private Int16 variableType;

        /// <summary>
        /// Mapped variable
        /// </summary>
        private VariableIdentity2 mappedVariable;

        /// <summary>
        /// The value for ST_STATIC and ST_LOOKUP types.        
        /// </summary>
        private object explicitValue;

        /// <summary>
        /// Called when a property value has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;               

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// <para>Initialises a new instance of the <see cref="ComplexVariableCell"/> class</para>
        /// </summary>
        public ComplexVariableCell()
        {

        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// <para>Gets or sets the mapped variable.</para>
        /// </summary>  
        [DataMember(Name = "MappedVariable", Order = 1, IsRequired = false)]
        public VariableIdentity2 MappedVariable
        {
            get
            {
                return this.mappedVariable;
            }

            set
            {
                // Each setter raises PropertyChanged with the property name as a literal string,
                // so renaming a property means changing that string too.
                this.mappedVariable = value;
                OnPropertyChanged("MappedVariable");
            }
        }

        /// <summary>
        /// <para>Gets or sets the variable type to be cell of.</para>
        /// </summary>  
        [DataMember(Name = "VariableType", Order = 2, IsRequired = false)]
        public Int16 VariableType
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

        /// <summary>
        /// <para>Gets or sets the value of the cell.</para>
        /// </summary>  
        [DataMember(Name = "ExplicitValue", Order = 3, IsRequired = false)]
        public object ExplicitValue
        {
            get
            {
                return this.explicitValue;
            }

            set
            {
                this.explicitValue = value;
                OnPropertyChanged("ExplicitValue");
            }
        }

        /// <summary>
        /// <para>Gets or sets the display name for a column, applicable when the complex variable row is added to a matrix variable.</para>
        /// </summary>  
        [DataMember(Name = "ColumnDisplayName", Order = 4, IsRequired = false)]
        public string ColumnDisplayName { get; set; }

        #endregion Public Properties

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
        public ServerModel.ComplexVariableCell ConvertToCoreModel()
        {
            var complexVariableCell = new ServerModel.ComplexVariableCell();

            // A null MappedVariable is skipped, and the core cell keeps its own default.
            if (this.MappedVariable != null)
            {
                complexVariableCell.MappedVariable = this.MappedVariable.ConvertToCoreModel();
            }

            // The Int16 is cast to VariableType with no range check.
            complexVariableCell.VariableType = (DalsaTix.Core.Model.Enumerations.VariableType)this.VariableType;
            // ExplicitValue is shared with the core cell by reference, not copied.
            complexVariableCell.ExplicitValue = this.ExplicitValue;
            complexVariableCell.ColumnDisplayName = this.ColumnDisplayName;

            return complexVariableCell;
        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public void ConvertFromCoreModel(ServerModel.ComplexVariableCell coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A core identity with a null or empty Id is ignored. MappedVariable then stays as it
            // was, which is null on a new cell, rather than holding an empty identity.
            if (coreModelObject.MappedVariable != null && !string.IsNullOrEmpty(coreModelObject.MappedVariable.Id))
            {
                // Created only when needed. The assignment raises PropertyChanged for
                // MappedVariable before the identity is filled, so a handler sees it still empty.
                if (this.MappedVariable == null)
                {
                    this.MappedVariable = new VariableIdentity2();
                }

                this.MappedVariable.ConvertFromCoreModel(coreModelObject.MappedVariable);
            }

            // VariableType and ExplicitValue each raise PropertyChanged. ColumnDisplayName is an
            // auto-property and raises nothing.
            this.VariableType = (Int16)coreModelObject.VariableType;
            this.ExplicitValue = coreModelObject.ExplicitValue;
            this.ColumnDisplayName = coreModelObject.ColumnDisplayName;
        }        

        /// <summary>
        /// Called when the property value changes
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that a subscriber removed between the check and
            // the call cannot leave it null.
            var handler = PropertyChanged;

            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
