namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Complex variable value. Contains the list (row collection) of complex variable rows.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVariableValue")]
    public class ComplexVariableValue : IExtensibleDataObject, ICoreModelConvertible<ServerModel.ComplexVariableValue>
    {
        /// <summary>
        /// <para>Initialises a new instance of the <see cref="ComplexVariableValue"/> class.</para>
        /// </summary>
        public ComplexVariableValue()
        {
            // Rows starts empty and is filled in place by ConvertFromCoreModel, so it must not be
            // set to null.
            this.Rows = new ComplexVariableRowCollection();
        }

        /// <summary>
        /// <para>Gets or sets the collection of complex variable rows.</para>
        /// </summary>
        [DataMember(Name = "Rows", Order = 1, IsRequired = false)]
        public ComplexVariableRowCollection Rows { get; set; }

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
        public ServerModel.ComplexVariableValue ConvertToCoreModel()
        {
            var complexVariableValue = new ServerModel.ComplexVariableValue();

            // The rows are converted as a whole and appended in order to the core value's own
            // list. An empty Rows gives a core value with no rows.
            foreach (ServerModel.ComplexVariableRow row in this.Rows.ConvertToCoreModel())
            {
                complexVariableValue.Rows.Add(row);
            }

            return complexVariableValue;
        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public void ConvertFromCoreModel(ServerModel.ComplexVariableValue coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fills the existing Rows collection in place and does not assign a new one.
            this.Rows.ConvertFromCoreModel(coreModelObject.Rows);
        }
    }
}
