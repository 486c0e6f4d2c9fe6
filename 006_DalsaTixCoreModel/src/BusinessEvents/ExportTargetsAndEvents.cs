/*
 * Turns an event definition, an alert definition and a target definition into one
 * ExportTargetsAndEvents XML fragment and stores it as a string in the passed XmlData.
 * ConvertToXml uses xmlData.Document only to create elements; the root is never attached to that
 * document, and its OuterXml is what lands in xmlData.Xml. Each of the three parts is written only
 * when its property is non-null, in the fixed order event, alert, target. ConvertFromXml goes the
 * other way for the event and target parts only, handing the same XmlData to fresh EventDefinition
 * and TargetDefinition objects.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;

using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [DataContractAttribute]
    public class ExportTargetsAndEvents
    {
        #region Constructors

        /// <summary>
        /// Initialize is empty, so all three parts start null and ConvertToXml writes just an empty
        /// root element until one of them is assigned.
        /// </summary>
        public ExportTargetsAndEvents()
        {
            Initialize();
        }

        #endregion

        #region DataMembers

        [DataMember]
        public AlertDefinition AlertDefinitionData { get; set; }

        [DataMember]
        public EventDefinition EventDefinition { get; set; }

        [DataMember]
        public TargetDefinition TargetDefinition { get; set; }
        #endregion

        #region Public Members
        /// <summary>
        /// The bool values below are lowered with ToLowerInvariant, which is what the suppressed
        /// CA1308 rule flags.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we require lower case strings at few places")]
        public void ConvertToXml(XmlData xmlData)
        {
            // Checks xmlData up front, since its Document is needed for every element and its Xml
            // receives the result.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            XmlElement xmlExport = xmlData.Document.CreateElement("ExportTargetsAndEvents");
            // Created before the event check but appended only inside it, so with no
            // EventDefinition this element goes nowhere; the alert and target blocks create their
            // own Description elements.
            XmlElement xmlDescription = xmlData.Document.CreateElement("Description");
            // Child order inside EventDefinition is fixed: Id, Name, Description, CategoryId,
            // IsUsedByTarget, optional Data, LastModifiedDate, LastModifiedBy, LastModifiedById.
            if (EventDefinition != null)
            {
                XmlElement xmlEventDefinition = xmlData.Document.CreateElement("EventDefinition");
                xmlExport.AppendChild(xmlEventDefinition);

                XmlElement xmlId = xmlData.Document.CreateElement("Id");
                xmlId.InnerText = EventDefinition.Identity.Id;
                xmlEventDefinition.AppendChild(xmlId);

                XmlElement xmlName = xmlData.Document.CreateElement("Name");
                xmlName.InnerText = EventDefinition.Identity.Name;
                xmlEventDefinition.AppendChild(xmlName);

                // Description is always emitted and is left without text when null or empty, so
                // readers can rely on the element existing.
                xmlEventDefinition.AppendChild(xmlDescription);
                if (!String.IsNullOrEmpty(EventDefinition.Description))
                {
                    xmlDescription.InnerText = this.EventDefinition.Description;
                }

                XmlElement xmlEventCategoryId = xmlData.Document.CreateElement("CategoryId");
                xmlEventDefinition.AppendChild(xmlEventCategoryId);
                xmlEventCategoryId.InnerText = this.EventDefinition.CategoryId;

                XmlElement xmlIsUsedByTarget = xmlData.Document.CreateElement("IsUsedByTarget");
                xmlEventDefinition.AppendChild(xmlIsUsedByTarget);
                // bool.ToString gives "True" or "False"; lowering turns true into "true", the form
                // XML booleans use.
                xmlIsUsedByTarget.InnerText = this.EventDefinition.IsUsedByTarget.ToString().ToLowerInvariant();

                // Unlike Criteria below, the Data wrapper is skipped for an empty collection as
                // well as a null one, so zero items produce no Data element at all.
                if (EventDefinition.Data != null && EventDefinition.Data.Count > 0)
                {
                    XmlElement xmlEventData = xmlData.Document.CreateElement("Data");
                    xmlEventDefinition.AppendChild(xmlEventData);
                    foreach (var data in EventDefinition.Data)
                    {
                        XmlElement xmlEventDefinitionData = xmlData.Document.CreateElement("EventDefinitionData");
                        xmlEventData.AppendChild(xmlEventDefinitionData);

                        XmlElement xmlProcessDataId = xmlData.Document.CreateElement("Id");
                        xmlEventDefinitionData.AppendChild(xmlProcessDataId);
                        xmlProcessDataId.InnerText = data.Id;

                        XmlElement xmlProcessDataName = xmlData.Document.CreateElement("Name");
                        xmlEventDefinitionData.AppendChild(xmlProcessDataName);
                        xmlProcessDataName.InnerText = data.Name;

                        XmlElement xmlProcessType = xmlData.Document.CreateElement("Type");
                        xmlEventDefinitionData.AppendChild(xmlProcessType);
                        // ProcessDataType is formatted with the invariant culture so the text does
                        // not vary with the machine's locale.
                        xmlProcessType.InnerText = Convert.ToString(data.ProcessDataType, CultureInfo.InvariantCulture);
                    }
                }

                XmlElement xmlEventLastModifiedDate = xmlData.Document.CreateElement("LastModifiedDate");
                xmlEventDefinition.AppendChild(xmlEventLastModifiedDate);
                // The date goes through VariableConverter with the universal format before
                // ToString, so the written text comes from that converted value.
                xmlEventLastModifiedDate.InnerText = VariableConverter.ConvertToUniversalTime(EventDefinition.LastModifiedDate, VariableDateFormat.UniversalDateFormat).ToString();

                XmlElement xmlEventLastModifiedBy = xmlData.Document.CreateElement("LastModifiedBy");
                xmlEventDefinition.AppendChild(xmlEventLastModifiedBy);
                XmlElement xmlEventLastModifiedById = xmlData.Document.CreateElement("LastModifiedById");
                xmlEventDefinition.AppendChild(xmlEventLastModifiedById);
                // Both audit elements are always appended; they get text only when LastModifiedBy
                // is set, and both then take its Id.
                if (EventDefinition.LastModifiedBy != null)
                {
                    xmlEventLastModifiedBy.InnerText = this.EventDefinition.LastModifiedBy.Id;
                    xmlEventLastModifiedById.InnerText = this.EventDefinition.LastModifiedBy.Id;
                }
            }

            // The alert block writes Id, EventId, Name, Description, Frequency, CategoryId,
            // GeneratedSql, Function, AlertCondition, AlertValue, LastModifiedDate,
            // LastModifiedBy, LastModifiedById, CreateNewJob and ProcessId, in that order.
            if (AlertDefinitionData != null)
            {
                XmlElement xmlAlert = xmlData.Document.CreateElement("AlertDefinitionData");
                xmlExport.AppendChild(xmlAlert);

                XmlElement xmlId = xmlData.Document.CreateElement("Id");
                xmlAlert.AppendChild(xmlId);
                xmlId.InnerText = AlertDefinitionData.Id;

                XmlElement xmlEventDefinition = xmlData.Document.CreateElement("EventId");
                xmlAlert.AppendChild(xmlEventDefinition);
                // Read from EventDefinitionIdentity, which AlertDefinition creates on
                // construction, so this holds the id of the event the alert refers to.
                xmlEventDefinition.InnerText = AlertDefinitionData.EventDefinitionIdentity.Id;

                XmlElement xmlName = xmlData.Document.CreateElement("Name");
                xmlAlert.AppendChild(xmlName);
                xmlName.InnerText = AlertDefinitionData.Name;

                XmlElement xmlAlertDescription = xmlData.Document.CreateElement("Description");
                xmlAlert.AppendChild(xmlAlertDescription);
                if (!String.IsNullOrEmpty(AlertDefinitionData.Description))
                {
                    xmlAlertDescription.InnerText = AlertDefinitionData.Description;
                }

                XmlElement xmlFrequency = xmlData.Document.CreateElement("Frequency");
                xmlAlert.AppendChild(xmlFrequency);
                // Short values are formatted invariantly; a Frequency of 15 is written as "15".
                xmlFrequency.InnerText = AlertDefinitionData.Frequency.ToString(CultureInfo.InvariantCulture);

                XmlElement xmlCategoryId = xmlData.Document.CreateElement("CategoryId");
                xmlAlert.AppendChild(xmlCategoryId);
                xmlCategoryId.InnerText = AlertDefinitionData.CategoryId;


                XmlElement xmlGeneratedSql = xmlData.Document.CreateElement("GeneratedSql");
                xmlAlert.AppendChild(xmlGeneratedSql);
                // Exported as an empty element whatever AlertDefinitionData.GeneratedSql holds, so
                // no stored SQL text appears in the output.
                xmlGeneratedSql.InnerText = string.Empty;

                XmlElement xmlFunction = xmlData.Document.CreateElement("Function");
                xmlAlert.AppendChild(xmlFunction);
                xmlFunction.InnerText = AlertDefinitionData.Function.ToString(CultureInfo.InvariantCulture);

                XmlElement xmlAlertCondition = xmlData.Document.CreateElement("AlertCondition");
                xmlAlert.AppendChild(xmlAlertCondition);
                xmlAlertCondition.InnerText = AlertDefinitionData.AlertCondition;

                XmlElement xmlAlertValue = xmlData.Document.CreateElement("AlertValue");
                xmlAlert.AppendChild(xmlAlertValue);
                // AlertValue is an object, so its own ToString decides the text; a boxed 42 gives
                // "42".
                xmlAlertValue.InnerText = AlertDefinitionData.AlertValue.ToString();

                XmlElement xmlAlertLastModifiedDate = xmlData.Document.CreateElement("LastModifiedDate");
                xmlAlert.AppendChild(xmlAlertLastModifiedDate);
                xmlAlertLastModifiedDate.InnerText = VariableConverter.ConvertToUniversalTime(AlertDefinitionData.LastModifiedDate, VariableDateFormat.UniversalDateFormat).ToString();

                XmlElement xmlAlertLastModifiedBy = xmlData.Document.CreateElement("LastModifiedBy");
                xmlAlert.AppendChild(xmlAlertLastModifiedBy);
                XmlElement xmlAlertLastModifiedById = xmlData.Document.CreateElement("LastModifiedById");
                xmlAlert.AppendChild(xmlAlertLastModifiedById);
                // LastModifiedBy is a plain string here, so the same string fills both the
                // LastModifiedBy and LastModifiedById elements.
                if (AlertDefinitionData.LastModifiedBy != null)
                {
                    xmlAlertLastModifiedBy.InnerText = AlertDefinitionData.LastModifiedBy;
                    xmlAlertLastModifiedById.InnerText = AlertDefinitionData.LastModifiedBy;
                }

                XmlElement xmlCreateNewJob = xmlData.Document.CreateElement("CreateNewJob");
                xmlAlert.AppendChild(xmlCreateNewJob);
                // Same lowering as IsUsedByTarget: false becomes "false".
                xmlCreateNewJob.InnerText = AlertDefinitionData.CreateNewJob.ToString().ToLowerInvariant();

                XmlElement xmlProcessId = xmlData.Document.CreateElement("ProcessId");
                xmlAlert.AppendChild(xmlProcessId);
                xmlProcessId.InnerText = AlertDefinitionData.ProcessId;
            }

            // The target block follows the alert layout but writes TargetCondition, TargetValue
            // and FieldId in place of the alert's condition and value, and it adds a Criteria
            // list.
            if (this.TargetDefinition != null)
            {
                XmlElement xmlTarget = xmlData.Document.CreateElement("TargetDefinition");
                xmlExport.AppendChild(xmlTarget);

                XmlElement xmlTargetIdentityId = xmlData.Document.CreateElement("Id");
                xmlTarget.AppendChild(xmlTargetIdentityId);
                // Id and Name come from Identity, EventId from EventDefinitionIdentity and
                // CategoryId from CategoryIdentity, so all three nested objects must be non-null
                // when a target is present.
                xmlTargetIdentityId.InnerText = this.TargetDefinition.Identity.Id;

                XmlElement xmlTargetId = xmlData.Document.CreateElement("EventId");
                xmlTarget.AppendChild(xmlTargetId);
                xmlTargetId.InnerText = this.TargetDefinition.EventDefinitionIdentity.Id;

                XmlElement xmlTargetName = xmlData.Document.CreateElement("Name");
                xmlTarget.AppendChild(xmlTargetName);
                xmlTargetName.InnerText = this.TargetDefinition.Identity.Name;

                XmlElement xmlTargetDescription = xmlData.Document.CreateElement("Description");
                xmlTarget.AppendChild(xmlTargetDescription);
                if (!String.IsNullOrEmpty(this.TargetDefinition.Description))
                {
                    xmlTargetDescription.InnerText = this.TargetDefinition.Description;
                }

                XmlElement xmlTargetFrequency = xmlData.Document.CreateElement("Frequency");
                xmlTarget.AppendChild(xmlTargetFrequency);
                xmlTargetFrequency.InnerText = this.TargetDefinition.Frequency.ToString();

                XmlElement xmlTargetCategoryId = xmlData.Document.CreateElement("CategoryId");
                xmlTarget.AppendChild(xmlTargetCategoryId);
                xmlTargetCategoryId.InnerText = this.TargetDefinition.CategoryIdentity.Id;

                XmlElement xmlTargetGeneratedSql = xmlData.Document.CreateElement("GeneratedSql");
                xmlTarget.AppendChild(xmlTargetGeneratedSql);
                // As with the alert, the target's GeneratedSql is always exported empty.
                xmlTargetGeneratedSql.InnerText = string.Empty;

                XmlElement xmlTargetCondition = xmlData.Document.CreateElement("TargetCondition");
                xmlTarget.AppendChild(xmlTargetCondition);
                xmlTargetCondition.InnerText = this.TargetDefinition.TargetCondition;

                XmlElement xmlTargetValue = xmlData.Document.CreateElement("TargetValue");
                xmlTarget.AppendChild(xmlTargetValue);
                xmlTargetValue.InnerText = this.TargetDefinition.TargetValue.ToString();

                XmlElement xmlTargetFieldId = xmlData.Document.CreateElement("FieldId");
                xmlTarget.AppendChild(xmlTargetFieldId);
                xmlTargetFieldId.InnerText = this.TargetDefinition.FieldId;

                XmlElement xmlTargetFunction = xmlData.Document.CreateElement("Function");
                xmlTarget.AppendChild(xmlTargetFunction);
                xmlTargetFunction.InnerText = Convert.ToString(this.TargetDefinition.Function, CultureInfo.InvariantCulture);

                // A non-null Criteria always yields a Criteria element, even when it holds no
                // entries, while null yields none.
                if (this.TargetDefinition.Criteria != null)
                {
                    XmlElement xmlCriteria = xmlData.Document.CreateElement("Criteria");
                    xmlTarget.AppendChild(xmlCriteria);
                    // Each entry becomes a TargetDefinitionCriteria element with Id, DataId,
                    // Function, Operator and Value; Function and Operator go through
                    // Convert.ToString with the invariant culture.
                    foreach (TargetDefinitionCriteria criteria in this.TargetDefinition.Criteria)
                    {
                        XmlElement xmlTargetDefinitionCriteria = xmlData.Document.CreateElement("TargetDefinitionCriteria");
                        xmlCriteria.AppendChild(xmlTargetDefinitionCriteria);
                        XmlElement xmlId = xmlData.Document.CreateElement("Id");
                        xmlTargetDefinitionCriteria.AppendChild(xmlId);
                        xmlId.InnerText = criteria.Id;

                        XmlElement xmlDataId = xmlData.Document.CreateElement("DataId");
                        xmlTargetDefinitionCriteria.AppendChild(xmlDataId);
                        xmlDataId.InnerText = criteria.DataId;

                        XmlElement xmlFunction = xmlData.Document.CreateElement("Function");
                        xmlTargetDefinitionCriteria.AppendChild(xmlFunction);
                        xmlFunction.InnerText = Convert.ToString(criteria.Function, CultureInfo.InvariantCulture);

                        XmlElement xmlOperator = xmlData.Document.CreateElement("Operator");
                        xmlTargetDefinitionCriteria.AppendChild(xmlOperator);
                        xmlOperator.InnerText = Convert.ToString(criteria.Operator, CultureInfo.InvariantCulture);

                        XmlElement xmlValue = xmlData.Document.CreateElement("Value");
                        xmlTargetDefinitionCriteria.AppendChild(xmlValue);
                        // The Value element is kept even for a null value, so every criterion has
                        // the same five children.
                        if (criteria.Value != null)
                        {
                            xmlValue.InnerText = criteria.Value.ToString();
                        }
                    }
                }
                XmlElement xmlTargetLastModifiedDate = xmlData.Document.CreateElement("LastModifiedDate");
                xmlTarget.AppendChild(xmlTargetLastModifiedDate);
                xmlTargetLastModifiedDate.InnerText = VariableConverter.ConvertToUniversalTime(this.TargetDefinition.LastModifiedDate, VariableDateFormat.UniversalDateFormat).ToString();

                XmlElement xmlTargetLastModifiedBy = xmlData.Document.CreateElement("LastModifiedBy");
                xmlTarget.AppendChild(xmlTargetLastModifiedBy);
                XmlElement xmlTargetLastModifiedById = xmlData.Document.CreateElement("LastModifiedById");
                xmlTarget.AppendChild(xmlTargetLastModifiedById);
                // As with the alert, the LastModifiedBy string fills both audit elements, and both
                // stay empty when it is null.
                if (this.TargetDefinition.LastModifiedBy != null)
                {
                    xmlTargetLastModifiedBy.InnerText = this.TargetDefinition.LastModifiedBy;
                    xmlTargetLastModifiedById.InnerText = this.TargetDefinition.LastModifiedBy;
                }

            }
            // The result is taken as a string; the root built above is never attached to
            // xmlData.Document, so the document itself is left as it was.
            xmlData.Xml = xmlExport.OuterXml;
        }
        /// <summary>
        /// Rebuilds only the event and target parts, replacing any existing objects;
        /// AlertDefinitionData is not read here and keeps its previous value.
        /// </summary>
        public void ConvertFromXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            this.EventDefinition = new EventDefinition();
            // Both objects read the same XmlData; how each finds its data inside it is left to
            // those classes.
            this.EventDefinition.ConvertFromXml(xmlData);
            this.TargetDefinition = new TargetDefinition();
            this.TargetDefinition.ConvertFromXml(xmlData);
        }
        #endregion

        #region Private members

        /// <summary>
        /// Nothing is pre-created here, so after construction or deserialization the three parts
        /// stay null until set.
        /// </summary>
        private void Initialize()
        {

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
