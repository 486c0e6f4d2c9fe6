using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// <para>Business Rule Class defines the structure for storing/retrieving business rules saved in the database to/from the application.</para>
    /// <para>The class is composed of:</para>
    /// <para>1. BusinessRuleIdentity – This sub class defines the Business Rule’s Unique ID, Name and Version.</para>
    /// <para>2. BusinessRuleData – This sub class defines the complete Rule Data as XML string. This includes the Conditions and Outcomes for the Business Rule. </para>
    /// </summary>
    [DataContract]
    public class BusinessRule
    {
        #region Member Variables

        /// <summary>
        /// Stores the BusinessRuleIdentity.
        /// </summary>
        private BusinessRuleIdentity identity;

        /// <summary>
        /// Stores the Business Rule description.
        /// </summary>
        private string description = String.Empty;

        /// <summary>
        /// Stores the released Business Rule data.
        /// </summary>
        private BusinessRuleData ruleData;

        /// <summary>
        /// Stores the work in progress Business Rule data.
        /// </summary>
        private BusinessRuleData ruleDataWip;

        /// <summary>
        /// The user who last modified this rule.
        /// </summary>
        private string lastModifiedUser = String.Empty;

        /// <summary>
        /// The last time this rule was modified.
        /// </summary>
        private DateTime lastModifiedDate;

        /// <summary>
        /// Stores the current lock status.
        /// </summary>
        bool isInUse;

        /// <summary>
        /// The current view for the rule, Released/WIP.
        /// </summary>
        RuleStatus currentRuleView;

        /// <summary>
        /// Current type of Rule.
        /// </summary>
        RuleType ruletype;

        /// <summary>
        /// Flag to indicate if the business rule is flagged for release.
        /// </summary>
        private bool flaggedForRelease = false;

        /// <summary>
        /// Flag to indicate if it's the latest version or not.
        /// </summary>
        private bool latestVersion = false;

        /// <summary>
        /// Category identity of the item the business rule belongs to.
        /// </summary>
        private CategoryIdentity categoryIdentity = null;

        /// <summary>
        /// The process identity of the item the business rule belongs to.
        /// </summary>
        private ProcessIdentity processIdentity;

        /// <summary>
        /// The version of the business rule data.
        /// </summary>
        private double version;
        /// <summary>
        /// Stores the lastmodifiedusername
        /// </summary>
        private string lastModifiedUserName = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BusinessRule()
        {
            // Initialize gives every reference member a non-null default, so a new rule can be
            // exported or copied before any property is set.
            Initialize();
        }

        /// <summary>
        /// Creates a copy of the given business rule.
        /// </summary>
        /// <param name="businessRule">Business Rule to be cloned.</param>
        public BusinessRule(BusinessRule businessRule)
        {
            // Fresh instances are created before the null check, so a copy made from a null source
            // still has non-null identity, data, category and process members.
            Identity = new BusinessRuleIdentity();
            ReleaseRuleData = new BusinessRuleData();
            WIPRuleData = new BusinessRuleData();
            CategoryIdentity = new CategoryIdentity();
            ProcessIdentity = new ProcessIdentity();

            if (businessRule != null)
            {
                // Reading the source Id can start the server lookup in BusinessRuleIdentity.Id
                // when that Id is empty and a Name is set.
                Identity.Id = businessRule.Identity.Id;
                Identity.Name = businessRule.Identity.Name;
                Identity.Version = businessRule.Identity.Version;
                Description = businessRule.Description;
                Version = businessRule.Version;
                FlaggedForRelease = businessRule.FlaggedForRelease;
                LatestVersion = businessRule.LatestVersion;

                // CopyRuleData copies by an XML round trip, so the copy and the source do not
                // share rule data objects. A null source stays null.
                ReleaseRuleData = CopyRuleData(businessRule.ReleaseRuleData);
                WIPRuleData = CopyRuleData(businessRule.WIPRuleData);

                LastModifiedDate = businessRule.LastModifiedDate;
                LastModifiedUser = businessRule.LastModifiedUser;
                LastModifiedUserName = businessRule.LastModifiedUserName;
                IsRuleInUse = businessRule.IsRuleInUse;
                
                // These assignments replace the fresh instances created above with the source's
                // own members.
                categoryIdentity = businessRule.categoryIdentity;
                RuleType = businessRule.RuleType;
                processIdentity = businessRule.processIdentity;
                CurrentRuleView = businessRule.CurrentRuleView;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Stores the identity of the Business Rule.
        /// </summary>
        [DataMember]
        public BusinessRuleIdentity Identity
        {
            get
            {
                return identity;
            }

            set
            {
                identity = value;
            }
        }

        [DataMember]
        public bool LatestVersion
        {
            get
            {
                return latestVersion;
            }

            set
            {
                latestVersion = value;
            }
        }

        [DataMember]
        public double Version
        {
            get
            {
                return version;
            }

            set
            {
                version = value;
            }
        }

        [DataMember]
        public ProcessIdentity ProcessIdentity
        {
            get
            {
                return processIdentity;
            }
            set
            {
                processIdentity = value;
            }
        }

        [DataMember]
        public RuleType RuleType
        {
            get
            {
                return ruletype;
            }
            set
            {
                ruletype = value;
            }
        }

        /// <summary>
        /// Category identity of the item the business rule belongs to.
        /// </summary>
        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get
            {
                return categoryIdentity;
            }
            set
            {
                categoryIdentity = value;
            }
        }

        [DataMember]
        public string LastModifiedUserName
        {
            get
            {
                return lastModifiedUserName;
            }

            set
            {
                lastModifiedUserName = value;
            }
        }
        /// <summary>
        /// Flag to indicate if the business rule is flagged for release.
        /// </summary>
        [DataMember]
        public bool FlaggedForRelease
        {
            get
            {
                return flaggedForRelease;
            }

            set
            {
                flaggedForRelease = value;
            }
        }

        /// <summary>
        /// initially returns released rule data and 
        /// if we need to get wip rule data it will sets corresponding rule data 
        /// </summary>
        [DataMember]
        public RuleStatus CurrentRuleView
        {
            get
            {
                return currentRuleView;
            }

            set
            {
                currentRuleView = value;
            }
        }
        
        /// <summary>
        ///  Stores the Current Lock Status of the Rule
        /// </summary>
        [DataMember]
        public bool IsRuleInUse
        {
            get
            {
                return isInUse;
            }

            set
            {
                isInUse = value;
            }
        }

        /// <summary>
        /// Stores the Business Rule modified user.
        /// </summary>
        [DataMember]
        public string LastModifiedUser
        {
            get
            {
                return lastModifiedUser;
            }

            set
            {
                lastModifiedUser = value;
            }
        }

        /// <summary>
        /// Stores Business Rule modified date.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate
        {
            get
            {
                return lastModifiedDate;
            }

            set
            {
                lastModifiedDate = value;
            }
        }

        /// <summary>
        /// Stores the ruleDataWip.
        /// </summary>
        [DataMember]
        public BusinessRuleData WIPRuleData
        {
            get
            {
                return ruleDataWip;
            }

            set
            {
                ruleDataWip = value;
            }
        }
        
        /// <summary>
        /// Stores the ruleData.
        /// </summary>
        [DataMember]
        public BusinessRuleData ReleaseRuleData
        {
            get
            {
                return ruleData;
            }

            set
            {
                ruleData = value;
            }
        }
        /// <summary>
        /// Stores the Business Rule description.
        /// </summary>
        [DataMember]
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        /// <summary>
        /// The rule data for the current rule view, Released or WorkInProgress.
        /// </summary>
        [DataMember]
        public BusinessRuleData Rule
        {
            get
            {
                BusinessRuleData tempRuleData = null;
                // Only Released and WorkInProgress are mapped. For any other view the getter
                // returns null and the setter below stores nothing.
                switch (CurrentRuleView)
                {
                    case RuleStatus.Released:
                        tempRuleData = ruleData;
                        break;

                    case RuleStatus.WorkInProgress:
                        tempRuleData = ruleDataWip;
                        break;
                }

                return tempRuleData;
            }

            set
            {
                switch (CurrentRuleView)
                {
                    case RuleStatus.Released:
                        ruleData = value;
                        break;

                    case RuleStatus.WorkInProgress:
                        ruleDataWip = value;
                        break;
                }
            }
        }

        /// <summary>
        /// XML for the Released Rule Data. This can be used to preserve business data.
        /// </summary>
        [DataMember]
        public string ReleasedRuleDataXml { get; set; }

        /// <summary>
        /// The resource identity that has a lock against this rule.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// The source control status of the rule.
        /// </summary>
        [DataMember]
        public SourceControlItemStatus SourceControlStatus { get; set; }

        /// <summary>
        /// Indicates whether the node is executed in test debug.
        /// </summary>
        [DataMember]
        public bool IsNodeExecInTestDebug { get; set; }
        
        #endregion Properties

        #region Public Methods

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public bool GetRuleReleased()
        {
            // A rule counts as released only when Version is a whole number. For example, 3.0
            // gives true and 3.25 gives false, because Math.Ceiling(3.25) is 4.
            return !(Math.Ceiling(Version) > Version);
        }

        /// <summary>
        /// This returns and XML representation of the business
        /// </summary>
        /// <param name="xmlData">XmlData object to convert the Business Rule to Xml.</param>
        /// <param name="options">Converter options to use. Currently not user.</param>
        /// <returns>An Xmldata object.</returns>
        public XmlData ConvertToXml(XmlData xmlData, object options)
        {
            // options is checked for null even though nothing below reads it, so callers must pass
            // a non-null value.
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // Create BusinessRule element.
            XmlElement businessRuleElement = xmlData.Document.CreateElement("businessrule");

            // Create BusinessRuleId element.
            XmlElement businessruleid = xmlData.Document.CreateElement("businessruleid");
            // If Id is empty and Name is set, this read can make a server call through
            // BusinessRuleIdentity.Id.
            businessruleid.InnerText = Convert.ToString(Identity.Id, CultureInfo.InvariantCulture);
            businessRuleElement.AppendChild(businessruleid);

            // Create RuleVersion element.
            XmlElement businessrule_version = xmlData.Document.CreateElement("version");
            // Six fixed decimals with the invariant culture keep the separator a dot, so 1.5 is
            // written as "1.500000".
            businessrule_version.InnerText = Identity.Version.ToString(@"0.000000", CultureInfo.InvariantCulture);
            businessRuleElement.AppendChild(businessrule_version);

            // Create BusinessRuleCategoryId element.
            XmlElement categoryId = xmlData.Document.CreateElement("categoryid");
            // CategoryIdentity and ProcessIdentity must not be null here. Initialize ensures that,
            // but their setters accept null.
            categoryId.InnerText = Convert.ToString(CategoryIdentity.Id, CultureInfo.InvariantCulture);
            businessRuleElement.AppendChild(categoryId);

            // Create BusinessRuleName element.
            XmlElement businessruleName = xmlData.Document.CreateElement("businessrulename");
            businessruleName.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
            businessRuleElement.AppendChild(businessruleName);
           
            // Create BusinessRuleDescription element.
            XmlElement businessruleDescription = xmlData.Document.CreateElement("businessruledescription");
            businessruleDescription.InnerText = Convert.ToString(Description, CultureInfo.InvariantCulture);
            businessRuleElement.AppendChild(businessruleDescription);

            // Create RuleModifiedOn element.
            XmlElement businessruleModifiedOn = xmlData.Document.CreateElement("businessrulemodifiedon");
            businessruleModifiedOn.InnerText = VariableConverter.ConvertToUniversalTime(lastModifiedDate, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            businessRuleElement.AppendChild(businessruleModifiedOn);

            // Create RuleModifiedBY element.
            XmlElement businessruleModifiedBy = xmlData.Document.CreateElement("businessrulemodifiedby");
            businessruleModifiedBy.InnerText = Convert.ToString(LastModifiedUser, CultureInfo.InvariantCulture);
            businessRuleElement.AppendChild(businessruleModifiedBy);

            // Create RuleType element.
            XmlElement businessruleTypeElement = xmlData.Document.CreateElement("businessruletype");
            // The rule type is written as its numeric short value.
            // BusinessRuleCollection.ConvertFromXml reads it back as an int and casts it.
            businessruleTypeElement.InnerText = Convert.ToString(((short)RuleType), CultureInfo.InvariantCulture);
            businessRuleElement.AppendChild(businessruleTypeElement);

            // Create BusinessRuleProcessId element.
            XmlElement processId = xmlData.Document.CreateElement("processid");
            processId.InnerText = Convert.ToString(ProcessIdentity.Id, CultureInfo.InvariantCulture);
            businessRuleElement.AppendChild(processId);

            // Create BusinessRuleData element.
            XmlElement businessruleData = xmlData.Document.CreateElement("businessruledata");

            // Non-blank ReleasedRuleDataXml takes priority, so stored data is exported exactly as
            // given. Only when it is blank is ReleaseRuleData serialized. WIP data is never
            // exported.
            if (!String.IsNullOrWhiteSpace(ReleasedRuleDataXml)) // Null check is for backward compatibility.
            {
                // InnerText escapes the XML, so the rule data is stored as text content. On
                // import, XPathNavigator.Value returns it unescaped.
                businessruleData.InnerText = ReleasedRuleDataXml;
            }
            else
            {
                businessruleData.InnerText = XmlConverter.ConvertToXml(ReleaseRuleData);
            }

            businessRuleElement.AppendChild(businessruleData);

            xmlData.Xml = businessRuleElement.OuterXml;
            return xmlData;
        }

        /// <summary>
        /// Returns true is either Released or WIP has Business Data in the rule.
        /// </summary>
        public bool HasBusinessData()
        {
            bool hasBusinessData = false;
            if (ReleaseRuleData != null && ReleaseRuleData.BusinessData != null && ReleaseRuleData.BusinessData.Count > 0)
            {
                hasBusinessData = true;
            }

            if (WIPRuleData != null && WIPRuleData.BusinessData != null && WIPRuleData.BusinessData.Count > 0)
            {
                hasBusinessData = true;
            }

            return hasBusinessData;
        }

        #endregion

        /// <summary>
        /// A deep copy made by serializing and deserializing. It therefore also applies
        /// UpgradeBusinessRule to the copy.
        /// </summary>
        private BusinessRuleData CopyRuleData(BusinessRuleData businessruleData)
        {
            if (businessruleData != null)
            {
                string businessrulexml = SerializeBusinessRule(businessruleData);
                return DeSerializeBusinessRule(businessrulexml);
            }

            return null;
        }
        
        #region Private Methods

        /// <summary>
        /// Serialize business rule data to XML.
        /// </summary>
        /// <param name="businessRuleData">Business Rule whose data is to be serialized.</param>
        /// <returns>XML.</returns>
        private string SerializeBusinessRule(BusinessRuleData businessRuleData)
        {
            string strOutput = string.Empty;
            using (StringWriter writer = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
            {
                XmlSerializer xSerializer = new XmlSerializer(typeof(BusinessRuleData));
                xSerializer.Serialize(writer, businessRuleData);
                // This returns the text held in the writer's buffer. Because a StringWriter is
                // used, the XML declaration names UTF-16.
                strOutput = Convert.ToString(writer, CultureInfo.InvariantCulture);
            }

            return strOutput;
        }

        private BusinessRuleData DeSerializeBusinessRule(string xmlBusinessRuleData)
        {
            // Null or empty input yields an empty BusinessRuleData instead of null.
            BusinessRuleData businessRuleData = new BusinessRuleData();
            if (!string.IsNullOrEmpty(xmlBusinessRuleData))
            {
                // Deserialize the XML.
                using (StringReader reader = new StringReader(xmlBusinessRuleData))
                {
                    // WhitespaceHandling.All keeps whitespace-only text, so values made of spaces
                    // survive the round trip.
                    XmlTextReader tr = new XmlTextReader(reader) { WhitespaceHandling = WhitespaceHandling.All };
                    XmlSerializer deserializer = new XmlSerializer(typeof(BusinessRuleData));
                    businessRuleData = (BusinessRuleData)deserializer.Deserialize(tr);
                }
            }
            
            // This runs for empty input as well, on the new BusinessRuleData.
            UpgradeBusinessRule(businessRuleData);

            return businessRuleData;
        }

        /// <summary>
        /// Brings conditions stored without Sourceip into the current shape. Conditions that
        /// already have Sourceip are left alone.
        /// </summary>
        private void UpgradeBusinessRule(BusinessRuleData businessRuleData)
        {
            if (businessRuleData.Outcomes != null)
            {
                foreach (Outcome outcome in businessRuleData.Outcomes)
                {
                    if (outcome.OutcomeType == OutcomeType.Condition)
                    {
                        foreach (RuleCondition condition in outcome.Conditions)
                        {
                            if (condition.Sourceip == null)
                            {
                                condition.Sourceip = "iInput";
                                // Because Id is typed as object, XmlSerializer reads the untyped
                                // element into an XmlNode array. The first node's text becomes the
                                // string Id. Any other type here makes the cast throw.
                                condition.Id = ((XmlNode[])condition.Id)[0].InnerText;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method does the initialization of class level variables.
        /// </summary>
        private void Initialize()
        {
            description = String.Empty;
            lastModifiedUser = String.Empty;
            lastModifiedUserName = string.Empty;
            flaggedForRelease = false;
            latestVersion = false;
            isInUse = false;
            Identity = new BusinessRuleIdentity();
            ReleaseRuleData = new BusinessRuleData();
            WIPRuleData = new BusinessRuleData();
            CategoryIdentity = new CategoryIdentity();
            ProcessIdentity = new ProcessIdentity();
        }

        /// <summary>
        /// Method automatically invoked when de-serializing the object.
        /// </summary>
        /// <param name="context">Streaming Context.</param>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        
        #endregion

    }
}
