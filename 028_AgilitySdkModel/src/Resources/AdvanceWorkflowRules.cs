using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Rules;
using Newtonsoft.Json;
using coreResources = DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// The class represents the advance orkflow rules
    /// </summary>
    [DataContractAttribute(Name = "AdvanceWorkflowRules", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AdvanceWorkflowRules : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<coreResources.AdvancedWorkflowRules>
    {
        /// <summary>
        /// These defaults hold only for instances built in code. DataContractSerializer skips
        /// constructors, so members missing from a message come back false, 0 or null.
        /// </summary>
        public AdvanceWorkflowRules()
        {
            // ConvertFromCoreModel fills this variable in place. It creates the variable first when
            // it is null and the core object carries a variable.
            this.NoOfResourcesRequiredVariable = new VariableIdentity();
            this.ConcurrentActivityAccess = true;
            this.NoOfResourcesRequired = -1;
            this.NeedsValidated = false;
        }

        /// <summary>
        /// Event for property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Indicates whether activity assignment is sequential
        /// </summary>
        [DataMemberAttribute(Name = "SequentialActivityAssignment", Order = 1, IsRequired = false)]
        public bool SequentialActivityAssignment
        {
            get; set;
        }

        /// <summary>
        /// Indicates whether the activity can be assigned to multiple resources
        /// </summary>
        [DataMemberAttribute(Name = "ConcurrentActivityAccess", Order = 2, IsRequired = false)]
        public bool ConcurrentActivityAccess
        {
            get; set;
        }

        /// <summary>
        /// Unlike NoOfResourcesRequired and ExitCondition, this setter raises no PropertyChanged.
        /// </summary>
        bool expandGroupResources;
        /// <summary>
        /// Indicates whether all users of a group should be expanded and sent the activity or just one user
        /// </summary>
        [DataMemberAttribute(Name = "ExpandGroupResources", Order = 3, IsRequired = false)]
        public bool ExpandGroupResources
        {
            get { return this.expandGroupResources; }
            set { this.expandGroupResources = value; }
        }

        /// <summary>
        /// Held as a short, so the count is limited to the range -32768 to 32767.
        /// </summary>
        short noOfResourcesRequired;
        [DataMemberAttribute(Name = "NoOfResourcesRequired", Order = 4, IsRequired = false)]
        public short NoOfResourcesRequired
        {
            get { return noOfResourcesRequired; }
            set { noOfResourcesRequired = value; OnPropertyChanged("NoOfResourcesRequired"); }
        }

        [DataMemberAttribute(Name = "NoOfResourcesRequiredValue", Order = 5, IsRequired = false)]
        public short NoOfResourcesRequiredValue
        {
            get; set;
        }

        VariableIdentity noOfResourcesRequiredVariable;
        /// <summary>
        /// Variable to indicate total number of resources
        /// </summary>
        [DataMemberAttribute(Name = "NoOfResourcesRequiredVariable", Order = 6, IsRequired = false)]
        public VariableIdentity NoOfResourcesRequiredVariable
        {
            get { return noOfResourcesRequiredVariable; }
            set { noOfResourcesRequiredVariable = value; OnPropertyChanged("NoOfResourcesRequiredVariable"); }
        }

        /// <summary>
        /// Here the condition is held as JSON of an SDK Rule. ConvertToCoreModel passes the rule
        /// script to the core object, and ConvertFromCoreModel reads the core value back as XML.
        /// </summary>
        string exitCondition;
        /// <summary>
        /// Condition that indicates when user activity assignment is complete
        /// </summary>
        [DataMemberAttribute(Name = "ExitCondition", Order = 7, IsRequired = false)]
        public string ExitCondition
        {
            get { return this.exitCondition; }
            set { this.exitCondition = value; OnPropertyChanged("ExitCondition"); }
        }

        /// <summary>
        /// Indicates whether Advance workflow rules are used
        /// </summary>
        [DataMemberAttribute(Name = "UseAdvanceWorkflowRules", Order = 8, IsRequired = false)]
        public bool UseAdvanceWorkflowRules
        {
            get; set;
        }

        /// <summary>
        /// Indicates whether an exit condition is defined
        /// </summary>
        [DataMemberAttribute(Name = "UseExitCondition", Order = 9, IsRequired = false)]
        public bool UseExitCondition
        {
            get; set;
        }

        /// <summary>
        /// Indicates whether the resource list contains an excluded resources at the Process and Group level. Used to optimize runtime check
        /// </summary>
        [DataMemberAttribute(Name = "UseExcludedResources", Order = 10, IsRequired = false)]
        public bool UseExcludedResources
        {
            get; set;
        }

        /// <summary>
        /// Indicates whether the activity assignment settings are inherited from a parent - process, group, role or resource
        /// </summary>
        [DataMemberAttribute(Name = "UseResourceSettings", Order = 11, IsRequired = false)]
        public bool UseResourceSettings
        {
            get; set;
        }

        /// <summary>
        /// Activities are validated when the advanced workflow rules are created/updated. This flag is set to true 
        /// if the activity is not valid
        /// </summary>
        [DataMemberAttribute(Name = "NeedsValidated", Order = 12, IsRequired = false)]
        public bool NeedsValidated
        {
            get; set;
        }

        public ExtensionDataObject ExtensionData
        {
            get; set;
        }

        public coreResources.AdvancedWorkflowRules ConvertToCoreModel()
        {
            coreResources.AdvancedWorkflowRules advWfr = new coreResources.AdvancedWorkflowRules();
            advWfr.SequentialActivityAssignment = SequentialActivityAssignment;
            advWfr.ConcurrentActivityAccess = ConcurrentActivityAccess;
            advWfr.ExpandGroupResources = ExpandGroupResources;
            advWfr.NoOfResourcesRequired = NoOfResourcesRequired;
            advWfr.NoOfResourcesRequiredValue = NoOfResourcesRequiredValue;
            if (NoOfResourcesRequiredVariable != null)
                advWfr.NoOfResourcesRequiredVariable = NoOfResourcesRequiredVariable.ConvertToCoreModel();
            // A null or empty condition is not sent, which leaves the core ExitCondition at its
            // default.
            if (!string.IsNullOrEmpty(ExitCondition))
            {
                Rule rule = new Rule();
                // The out argument replaces the Rule created above. When TryParseRuleText
                // succeeds, the script is regenerated with SerializeRuleToNewFormat. Either way,
                // rule.Script is what the core object receives.
                bool underOldFormat = Rule.TryParseRuleText(ExitCondition, ref rule);
                if (underOldFormat)
                {
                    rule.Script = rule.SerializeRuleToNewFormat(rule);
                }
                advWfr.ExitCondition = rule.Script;
            }
                          
            advWfr.UseAdvanceWorkflowRules = UseAdvanceWorkflowRules;
            advWfr.UseExitCondition = UseExitCondition;
            advWfr.UseResourceSettings = UseResourceSettings;
            advWfr.UseExcludedResources = UseExcludedResources;
            advWfr.NeedsValidated = NeedsValidated;
            return advWfr;
        }

        public void ConvertFromCoreModel(coreResources.AdvancedWorkflowRules coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            SequentialActivityAssignment = coreModelObject.SequentialActivityAssignment;
            ConcurrentActivityAccess = coreModelObject.ConcurrentActivityAccess;
            ExpandGroupResources = coreModelObject.ExpandGroupResources;
            NoOfResourcesRequired = coreModelObject.NoOfResourcesRequired;
            NoOfResourcesRequiredValue = coreModelObject.NoOfResourcesRequiredValue;
            if (coreModelObject.NoOfResourcesRequiredVariable != null)
            {
                if (NoOfResourcesRequiredVariable == null)
                    NoOfResourcesRequiredVariable = new VariableIdentity();
                NoOfResourcesRequiredVariable.ConvertFromCoreModel(coreModelObject.NoOfResourcesRequiredVariable);
            }

            // An empty core condition leaves the current ExitCondition here unchanged rather than
            // clearing it.
            if (!string.IsNullOrEmpty(coreModelObject.ExitCondition))
            {
                try
                {
                    Rule rule = new Rule();
                    DalsaTix.Core.Model.Rules.Rule mRule = new DalsaTix.Core.Model.Rules.Rule();
                    using (System.IO.TextReader reader = new System.IO.StringReader(coreModelObject.ExitCondition))
                    using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(reader, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(mRule.GetType());
                        mRule = (DalsaTix.Core.Model.Rules.Rule)ser.Deserialize(xmlReader);
                    }
                    rule.ConvertFromCoreModel(mRule);
                    // The core rule read from XML is converted to an SDK Rule and stored as its
                    // JSON text.
                    ExitCondition = JsonConvert.SerializeObject(rule);
                }
                catch (Exception)
                {
                    throw;
                }
            }
                
            // A failed parse above propagates, so these flags are copied only when the exit
            // condition converted. After a failure the object is left partly updated.
            UseAdvanceWorkflowRules = coreModelObject.UseAdvanceWorkflowRules;
            UseExcludedResources = coreModelObject.UseExcludedResources;
            UseExitCondition = coreModelObject.UseExitCondition;
            UseResourceSettings = coreModelObject.UseResourceSettings;
            NeedsValidated = coreModelObject.NeedsValidated;
        }

        /// <summary>
        /// The local copy of the handler keeps an unsubscribe between check and call from causing a
        /// NullReferenceException.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
