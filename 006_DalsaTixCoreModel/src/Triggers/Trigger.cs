/*
 * Turns a trigger into a "bpescalation" XML fragment for export. ConvertToXml builds every element
 * from existingXmlData.Document and fills the escalation time and tolerance one way for activity
 * triggers and another for the rest. For JobDuration triggers it also writes a text description of
 * TargetDuration. It then stores the fragment's markup in existingXmlData.Xml and returns that
 * same object. Initialize runs in the constructor and again before deserialization, so every
 * trigger starts with a new TriggerIdentity and IsActivityTrigger set to false.
 */
using System;
using System.Globalization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Triggers
{
    [DataContract(Name = "TriggerType", Namespace = CoreNamespace.CoreDataContractNamespace)]
    public class Trigger
    {
        public Trigger()
        {
            // Gives a new trigger a non-null Identity.
            this.Initialize();
        }

        [DataMember(Name = "Identity", Order = 1, EmitDefaultValue = false)]
        public TriggerIdentity Identity { get; set; }

        [DataMember(Name = "TriggerType", Order = 2, EmitDefaultValue = false)]
        public TriggerType TriggerType { get; set; }

        [DataMember(Name = "TargetDuration", Order = 3, EmitDefaultValue = false)]
        public Duration TargetDuration { get; set; }

        [DataMember(Name = "Tolerance", Order = 4, EmitDefaultValue = false)]
        public int Tolerance { get; set; }

        [DataMember(Name = "ExceptionMap", Order = 5, EmitDefaultValue = false)]
        public ProcessIdentity ExceptionMap { get; set; }

        // DynamicVariableValueDueDate - renamed to - MonitoringDueDate(DFAP-11207) as applicable for Activity Monitoring and Process Volume Monitoring as well 
        [DataMember(Name = "MonitoringDueDate", Order = 6)]
        public DateTime MonitoringDueDate { get; set; }

        // During runtime, when we create new process triggers (to be converted into activity trigger) we need to pass the TimeInSeconds
        // sent by VD depending upon the mode of Monitoring selected (daily or incremental)
        [DataMember(Name = "TimeInSeconds", Order = 7)]
        public int TimeInSeconds { get; set; }

        [DataMember(Name = "AlertTaskDetails", Order = 8)]
        public AlertTaskDetails AlertTaskDetails { get; set; }        

        // DFAP-24144
        // This field is used as part of process export logic as we have currently two different formats of export file (Trigger with in activity)
        // as well as (ProcessTriggers / Trigger) so based on this flag(when value is true) we do the operations in order
        // to fetch or create new latest XML Trigger in activity map context.
        public bool IsActivityTrigger { get; set; }

        /// <summary>
        /// options is cast to ProcessExportOptions only when TriggerType is JobDuration, and then
        /// it must be that type and not null. TargetDuration goes to Duration.ConvertIntoSeconds,
        /// which validates it as not null, on the activity path and for JobDuration.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // Children are appended in this order: time, map id, node id, map name, alert task
            // data if present, then type and tolerance for non-activity triggers, then self-doc.
            XmlElement activityMapIDElement = existingXmlData.Document.CreateElement("bpescalation");

            #region Creating Monitoring Attributes

            XmlElement durationElement = existingXmlData.Document.CreateElement("bpescalationtime");
            activityMapIDElement.AppendChild(durationElement);

            XmlElement exceptionMapIdElement = existingXmlData.Document.CreateElement("bpescalationmapid");
            XmlElement exceptionMapNameElement = existingXmlData.Document.CreateElement("bpescalationmapname");
            // The map id and name elements are appended even when ExceptionMap is null; they are
            // then left empty.
            if (this.ExceptionMap != null)
            {
                exceptionMapIdElement.InnerText = this.ExceptionMap.Id;
                exceptionMapNameElement.InnerText = this.ExceptionMap.Name;
            }
            activityMapIDElement.AppendChild(exceptionMapIdElement);

            // the exception canvas will always be at node zero.
            XmlElement exceptionMapStartNodeName = existingXmlData.Document.CreateElement("bpescalationnodeid");
            exceptionMapStartNodeName.InnerText = "0";
            activityMapIDElement.AppendChild(exceptionMapStartNodeName);

            // The name element is created earlier but appended only now, so it follows the node id
            // element.
            activityMapIDElement.AppendChild(exceptionMapNameElement);

            XmlElement escalationAlertTaskDataElement = existingXmlData.Document.CreateElement("bpescalationalerttaskdata");

            XmlData alertTaskData = new XmlData();
            if (this.AlertTaskDetails != null)
            {
                // The nested XML goes in as InnerText, so it is written as escaped text rather
                // than as child elements. The element is left out entirely when AlertTaskDetails
                // is null.
                escalationAlertTaskDataElement.InnerText = this.AlertTaskDetails.ConvertToXml(alertTaskData).Xml;
                activityMapIDElement.AppendChild(escalationAlertTaskDataElement);
            }

            if (!this.IsActivityTrigger)
            {
                XmlElement triggerTypeElement = existingXmlData.Document.CreateElement("bpescalationtype");
                // The type is written as its numeric Int16 value, not as its name.
                triggerTypeElement.InnerText = Convert.ToString((Int16)this.TriggerType, CultureInfo.InvariantCulture);

                XmlElement toleranceElement = existingXmlData.Document.CreateElement("bpescalationtolerance");
                // For JobDuration, Tolerance becomes the escalation time and the tolerance is "0";
                // otherwise the reverse. Example: Tolerance 300 with JobDuration gives time "300"
                // and tolerance "0".
                if (this.TriggerType == TriggerType.JobDuration)
                {
                    durationElement.InnerText = Convert.ToString(this.Tolerance, CultureInfo.InvariantCulture);
                    toleranceElement.InnerText = "0";
                }
                else
                {
                    durationElement.InnerText = "0";
                    toleranceElement.InnerText = Convert.ToString(this.Tolerance, CultureInfo.InvariantCulture);
                }

                activityMapIDElement.AppendChild(triggerTypeElement);
                activityMapIDElement.AppendChild(toleranceElement);
            }
            else
            {
                // Activity triggers get the signed total seconds here and no type or tolerance
                // elements. Example: Negative set, 1 day 2 hours gives 86400 + 7200 = 93600,
                // written as "-93600".
                durationElement.InnerText = Convert.ToString(Duration.ConvertIntoSeconds(this.TargetDuration, true), CultureInfo.InvariantCulture);
            }

            // The self-doc element is always appended, but it stays empty unless TriggerType is
            // JobDuration.
            XmlElement selfdocElement = existingXmlData.Document.CreateElement("bpescaltionselfdoc");
            if (this.TriggerType == TriggerType.JobDuration)
            {
                // The sign comes from the Negative flag. A zero-length duration gets no prefix
                // even when Negative is set, because 0 negated is still 0.
                Int32 seconds = Duration.ConvertIntoSeconds(this.TargetDuration, true);

                // ProcessDocument selects the @Days@-style placeholder tokens; otherwise the units
                // are written as plain English words.
                if (((ProcessExportOptions)options).ProcessDocument)
                {
                    if (seconds < 0)
                    {
                        // The fields are printed unsigned after the prefix. Example: Negative, 0d
                        // 1h 30m 0s gives "(-) 0 @Days@ 1 @Hours@ 30 @Mins@ 0 @Secs@".
                        selfdocElement.InnerText = String.Format(CultureInfo.InvariantCulture, "(-) {0} @Days@ {1} @Hours@ {2} @Mins@ {3} @Secs@", this.TargetDuration.Days, this.TargetDuration.Hours, this.TargetDuration.Minutes, this.TargetDuration.Seconds);
                    }
                    else if (seconds > 0)
                    {
                        selfdocElement.InnerText = String.Format(CultureInfo.InvariantCulture, "(+) {0} @Days@ {1} @Hours@ {2} @Mins@ {3} @Secs@", this.TargetDuration.Days, this.TargetDuration.Hours, this.TargetDuration.Minutes, this.TargetDuration.Seconds);
                    }
                    else
                    {
                        selfdocElement.InnerText = String.Format(CultureInfo.InvariantCulture, "{0} @Days@ {1} @Hours@ {2} @Mins@ {3} @Secs@", this.TargetDuration.Days, this.TargetDuration.Hours, this.TargetDuration.Minutes, this.TargetDuration.Seconds);
                    }
                }
                else
                {
                    if (seconds < 0)
                    {
                        // Same sign rule as the token format. Example: 2d 0h 0m 5s, not negative,
                        // gives "(+) 2 day(s),0 hour(s),0 minute(s),5 second(s)" on the next
                        // branch.
                        selfdocElement.InnerText = String.Format(CultureInfo.InvariantCulture, "(-) {0} day(s),{1} hour(s),{2} minute(s),{3} second(s)", this.TargetDuration.Days, this.TargetDuration.Hours, this.TargetDuration.Minutes, this.TargetDuration.Seconds);
                    }
                    else if (seconds > 0)
                    {
                        selfdocElement.InnerText = String.Format(CultureInfo.InvariantCulture, "(+) {0} day(s),{1} hour(s),{2} minute(s),{3} second(s)", this.TargetDuration.Days, this.TargetDuration.Hours, this.TargetDuration.Minutes, this.TargetDuration.Seconds);
                    }
                    else
                    {
                        selfdocElement.InnerText = String.Format(CultureInfo.InvariantCulture, "{0} day(s),{1} hour(s),{2} minute(s),{3} second(s)", this.TargetDuration.Days, this.TargetDuration.Hours, this.TargetDuration.Minutes, this.TargetDuration.Seconds);
                    }
                }
            }

            activityMapIDElement.AppendChild(selfdocElement);

            #endregion

            // Overwrites any Xml the caller had in existingXmlData. The root element is never
            // attached to the document; only its markup is kept.
            existingXmlData.Xml = activityMapIDElement.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Initializes the class
        /// </summary>
        private void Initialize()
        {
            this.Identity = new TriggerIdentity();
            // IsActivityTrigger has no DataMember, so it is not serialized. Because
            // OnDeserializing calls this method, a deserialized trigger always reads false until a
            // caller sets it.
            this.IsActivityTrigger = false;
        }

        /// <summary>
        /// Executes before the object is deserialized.
        /// </summary>
        /// <param name="context">Describes the source and destination of a given serialized stream, and provides an additional caller-defined context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // initialise values
            this.Initialize();
        }
    }
}
