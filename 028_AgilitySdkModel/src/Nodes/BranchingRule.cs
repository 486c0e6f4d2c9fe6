/*
 * Carries one branching rule of a node (a destination node identity, a condition text and a
 * validation flag) as a data contract whose setters raise PropertyChanged, and converts it to and
 * from the core model's branching rule. On the way out the condition is parsed as rule text and
 * rewritten to the new script format when parsing succeeds. On the way in the core condition is
 * read as XML, turned into an SDK rule and stored as JSON. Both conversions use DestinationNode
 * without a null check, so they rely on the instance the constructor creates.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Newtonsoft.Json;

namespace Agility.Sdk.Model.Nodes
{
    [DataContract(Name = "BranchingRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BranchingRule : INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.BranchingRule>
    {
        #region Member variables 
        private ExtensionDataObject extensionDataObjectvalue;
        private string conditionText;
        /// <summary>
        /// Replaced only through the DestinationNode setter, which raises PropertyChanged.
        /// ConvertFromCoreModel updates the existing instance instead, so it raises no notification
        /// for it.
        /// </summary>
        private NodeIdentity destinationNode;
        private bool needsValidated;
        #endregion

        #region Methods

        /// <summary>
        /// Default constructor 
        /// </summary>
        public BranchingRule()
        {
            // Created up front because ConvertToCoreModel and ConvertFromCoreModel both
            // dereference DestinationNode directly. Setting it to null later makes either
            // conversion throw a NullReferenceException.
            this.DestinationNode = new NodeIdentity();

            // A bool already starts as false. The assignment still goes through the setter, but no
            // handler can be attached during construction.
            this.NeedsValidated = false;
        }
        #endregion

        #region Properties 
        /// <summary>
        /// returns node destination
        /// </summary>
        [DataMember(Name = "DestinationNode", Order = 1, IsRequired = false)]
        public NodeIdentity DestinationNode
        {
            get { return destinationNode; }
            set { destinationNode = value; OnPropertyChanged("DestinationNode"); }
        }

        /// <summary>
        /// returns condition text
        /// </summary>
        [DataMember(Name = "ConditionText", Order = 2, IsRequired = false)]
        public string ConditionText
        {
            get { return conditionText; }
            set { conditionText = value; OnPropertyChanged("ConditionText"); }
        }

        /// <summary>
        /// Gets or sets the needsValidated.
        /// </summary>
        /// <value>
        /// The needsValidated.
        /// </value>
        [DataMember(Name = "NeedsValidated", Order = 3, IsRequired = false)]
        public bool NeedsValidated
        {
            get { return this.needsValidated; }
            set { this.needsValidated = value; this.OnPropertyChanged("NeedsValidated"); }
        }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }
        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Nodes.BranchingRule ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Nodes.BranchingRule coreModelObject = new DalsaTix.Core.Model.Nodes.BranchingRule();
            coreModelObject.DestinationNode = this.DestinationNode.ConvertToCoreModel();

            // A null or empty condition is skipped, leaving the core ConditionText at whatever the
            // new core object starts with.
            if (!string.IsNullOrEmpty(this.ConditionText))
            {
                Sdk.Model.Rules.Rule ruleText = new Sdk.Model.Rules.Rule();

                // TryParseRuleText fills ruleText through ref. Script is rebuilt with
                // SerializeRuleToNewFormat only on success; otherwise the Script the Rule instance
                // holds after the failed parse is copied as it is.
                if (Sdk.Model.Rules.Rule.TryParseRuleText(this.ConditionText, ref ruleText))
                {
                    ruleText.Script = ruleText.SerializeRuleToNewFormat(ruleText);
                }

                coreModelObject.ConditionText = ruleText.Script;
            }

            coreModelObject.NeedsValidated = this.NeedsValidated;

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.BranchingRule coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Filled in place on the existing instance, so no PropertyChanged for DestinationNode
            // is raised, and anything else holding that NodeIdentity sees the new values.
            this.DestinationNode.ConvertFromCoreModel(coreModelObject.DestinationNode);

            // An empty core condition leaves this.ConditionText as it was rather than clearing it.
            if (!string.IsNullOrEmpty(coreModelObject.ConditionText))
            {
                try
                {
                    Rules.Rule sdkRuleText = new Rules.Rule();
                    DalsaTix.Core.Model.Rules.Rule coreModelRuleText = new DalsaTix.Core.Model.Rules.Rule();

                    using (System.IO.TextReader txtReader = new System.IO.StringReader(coreModelObject.ConditionText))
                    {
                        // The core condition is read as XML for the core Rule type. If the XML is
                        // malformed, Deserialize throws and the exception leaves this method after
                        // DestinationNode has been updated but before NeedsValidated is copied.
                        System.Xml.Serialization.XmlSerializer deSerializedMessage = new System.Xml.Serialization.XmlSerializer(coreModelRuleText.GetType());
                        coreModelRuleText = (DalsaTix.Core.Model.Rules.Rule)deSerializedMessage.Deserialize(txtReader);
                    }

                    sdkRuleText.ConvertFromCoreModel(coreModelRuleText);
                    // The SDK side keeps the condition as the JSON of the converted SDK rule. That
                    // is the text ConvertToCoreModel later hands to TryParseRuleText.
                    this.ConditionText = JsonConvert.SerializeObject(sdkRuleText);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            this.NeedsValidated = coreModelObject.NeedsValidated;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a  property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means that a handler removed on another thread between
            // the null check and the call cannot make the call run on null.
            var tmp = PropertyChanged;
            if (tmp != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

                tmp(this, e);
            }
        }
        #endregion
    }
}
