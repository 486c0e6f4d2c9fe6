/*
 * Holds a script text together with an ordered list of variable identities, and maps that pair
 * either to the core-model DynamicInlineText or to a core-model Rule. The variable list is
 * ordered: both conversions walk it front to back, so the position of each variable in
 * VariablesInOrder is the position its entry takes in the target. Text raises PropertyChanged on
 * every set, while replacing VariablesInOrder raises no event.
 */
namespace Agility.Sdk.Model.Common
{
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.Common;
    using SDKModel = Agility.Sdk.Model;

    public class DynamicInlineText : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.DynamicInlineText>
    {
        /// <summary>
        /// Backing store for ExtensionData, where the serializer keeps members it does not
        /// recognize so that a round trip keeps them.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string text;
        private SDKModel.Variables.VariableIdentityCollection variablesInOrder;
        
        /// <summary>
        /// Starts with an empty handler, so the event always has at least one delegate even before
        /// anyone subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { return; };

        public DynamicInlineText()
            : base()
        {
            // Both members start non-null so the conversion methods can call into VariablesInOrder
            // without a check.
            this.Text = string.Empty;
            this.VariablesInOrder = new SDKModel.Variables.VariableIdentityCollection();
        }

        [DataMember(Name = "Text", Order = 0, IsRequired = false)]
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
                this.OnPropertyChanged("Text");
            }
        }

        [DataMember(Name = "VariablesInOrder", Order = 1, IsRequired = false)]
        public SDKModel.Variables.VariableIdentityCollection VariablesInOrder
        {
            get
            {
                return this.variablesInOrder;
            }

            set
            {
                this.variablesInOrder = value;
            }
        }

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        public virtual CoreModel.DynamicInlineText ConvertToCoreModel()
        {
            var coreModelObject = new CoreModel.DynamicInlineText();
            coreModelObject.Text = this.Text;
            // Appends the converted variables to the core object's list in their existing order;
            // e.g. variables 5 then 2 land as 5 then 2.
            this.VariablesInOrder.ConvertToCoreModel().ToList().ForEach(x => coreModelObject.VariablesInOrder.Add(x));

            return coreModelObject;
        }
        
        public virtual void ConvertFromCoreModel(CoreModel.DynamicInlineText coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Text = coreModelObject.Text;
            // Fills the existing VariablesInOrder in place rather than replacing it, so this
            // relies on that collection being non-null.
            this.VariablesInOrder.ConvertFromCoreModel(coreModelObject.VariablesInOrder);
        }

        public virtual DalsaTix.Core.Model.Rules.Rule ConvertToRule()
        {
            var rule = new DalsaTix.Core.Model.Rules.Rule();

            rule.Script = this.Text;
            // Each variable becomes one RuleInput carrying only its Id; e.g. variables with Ids 4
            // and 9 give RuleInputs 4 then 9.
            foreach (var variable in this.VariablesInOrder)
            {
                rule.RuleInputs.Add(new DalsaTix.Core.Model.Rules.RuleInput() { Id = variable.Id });
            }

            return rule;
        }

        public virtual void ConvertFromRule(DalsaTix.Core.Model.Rules.Rule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Text = coreModelObject.Script;

            // When the rule has no input list, the current VariablesInOrder is kept unchanged;
            // otherwise it is replaced by a fresh collection rebuilt from the input Ids.
            if (coreModelObject.RuleInputs != null)
            {
                this.VariablesInOrder = new SDKModel.Variables.VariableIdentityCollection();
                foreach (DalsaTix.Core.Model.Rules.RuleInput ruleInput in coreModelObject.RuleInputs)
                {
                    this.VariablesInOrder.Add(new SDKModel.Variables.VariableIdentity() { Id = ruleInput.Id });
                }
            }
        }
        
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
