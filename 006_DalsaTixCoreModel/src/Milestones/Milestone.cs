/*
 * Holds one milestone of a process: its identity, a target given as a fixed duration, a duration
 * variable or an offset from another milestone, the state it is tied to, and its escalation
 * triggers. The constructor and deserialization both run Initialize, so the identity, variable,
 * relative duration, state, relative milestone and trigger list start as new empty objects.
 * ConvertToXml reads these members, along with the DurationType code derived from them, to build a
 * milestone element. It stores that element's markup in the given XmlData and returns it.
 * CompareWith fills a status and the state names of both sides for a version comparison of two
 * milestones.
 */
#region using

using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Compare;
using System;
using System.Linq;
using Galtarix.CEBPM.DataLayer;
#endregion

namespace DalsaTix.Core.Model.Milestones
{
    /// <summary>
    /// Members marked DataMember travel through the data contract serializer; DurationType has no
    /// DataMember and is recomputed from Relative and TargetDurationVariable on every read.
    /// </summary>
    [DataContract]
    public class Milestone
    {
        #region constructors and destructors

        /// <summary>
        /// Runs Initialize so a new instance starts with empty child objects instead of nulls;
        /// TargetDuration, Relative and UpdateTargetDateOnRelativeCompletion keep their language
        /// defaults.
        /// </summary>
        public Milestone()
        {
            Initialize();
        }

        #endregion

        #region properties

        /// <summary>
        /// Its Name is written as milestonename by ConvertToXml and becomes PropertyName in every
        /// CompareWith result.
        /// </summary>
        [DataMember]
        public MilestoneIdentity Identity { get; set; }

        /// <summary>
        /// Fixed target; converted to seconds for milestonetime on every export, spelled out as
        /// days, hours, minutes and seconds for timeofmilestone when the milestone is neither
        /// relative nor variable-driven, and its Negative flag fills milestonetimeneg.
        /// </summary>
        [DataMember]
        public Duration TargetDuration { get; set; }

        /// <summary>
        /// Counts as set only when its Id is non-blank, which makes DurationType 1 and the exported
        /// type Dynamic; a whitespace-only Id is treated like no variable.
        /// </summary>
        [DataMember]
        public VariableIdentity TargetDurationVariable { get; set; }

        /// <summary>
        /// When true, DurationType is 2 whatever the variable holds, milestonetimeneg takes the
        /// RelativeDuration sign, and the export text describes an offset.
        /// </summary>
        [DataMember]
        public bool Relative { get; set; }

        /// <summary>
        /// Its name, scope and the RelativeDuration in seconds are exported whenever this is
        /// non-null, even if Relative is false.
        /// </summary>
        [DataMember]
        public MilestoneSummary RelativeToMilestone { get; set; }

        /// <summary>
        /// Offset from RelativeToMilestone; its Negative flag picks the minus or the unsigned form
        /// of the offset text.
        /// </summary>
        [DataMember]
        public Duration RelativeDuration { get; set; }

        /// <summary>
        /// Exported with its scope only when both it and its Identity are set; CompareWith reports
        /// its Identity name.
        /// </summary>
        [DataMember]
        public StateSummary State { get; set; }

        /// <summary>
        /// Each trigger becomes one bpescalation child in collection order; the export loop needs a
        /// non-null collection, which Initialize supplies.
        /// </summary>
        [DataMember]
        public TriggerCollection Triggers { get; set; }

        /// <summary>
        /// Precedence is Relative first, then a non-blank variable id, else a plain duration.
        /// Example: Relative false with TargetDurationVariable.Id X1 gives 1, while an Id of two
        /// spaces gives 0, and Relative true gives 2 in either case.
        /// </summary>
        public short DurationType
        {
            get
            {
                int value = 0;

                if (Relative)
                {
                    value = 2;
                }
                else
                {
                    if (TargetDurationVariable != null && !string.IsNullOrWhiteSpace(TargetDurationVariable.Id))
                    {
                        value = 1;
                    }
                }

                // Narrowing to short cannot overflow because only 0, 1 or 2 can reach here.
                return Convert.ToInt16(value);
            }
        }

        /// <summary>
        /// Written as milestoneupdatetarget, 1 for true and 0 for false; nothing else in this class
        /// reads it.
        /// </summary>
        [DataMember]
        public bool UpdateTargetDateOnRelativeCompletion { get; set;}

        #endregion

        #region public functions

        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Argument checks run before any element is built.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);
           
            // Children are appended in a fixed order that sets the exported layout; several
            // elements are created early but appended later so the branches below can fill them
            // first.
            XmlElement milestoneXml = existingXmlData.Document.CreateElement("milestone");            

            XmlElement milestoneName = existingXmlData.Document.CreateElement("milestonename");
            milestoneName.InnerText = this.Identity.Name;
            milestoneXml.AppendChild(milestoneName);

            XmlElement milestonetimeneg = existingXmlData.Document.CreateElement("milestonetimeneg");
            // Sign of TargetDuration, true as 1 and false as 0. It is overwritten with the
            // RelativeDuration sign when the milestone is Relative and RelativeToMilestone is present.
            milestonetimeneg.InnerText = Convert.ToInt16(TargetDuration.Negative, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            milestoneXml.AppendChild(milestonetimeneg);

            // Stays empty without a variable; Initialize normally assigns one, so its Id, which
            // may be null, is what gets written.
            XmlElement milestonedatevar = existingXmlData.Document.CreateElement("milestonedatevar");

            if (this.TargetDurationVariable != null)
            {
                milestonedatevar.InnerText = this.TargetDurationVariable.Id;
            }

            milestoneXml.AppendChild(milestonedatevar);

            // The scope and time elements default to 0 and are created here so the relative block
            // can overwrite them, but they are appended only after milestonedurationtype and
            // milestonerelativeind.
            XmlElement milestonerelativeinfo = existingXmlData.Document.CreateElement("milestonerelativeinfo");
            XmlElement milestonerelativescope = existingXmlData.Document.CreateElement("milestonerelativescope");
            XmlElement milestonerelativetime = existingXmlData.Document.CreateElement("milestonerelativetime");
            milestonerelativescope.InnerText = "0";
            milestonerelativetime.InnerText = "0";

            // Initialize assigns a MilestoneSummary, so unless a caller sets this to null the
            // block runs and writes relative scope and seconds even for milestones that are not
            // relative.
            if (this.RelativeToMilestone != null)
            {
                milestonerelativeinfo.InnerText = this.RelativeToMilestone.Identity.Name;
                milestonerelativescope.InnerText = Convert.ToString(this.RelativeToMilestone.Scope, CultureInfo.InvariantCulture);
                milestonerelativetime.InnerText = Duration.ConvertIntoSeconds(this.RelativeDuration, true).ToString(CultureInfo.InvariantCulture);
                if (this.Relative)
                {
                    milestonetimeneg.InnerText = Convert.ToInt16(this.RelativeDuration.Negative, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                }
            }
            // Only the relative milestone name goes in here; its scope and time are appended
            // further down.
            milestoneXml.AppendChild(milestonerelativeinfo);

            XmlElement milestonestate = existingXmlData.Document.CreateElement("milestonestate");
            XmlElement milestonestatescope = existingXmlData.Document.CreateElement("milestonestatescope");
            milestonestatescope.InnerText = "0";

            // Both State and its Identity must be non-null; otherwise milestonestate stays empty
            // and the scope stays 0.
            if (this.State != null && this.State.Identity != null)
            {
                milestonestate.InnerText = this.State.Identity.Name;
                milestonestatescope.InnerText = Convert.ToString(this.State.Scope, CultureInfo.InvariantCulture);
            }

            milestoneXml.AppendChild(milestonestate);

            XmlElement milestonedurationtype = existingXmlData.Document.CreateElement("milestonedurationtype");
            milestonedurationtype.InnerText = (DurationType).ToString(CultureInfo.InvariantCulture);
            milestoneXml.AppendChild(milestonedurationtype);

            // Same element object as milestonerelativetime, appended here for the first time, so
            // it follows milestonedurationtype.
            XmlElement milestonerelativetimeduration = milestonerelativetime;
            milestoneXml.AppendChild(milestonerelativetimeduration);

            XmlElement milestonetime = existingXmlData.Document.CreateElement("milestonetime");
            // Written for every milestone type, including relative and variable-driven ones.
            milestonetime.InnerText = Duration.ConvertIntoSeconds(TargetDuration, true).ToString(CultureInfo.InvariantCulture);
            milestoneXml.AppendChild(milestonetime);

            XmlElement milestonerelativeind = existingXmlData.Document.CreateElement("milestonerelativeind");
            // Convert.ToInt16 on a bool yields 1 for true and 0 for false.
            milestonerelativeind.InnerText = Convert.ToInt16(this.Relative, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            milestoneXml.AppendChild(milestonerelativeind);

            // Appended late so they follow milestonerelativeind while keeping the values set in
            // the relative and state blocks.
            milestoneXml.AppendChild(milestonerelativescope);
            milestoneXml.AppendChild(milestonestatescope);

            XmlElement milestonetypeinString = existingXmlData.Document.CreateElement("milestonetypeinstring");
            XmlElement timeOfMilestone = existingXmlData.Document.CreateElement("timeofmilestone");
            // Throws InvalidCastException if options is any other type.
            ProcessExportOptions exportOptions = (ProcessExportOptions)options;
                        
            // Both branches cover the same three cases in the same order as DurationType,
            // differing only in wording; this one uses @...@ tokens in place of words.
            if (exportOptions.ProcessDocument)
            {
                if (Relative)
                {
                    milestonetypeinString.InnerText = "@Relative@";
                    if (this.RelativeDuration.Negative)
                    {
                        // Example: a negative offset with Days 1, Hours 2, Minutes 3 and Seconds 4
                        // gives @OffsetsBy@ (-) 1 @Days@ 2 @Hours@ 3 @Mins@ 4 @Secs@.
                        timeOfMilestone.InnerText = string.Format(CultureInfo.InvariantCulture, "@OffsetsBy@ (-) {0} @Days@ {1} @Hours@ {2} @Mins@ {3} @Secs@",
                                                                  this.RelativeDuration.Days, this.RelativeDuration.Hours, this.RelativeDuration.Minutes, this.RelativeDuration.Seconds);
                    }
                    else
                    {
                        // The positive form keeps two spaces where the minus marker would be.
                        timeOfMilestone.InnerText = string.Format(CultureInfo.InvariantCulture, "@OffsetsBy@  {0} @Days@ {1} @Hours@ {2} @Mins@ {3} @Secs@",
                                                                  this.RelativeDuration.Days, this.RelativeDuration.Hours, this.RelativeDuration.Minutes, this.RelativeDuration.Seconds);
                    }
                }
                else if (this.TargetDurationVariable != null && !string.IsNullOrWhiteSpace(this.TargetDurationVariable.Id))
                {
                    milestonetypeinString.InnerText = "@Dynamic@";
                    // The variable id is appended as is.
                    timeOfMilestone.InnerText = "@Dynamic@, @TakenFrom@ " + this.TargetDurationVariable.Id;
                }
                else
                {
                    milestonetypeinString.InnerText = "@Duration@";
                    timeOfMilestone.InnerText = string.Format(CultureInfo.InvariantCulture, "{0} @Days@ {1} @Hours@ {2} @Mins@ {3} @Secs@",
                                                              this.TargetDuration.Days, this.TargetDuration.Hours, this.TargetDuration.Minutes, this.TargetDuration.Seconds);
                }
            }
            else
            {
                // Plain-text versions of the branches above. Example: a positive offset of 0 days,
                // 4 hours, 30 minutes and 0 seconds reads offsets by  0 : 4 : 30 : 0.
                if (this.Relative)
                {
                    milestonetypeinString.InnerText = "Relative";
                    if (this.RelativeDuration.Negative)
                    {
                        timeOfMilestone.InnerText = string.Format(CultureInfo.InvariantCulture, "offsets by - {0} : {1} : {2} : {3}",
                                                                  this.RelativeDuration.Days, this.RelativeDuration.Hours, this.RelativeDuration.Minutes, this.RelativeDuration.Seconds);
                    }
                    else
                    {
                        timeOfMilestone.InnerText = string.Format(CultureInfo.InvariantCulture, "offsets by  {0} : {1} : {2} : {3}",
                                                                  this.RelativeDuration.Days, this.RelativeDuration.Hours, this.RelativeDuration.Minutes, this.RelativeDuration.Seconds);
                    }
                }
                else if (this.TargetDurationVariable != null && !string.IsNullOrWhiteSpace(this.TargetDurationVariable.Id))
                {
                    milestonetypeinString.InnerText = "Dynamic";
                    timeOfMilestone.InnerText = "Dynamic, taken from " + this.TargetDurationVariable.Id;
                }
                else
                {
                    milestonetypeinString.InnerText = "Duration";
                    // Example: 2 days and 6 hours gives 2 : 6 : 0 : 0.
                    timeOfMilestone.InnerText = string.Format(CultureInfo.InvariantCulture, "{0} : {1} : {2} : {3}",
                                                              this.TargetDuration.Days, this.TargetDuration.Hours, this.TargetDuration.Minutes, this.TargetDuration.Seconds);
                }
            } 

            milestoneXml.AppendChild(milestonetypeinString);
            milestoneXml.AppendChild(timeOfMilestone);

            // Receives one bpescalation per trigger; with no triggers it is written empty.
            XmlElement bpescalations = existingXmlData.Document.CreateElement("bpescalations");

            foreach (var currentTrigger in Triggers)
            {
                XmlElement bpescalation = existingXmlData.Document.CreateElement("bpescalation");

                XmlElement bpescalationtime = existingXmlData.Document.CreateElement("bpescalationtime");
                // Trigger offset in seconds from Duration.ConvertIntoSeconds, formatted with the
                // invariant culture.
                bpescalationtime.InnerText = Convert.ToString(Duration.ConvertIntoSeconds(currentTrigger.TargetDuration,true), CultureInfo.InvariantCulture);
                bpescalation.AppendChild(bpescalationtime);

                // The element named bpescalationmapid gets the exception map Id, and the later one
                // named bpescalationmapname gets its Name; both stay empty when the trigger has no
                // map.
                XmlElement bpescalationmapname = existingXmlData.Document.CreateElement("bpescalationmapid");
                if (currentTrigger.ExceptionMap != null)
                {
                   bpescalationmapname.InnerText = currentTrigger.ExceptionMap.Id;
                }
                bpescalation.AppendChild(bpescalationmapname);
                
                XmlElement bpescalationnodeid = existingXmlData.Document.CreateElement("bpescalationnodeid");
                // Always written as 0.
                bpescalationnodeid.InnerText = "0";
                bpescalation.AppendChild(bpescalationnodeid);

                XmlElement bpescalationtriggerid = existingXmlData.Document.CreateElement("bpescalationtriggerid");
                // Reads Identity.Id, so every trigger needs a non-null Identity.
                bpescalationtriggerid.InnerText = Convert.ToString(currentTrigger.Identity.Id, CultureInfo.InvariantCulture);
                bpescalation.AppendChild(bpescalationtriggerid);

                XmlElement bpescalationmapid = existingXmlData.Document.CreateElement("bpescalationmapname");
                if (currentTrigger.ExceptionMap != null)
                {
                    bpescalationmapid.InnerText = currentTrigger.ExceptionMap.Name;
                }
                bpescalation.AppendChild(bpescalationmapid);

                XmlElement bpescalationalerttaskdata = existingXmlData.Document.CreateElement("bpescalationalerttaskdata");
                // A new XmlData per trigger keeps the alert task output apart from
                // existingXmlData.
                XmlData alertData = new XmlData();

                if (currentTrigger.AlertTaskDetails != null)
                {
                    // The alert task markup is assigned through InnerText, so it is stored as
                    // escaped text inside bpescalationalerttaskdata, not as child elements.
                    string alertTaskResult = currentTrigger.AlertTaskDetails.ConvertToXml(alertData).Xml;
                    bpescalationalerttaskdata.InnerText = alertTaskResult;
                }
                bpescalation.AppendChild(bpescalationalerttaskdata);

                XmlElement bpescaltionselfdoc = existingXmlData.Document.CreateElement("bpescaltionselfdoc");
                // The sign of this seconds value, not a Negative flag, picks the (-), (+) or
                // unsigned prefix; the day, hour, minute and second parts are printed as stored.
                int duration = Duration.ConvertIntoSeconds(currentTrigger.TargetDuration, true);

                if (exportOptions.ProcessDocument)
                {
                    if (duration < 0)
                    {
                        // Example: a negative seconds value with parts 0, 0, 1 and 30 gives (-) 0
                        // @Days@ 0 @Hours@ 1 @Mins@ 30 @Secs@.
                        bpescaltionselfdoc.InnerText = string.Format(CultureInfo.InvariantCulture, "(-) {0} @Days@ {1} @Hours@ {2} @Mins@ {3} @Secs@",
                                                                     currentTrigger.TargetDuration.Days, currentTrigger.TargetDuration.Hours, currentTrigger.TargetDuration.Minutes, currentTrigger.TargetDuration.Seconds);
                    }
                    else if (duration > 0)
                    {
                        bpescaltionselfdoc.InnerText = string.Format(CultureInfo.InvariantCulture, "(+) {0} @Days@ {1} @Hours@ {2} @Mins@ {3} @Secs@",
                                                                     currentTrigger.TargetDuration.Days, currentTrigger.TargetDuration.Hours, currentTrigger.TargetDuration.Minutes, currentTrigger.TargetDuration.Seconds);
                    }
                    else
                    {
                        // A total of zero seconds gets no sign marker.
                        bpescaltionselfdoc.InnerText = string.Format(CultureInfo.InvariantCulture, "{0} @Days@ {1} @Hours@ {2} @Mins@ {3} @Secs@",
                                                                    currentTrigger.TargetDuration.Days, currentTrigger.TargetDuration.Hours, currentTrigger.TargetDuration.Minutes, currentTrigger.TargetDuration.Seconds);
                    }
                }
                else
                {
                    if (duration < 0)
                    {
                        bpescaltionselfdoc.InnerText = string.Format(CultureInfo.InvariantCulture, "(-) {0} day(s),{1} hour(s),{2} minute(s),{3} second(s)",
                                                                     currentTrigger.TargetDuration.Days, currentTrigger.TargetDuration.Hours, currentTrigger.TargetDuration.Minutes, currentTrigger.TargetDuration.Seconds);
                    }
                    else if (duration > 0)
                    {
                        // Example: parts 1, 0, 15 and 0 with a positive total give (+) 1 day(s),0
                        // hour(s),15 minute(s),0 second(s).
                        bpescaltionselfdoc.InnerText = string.Format(CultureInfo.InvariantCulture, "(+) {0} day(s),{1} hour(s),{2} minute(s),{3} second(s)",
                                                                     currentTrigger.TargetDuration.Days, currentTrigger.TargetDuration.Hours, currentTrigger.TargetDuration.Minutes, currentTrigger.TargetDuration.Seconds);
                    }
                    else
                    {
                        bpescaltionselfdoc.InnerText = string.Format(CultureInfo.InvariantCulture, "{0} day(s),{1} hour(s),{2} minute(s),{3} second(s)",
                                                                    currentTrigger.TargetDuration.Days, currentTrigger.TargetDuration.Hours, currentTrigger.TargetDuration.Minutes, currentTrigger.TargetDuration.Seconds);
                    }
                }
                bpescalation.AppendChild(bpescaltionselfdoc);
                bpescalations.AppendChild(bpescalation);
            }
            milestoneXml.AppendChild(bpescalations);

            XmlElement milestoneUpdateTarget = existingXmlData.Document.CreateElement("milestoneupdatetarget");            
            milestoneUpdateTarget.InnerText = Convert.ToInt16(UpdateTargetDateOnRelativeCompletion, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);            
            milestoneXml.AppendChild(milestoneUpdateTarget);

            // Only the serialized string is kept, and any earlier Xml value in existingXmlData is
            // replaced.
            existingXmlData.Xml = milestoneXml.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Compares this milestone with its counterpart from another version. A null counterpart
        /// means the milestone exists on one side only, and version, versionToCompareWith and
        /// populateLeftsideValue decide between Added and Removed. PropertyName is this milestone's
        /// name in every case.
        /// </summary>
        public ChildArtefactCompareResult CompareWith(Milestone milestoneToBeCompared, double version, double versionToCompareWith, bool populateLeftsideValue)
        {
            ChildArtefactCompareResult result = new ChildArtefactCompareResult();

            if (milestoneToBeCompared != null)
            {
                bool isChanged = false;

                // A false result from JsonConverter.CompareComplexValues on the two milestones
                // marks the result Changed; it records nothing about which member differed.
                if (!JsonConverter.CompareComplexValues(this, milestoneToBeCompared))
                {
                    isChanged = true;
                }

                if (isChanged)
                {
                    result.Status = ArtefactCompareResultStatus.Changed;
                }
                else
                {
                    result.Status = ArtefactCompareResultStatus.Same;
                }
                result.PropertyName = this.Identity.Name;
                // A null State shows as an empty string; otherwise State.Identity.Name is read.
                result.LeftsideValue = this.State == null ? string.Empty : this.State.Identity.Name;
                result.RightsideValue = milestoneToBeCompared.State == null ? string.Empty : milestoneToBeCompared.State.Identity.Name;
            }
            else
            {
                // Example: populateLeftsideValue true with version 3 and versionToCompareWith 2
                // gives Added, and with populateLeftsideValue false the same versions give
                // Removed. Equal versions fall to the else branches, giving Removed and Added
                // respectively.
                if (populateLeftsideValue)
                {
                    if (version > versionToCompareWith)
                    {
                        result.Status = ArtefactCompareResultStatus.Added;
                    }
                    else
                    {
                        result.Status = ArtefactCompareResultStatus.Removed;
                    }
                }
                else
                {
                    if (version > versionToCompareWith)
                    {
                        result.Status = ArtefactCompareResultStatus.Removed;
                    }
                    else
                    {
                        result.Status = ArtefactCompareResultStatus.Added;
                    }
                }

                result.PropertyName = this.Identity.Name;
                // The state name goes on the side this milestone belongs to, and the other side is
                // left empty.
                if (populateLeftsideValue)
                {
                    result.LeftsideValue = this.State == null ? string.Empty : this.State.Identity.Name;
                    result.RightsideValue = string.Empty;
                }
                else
                {
                    result.LeftsideValue = string.Empty;
                    result.RightsideValue = this.State == null ? string.Empty : this.State.Identity.Name;
                }
            }

            return result;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Gives each reference member except TargetDuration a new empty object; runs from both the
        /// constructor and OnDeserializing.
        /// </summary>
        private void Initialize()
        {
            Identity = new MilestoneIdentity();
            Triggers = new TriggerCollection();
            TargetDurationVariable = new VariableIdentity();
            
            // An empty Id on the new variable identity is turned into null, so an unset id is
            // always null here.
            if (string.IsNullOrEmpty(TargetDurationVariable.Id))
            {
                TargetDurationVariable.Id = null;
            }
            RelativeDuration = new Duration();
            State = new StateSummary();
            RelativeToMilestone = new MilestoneSummary();
        }

        /// <summary>
        /// The data contract serializer does not run constructors, so this callback runs Initialize
        /// before members are read; members missing from the payload then keep empty defaults
        /// instead of null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
