/*
 * Holds a process budget as a fixed number of seconds plus an optional variable identity that can
 * supply that value instead. Both setters raise PropertyChanged, and the class converts to and
 * from the core Budget. The nested variable is converted through its own ConvertToCoreModel or
 * ConvertFromCoreModel only when it is present on the source side.
 */
using System.Xml.Schema;
using System.Runtime.Serialization;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Variables;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

using System.ComponentModel;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Defines the process budget.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Budget : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Budget>
    {
        /// <summary>
        /// Raised by both setters after the value is stored, with no check for an unchanged value;
        /// null until a listener subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        private double budgetValue;
        /// <summary>
        /// Gets or sets the value of the budget - the estimated
        /// end-to-end process time in seconds.
        /// </summary>
        [DataMember(
            Name = "Value",
            Order = 1,
            IsRequired = false)]
        public double Value
        {
            get
            {
                return budgetValue;
            }

            set
            {
                this.budgetValue = value;
                this.OnPropertyChanged("Value");
            }
        }

        private VariableIdentity dynamicVariable;
        /// <summary>
        /// Gets or sets a dynamic variable containing the value of the
        /// budget - the estimated end-to-end process time in seconds.
        /// </summary>
        [DataMember(
            Name = "DynamicVariable",
            Order = 2,
            IsRequired = false)]
        public VariableIdentity DynamicVariable
        {
            get
            {
                return this.dynamicVariable;
            }

            set
            {
                this.dynamicVariable = value;
                this.OnPropertyChanged("DynamicVariable");
            }
        }


        public ExtensionDataObject ExtensionData { get; set; }


        public DalsaTix.Core.Model.Processes.Budget ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.Budget coreBudget = new DalsaTix.Core.Model.Processes.Budget();
            coreBudget.Value = this.Value;
            // When no variable is set, the core object's DynamicVariable is left unassigned rather
            // than given an empty identity.
            if (this.DynamicVariable != null)
            {
                coreBudget.DynamicVariable = this.DynamicVariable.ConvertToCoreModel();
            }
            return coreBudget;
        }


        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Budget coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Value = coreModelObject.Value;
            // When the core side has no variable, any DynamicVariable already on this instance is
            // kept rather than cleared.
            if (coreModelObject.DynamicVariable != null)
            {
                // A new VariableIdentity replaces any existing one on each call. The setter raises
                // its notification before the identity is filled in, so a handler reading it at
                // that moment sees an empty identity.
                this.DynamicVariable = new VariableIdentity();
                this.DynamicVariable.ConvertFromCoreModel(coreModelObject.DynamicVariable);
            }
        }
        /// <summary>
        /// Takes a local copy of the delegate so the null check and the call see the same handler
        /// list.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
