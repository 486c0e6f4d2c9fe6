namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Factories;    

    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents a complex variable. This variable type can store a table of data, held in the
    /// <see cref="ComplexVariableValue"/>'s "Rows" property.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVariable")]
    public class ComplexVariable : Variable, IExtensibleDataObject, ICoreModelConvertible<ServerModel.Variable>
    {
        /// <summary>
        /// <para>Initialises a new instance of the <see cref="ComplexVariable"/> class.</para>
        /// </summary>
        public ComplexVariable()
        {
            this.ComplexValue = new ComplexVariableValue();
        }

        /// <summary>
        /// <para>Gets or sets the value of the ComplexVariable.</para>
        /// </summary>
        [DataMember(Name = "ComplexValue", Order = 1, IsRequired = false)]
        public ComplexVariableValue ComplexValue { get; set; }       

        /// <summary>
        /// Converts a SDK model object to its corresponding core model object.
        /// </summary>
        /// <returns>Corresponding core model object to this SDK model object.</returns>
        public override ServerModel.Variable ConvertToCoreModel()
        {
            // The factory picks the core type from the VariableType number. The cast below
            // requires it to return a core ComplexVariable, and ProcessSummary must be non-null
            // here.
            ServerModel.Variable coreModelObject
                = VariableFactory.CreateVariable((DalsaTix.Core.Model.Enumerations.VariableType)this.VariableType, this.ProcessSummary.ConvertToCoreModel());

            // From here on, the object returned by this overload is the one that is used.
            coreModelObject = this.ConvertToCoreModel(coreModelObject);

            this.ComplexValue = coreModelObject.Value as ComplexVariableValue;

            var complexVariable = (DalsaTix.Core.Model.Variables.ComplexVariable)coreModelObject;

            // The table is converted only when ComplexValue is set. It is then stored both as
            // ComplexValue and as the general Value, so both core properties refer to one object.
            if (this.ComplexValue != null)
            {
                complexVariable.ComplexValue = this.ComplexValue.ConvertToCoreModel();

                complexVariable.Value = complexVariable.ComplexValue;
            }

            return complexVariable;
        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public override void ConvertFromCoreModel(ServerModel.Variable coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The argument must be a core ComplexVariable: "as" gives null for any other type, and
            // that null is dereferenced below.
            var complexVariable = coreModelObject as DalsaTix.Core.Model.Variables.ComplexVariable;
           
            // The base members are converted first, so the assignment to Value below overrides
            // whatever the base set.
            base.ConvertFromCoreModel(coreModelObject);

            if(complexVariable.ComplexValue != null)
            {
                this.ComplexValue.ConvertFromCoreModel(complexVariable.ComplexValue);
                // Value is pointed at the same instance as ComplexValue, so the two stay in step.
                this.Value = this.ComplexValue;
            }
        }
    }
}
