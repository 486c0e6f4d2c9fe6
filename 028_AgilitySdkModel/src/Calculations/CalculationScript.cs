using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model;
using System.ComponentModel;

namespace Agility.Sdk.Model.Calculations
{
    /// <summary>
    /// Script created primarily by users which can be targeted to particular <see cref="Variables.OutputVariable"/>.
    /// </summary>
    [DataContract(Name = "CalculationScript", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CalculationScript : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Calculations.CalculationScript>
    {
        private string description;

        private Agility.Sdk.Model.Variables.OutputVariable targetVariable;

        private string script;

        private bool useBusinessCalendar;

        /// <summary>
        /// Initializes a new instance of the CalculationScript class.
        /// </summary>
        public CalculationScript()
        {
            // Both conversion methods dereference TargetVariable, so it must not be null. A
            // deserialized instance whose message omits TargetVariable has it null, and converting
            // that instance throws NullReferenceException.
            this.TargetVariable = new OutputVariable();
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the Script.
        /// </summary>
        [DataMember(Name = "Script", Order = 1, IsRequired = false)]
        public string Script
        {
            get
            {
                return this.script;
            }

            set
            {
                this.script = value;
                // Every assignment raises PropertyChanged with the property name, even when the
                // value is the same.
                this.OnPropertyChanged("Script");
            }
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Gets or sets the target variable
        /// </summary>
        [DataMember(Name = "TargetVariable", Order = 3, IsRequired = false)]
        public OutputVariable TargetVariable
        {
            get
            {
                return this.targetVariable;
            }

            set
            {
                this.targetVariable = value;
                this.OnPropertyChanged("TargetVariable");
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether to use the business calendar
        /// </summary>
        [DataMember(Name = "UseBusinessCalendar", Order = 4, IsRequired = false)]
        public bool UseBusinessCalendar
        {
            get
            {
                return this.useBusinessCalendar;
            }

            set
            {
                this.useBusinessCalendar = value;
                this.OnPropertyChanged("UseBusinessCalendar");
            }
        }

        /// <summary>
        /// Gets or sets the extended data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface Implementation

        /// <summary>
        /// Converts a Agility.Sdk.Model.Calculation to a DalsaTix.Core.Model.Calculation
        /// </summary>
        /// <returns>Returns an instance DalsaTix.Core.Model.Calculation</returns>
        public DalsaTix.Core.Model.Calculations.CalculationScript ConvertToCoreModel()
        {
            var ret = new DalsaTix.Core.Model.Calculations.CalculationScript();

            // TargetVariable is converted first and must be non-null at this point.
            ret.TargetVariable = this.TargetVariable.ConvertToCoreModel();
            ret.Description = this.Description;
            ret.Script = this.Script;
            ret.UseBusinessCalendar = this.UseBusinessCalendar;

            return ret;
        }

        /// <summary>
        /// Converts the current CoreModel to an SDKModel
        /// </summary>
        /// <param name="coreModelObject">Core Model to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Calculations.CalculationScript coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The existing TargetVariable is filled in place, not replaced.
            this.TargetVariable.ConvertFromCoreModel(coreModelObject.TargetVariable);
            this.Description = coreModelObject.Description;
            this.Script= coreModelObject.Script;
            this.UseBusinessCalendar = coreModelObject.UseBusinessCalendar;
        }

        #endregion Interface Implementation

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first. If the last subscriber is removed on another
            // thread between the null check and the call, the invocation still does not hit null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler.Invoke(this, e);
            }
        }
    }
}
