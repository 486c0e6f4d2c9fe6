using Agility.Common.Validation;
using Agility.Sdk.Model.Rules;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using CoreModel = DalsaTix.Core.Model;
    using Interfaces.CoreModelConversion;

    /// <summary>
    /// A display rule that determines the rule and expression that is run to define the current state of the html button
    /// </summary>
    [DataContract(Name = "DisplayRule", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DisplayRule : ICoreModelConvertible<CoreModel.Forms.DisplayRule>, INotifyPropertyChanged, IExtensibleDataObject
    {
        /// <summary>
        /// Holds members in serialized data that this contract does not recognise, so they survive
        /// a round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string id;
        private ConditionCollection conditions;
        private DisplaySettingCollection displaySettings;
        private DisplaySettingCollection displaySettingsFalse;
        private Rule ruleData;

        /// <summary>
        /// Value storing the id of the DisplayRule
        /// </summary>
        [DataMember(Name = "Id", IsRequired = false, Order = 0)]
        public string Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Collection of conditions that define the rule and expression of the DisplayRule
        /// </summary>
        [DataMember(Name = "Conditions", IsRequired = false, Order = 1)]
        public ConditionCollection Conditions
        {
            get { return conditions; }
            set
            {
                // The collection setters compare by reference. Assigning a new collection with the
                // same items still notifies, and changing the items of the current collection
                // raises nothing from this class.
                if (conditions != value)
                {
                    conditions = value;
                    this.OnPropertyChanged("Conditions");
                }
            }
        }

        /// <summary>
        /// Collection of DisplaySettings that define the html buttons state
        /// </summary>
        [DataMember(Name = "DisplaySettings", IsRequired = false, Order = 2)]
        public DisplaySettingCollection DisplaySettings
        {
            get { return displaySettings; }
            set
            {
                if (displaySettings != value)
                {
                    displaySettings = value;
                    this.OnPropertyChanged("DisplaySettings");
                }
            }
        }

        /// <summary>
        /// Collection of DisplaySettings that define the html buttons state
        /// </summary>
        [DataMember(Name = "DisplaySettingsFalse", IsRequired = false, Order = 3)]
        public DisplaySettingCollection DisplaySettingsFalse
        {
            get { return displaySettingsFalse; }
            set
            {
                if (displaySettingsFalse != value)
                {
                    displaySettingsFalse = value;
                    this.OnPropertyChanged("DisplaySettingsFalse");
                }
            }
        }

        /// <summary>
        /// Rule object that contains Rule data in the event a rule needs to be evaluated
        /// </summary>
        [DataMember(Name = "RuleData", IsRequired = false, Order = 4)]
        public Rule RuleData
        {
            get { return ruleData; }
            set
            {
                // Unlike the other setters, this one has no equality check, so assigning the same
                // Rule instance still raises PropertyChanged.
                ruleData = value;
                this.OnPropertyChanged("RuleData");
            }
        }

        /// <summary>
        /// Inherits from INotifyPropertyChanged. Allows the class to raise events if the attributes is changed
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the structure containing extra data.
        /// </summary>
        /// <returns>An System.Runtime.Serialization.ExtensionDataObject object that contains data that is not recognized as belonging to the data contract.</returns>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <inheritdoc />
        public CoreModel.Forms.DisplayRule ConvertToCoreModel()
        {
            var displayRule = new CoreModel.Forms.DisplayRule
            {
                Id = Id
            };

            // Items are appended to the collections that the new core object already holds. When
            // this side is null, the core collection is left as constructed.
            if (Conditions != null)
            {
                foreach (var condition in Conditions.ConvertToCoreModel())
                {
                    displayRule.Conditions.Add(condition);
                }
            }

            // An empty collection is skipped, which gives the same result as null because nothing
            // would be added anyway.
            if (DisplaySettings != null && DisplaySettings.Count > 0)
            {
                foreach (var displaySetting in DisplaySettings.ConvertToCoreModel())
                {
                    displayRule.DisplaySettings.Add(displaySetting);
                }
            }

            if (DisplaySettingsFalse != null && DisplaySettingsFalse.Count > 0)
            {
                foreach (var displaySettingFalse in DisplaySettingsFalse.ConvertToCoreModel())
                {
                    displayRule.DisplaySettingsFalse.Add(displaySettingFalse);
                }
            }

            // When RuleData is null, the core object's RuleData is left at its default.
            if (RuleData != null)
            {
                displayRule.RuleData = RuleData.ConvertToCoreModel();

            }

            return displayRule;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.Forms.DisplayRule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            // Missing collections are created first so there is a target to fill. Existing
            // instances are reused, so anything bound to them keeps the same object.
            if (this.Conditions == null) { this.Conditions = new ConditionCollection(); }
            this.Conditions.ConvertFromCoreModel(coreModelObject.Conditions);
            if (this.DisplaySettings == null) { this.DisplaySettings = new DisplaySettingCollection(); }
            this.DisplaySettings.ConvertFromCoreModel(coreModelObject.DisplaySettings);
            if (this.DisplaySettingsFalse == null) { this.DisplaySettingsFalse = new DisplaySettingCollection(); }
            // After this line RuleData is never null. If the core object has no RuleData, an empty
            // Rule (or the previous one, unchanged) remains.
            if (this.RuleData == null) { RuleData = new Rule(); }
            if (coreModelObject.RuleData != null) this.RuleData.ConvertFromCoreModel(coreModelObject.RuleData);
            this.DisplaySettingsFalse.ConvertFromCoreModel(coreModelObject.DisplaySettingsFalse);
        }

        /// <summary>
        /// Method that invokes the PropertyChanged EventHandler and registers the PropertyChanged variable
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local guards against a subscriber being removed between the
            // null check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// Collection class for DisplayRule Collection
    /// </summary>
    [CollectionDataContract(Name = "DisplayRuleCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DisplayRuleCollection : BaseCollection<DisplayRule, CoreModel.Forms.DisplayRule>
    {

    }
}
