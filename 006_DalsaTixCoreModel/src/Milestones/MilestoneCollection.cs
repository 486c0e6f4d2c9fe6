/*
 * Holds a process's milestones and moves them to and from XML. ConvertFromXml reads each milestone
 * element, with its relative milestone, state, target times and escalation triggers, and appends
 * it here. ConvertToXml wraps each milestone's own XML fragment in one milestones element.
 * FindMilestone and FindRelativeMilestone search by name, ignoring case. CompareWith pairs
 * milestones of two collections by exact name and gathers the per-milestone results under one
 * Milestones grouping.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Milestones
{
    /// <summary>
    /// Contains the collection of milestones of a process.
    /// </summary>
    [CollectionDataContract]
    public class MilestoneCollection : BaseCollection<Milestone>, IXmlConvertible
    {
        #region IXmlConvertible Members

        /// <summary>
        /// Converts from xml to the object.
        /// </summary>
        /// <param name="xmlData">Xml contents.</param>
        /// <param name="converterFilter">For example, expose only the given (e.g. save to) objects in the converter.</param>
        /// <returns></returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            // Only milestone elements directly under the given node are read; each becomes one
            // Milestone appended after any items already present.
            XPathNodeIterator xpathNodeIterator = xmlData.XmlNode.Select("milestone");
            while (xpathNodeIterator.MoveNext())
            {
               var milestone = new Milestone();
                milestone.Identity = new MilestoneIdentity();
                XPathNavigator milestoneNameNav = xpathNodeIterator.Current.SelectSingleNode("milestonename");
                // No null check here, so each milestone element is expected to carry
                // milestonename.
                milestone.Identity.Name = milestoneNameNav.Value;

                XPathNavigator milestoneTargetDateVarNav = xpathNodeIterator.Current.SelectSingleNode("milestonedatevar");
                // The duration variable is set only when milestonedatevar holds text; otherwise
                // TargetDurationVariable keeps what the new Milestone gave it.
                if (milestoneTargetDateVarNav != null && !string.IsNullOrEmpty(milestoneTargetDateVarNav.Value))
                {
                    milestone.TargetDurationVariable = new Variables.VariableIdentity();
                    milestone.TargetDurationVariable.Id = milestoneTargetDateVarNav.Value;
                }

                XPathNavigator milestoneRelativeInfoNav = xpathNodeIterator.Current.SelectSingleNode("milestonerelativeinfo");
                // A summary is always attached, and Relative turns true only for a non-empty
                // milestonerelativeinfo, so a non-null RelativeToMilestone alone does not mean the
                // milestone is relative.
                milestone.RelativeToMilestone = new MilestoneSummary();
                if (milestoneRelativeInfoNav != null && !string.IsNullOrEmpty(milestoneRelativeInfoNav.Value))
                {
                    milestone.RelativeToMilestone.Identity.Name = milestoneRelativeInfoNav.Value;
                    milestone.Relative = true;
                }

                XPathNavigator milestoneRelativeScopeNav = xpathNodeIterator.Current.SelectSingleNode("milestonerelativescope");
                // Parsed with invariant culture and stored whether or not a relative name was
                // found; milestonerelativescope must be present and hold a valid short.
                milestone.RelativeToMilestone.Scope = Convert.ToInt16(milestoneRelativeScopeNav.Value, CultureInfo.InvariantCulture);

                XPathNavigator milestoneRelativeTimeNav = xpathNodeIterator.Current.SelectSingleNode("milestonerelativetime");
                // The relative time is read as an integer number of seconds and converted by
                // Duration.ConvertFromSeconds; milestonetime below is read the same way.
                milestone.RelativeDuration = Duration.ConvertFromSeconds(milestoneRelativeTimeNav.ValueAsInt);

                XPathNavigator milestoneStateNav = xpathNodeIterator.Current.SelectSingleNode("milestonestate");
                // Same pattern as the relative milestone: a StateSummary is always created, and
                // its name and scope are filled only from non-empty elements.
                milestone.State = new States.StateSummary();
                if (milestoneStateNav != null && !string.IsNullOrEmpty(milestoneStateNav.Value))
                {
                    milestone.State.Identity.Name = milestoneStateNav.Value;
                }

                XPathNavigator milestoneStateScopeNav = xpathNodeIterator.Current.SelectSingleNode("milestonestatescope");
                if (milestoneStateScopeNav != null && !string.IsNullOrEmpty(milestoneStateScopeNav.Value))
                {
                    milestone.State.Scope = Convert.ToInt16(milestoneStateScopeNav.Value, CultureInfo.InvariantCulture);
                }

                XPathNavigator milestoneTimeNav = xpathNodeIterator.Current.SelectSingleNode("milestonetime");
                milestone.TargetDuration = Targets.Duration.ConvertFromSeconds(milestoneTimeNav.ValueAsInt);

                XPathNavigator milestoneNegativeNav = xpathNodeIterator.Current.SelectSingleNode("milestonetimeneg");
                // The sign comes from its own boolean element, and UseNegative is copied from it
                // so both flags agree after loading.
                milestone.TargetDuration.Negative = milestoneNegativeNav.ValueAsBoolean;
                milestone.TargetDuration.UseNegative = milestone.TargetDuration.Negative;
                XPathNavigator milestoneUpdateTargetNav = xpathNodeIterator.Current.SelectSingleNode("milestoneupdatetarget");

                // Optional element: when it is absent, UpdateTargetDateOnRelativeCompletion keeps
                // its default.
                if (milestoneUpdateTargetNav != null)
                {
                    milestone.UpdateTargetDateOnRelativeCompletion = milestoneUpdateTargetNav.ValueAsBoolean;
                }

                XPathNavigator escalationRootNav = xpathNodeIterator.Current.SelectSingleNode("bpescalations");
                // A new TriggerCollection is built only when bpescalations has text content;
                // otherwise Triggers is left as the new Milestone set it.
                if (escalationRootNav != null && !string.IsNullOrEmpty(escalationRootNav.Value))
                {
                    XPathNodeIterator triggerIterator = escalationRootNav.Select("bpescalation");

                    milestone.Triggers = new TriggerCollection();
                    short fakeTriggerId = 1;
                    while (triggerIterator.MoveNext())
                    {
                        var trigger = new Trigger();
                        trigger.ExceptionMap = new ProcessIdentity();

                        XPathNavigator mapIdNav = triggerIterator.Current.SelectSingleNode("bpescalationmapid");
                        trigger.ExceptionMap.Id = mapIdNav.Value;
                        XPathNavigator mapNameNav = triggerIterator.Current.SelectSingleNode("bpescalationmapname");
                        trigger.ExceptionMap.Name = mapNameNav.Value;

                        XPathNavigator alertTaskDataNav = triggerIterator.Current.SelectSingleNode("bpescalationalerttaskdata");
                        if (!string.IsNullOrEmpty(alertTaskDataNav.Value))
                        {
                            // The element's text is itself serialized XML, which XmlConverter
                            // turns into AlertTaskDetails.
                            trigger.AlertTaskDetails = (AlertTaskDetails)XmlConverter.ConvertFromXml(alertTaskDataNav.Value, typeof(AlertTaskDetails));
                        }

                        // fakeTriggerId advances only when an id is missing. For example, with
                        // three escalations where only the second carries id 7, the ids become 1,
                        // 7 and 2.
                        XPathNavigator bpEscalationId = triggerIterator.Current.SelectSingleNode("bpescalationtriggerid");
                        if (bpEscalationId != null)
                        {
                            trigger.Identity.Id = Convert.ToInt16(bpEscalationId.Value, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            trigger.Identity.Id = fakeTriggerId++;
                        }

                        XPathNavigator trgdAfterNav = triggerIterator.Current.SelectSingleNode("bpescalationtime");
                        trigger.TargetDuration = Targets.Duration.ConvertFromSeconds(trgdAfterNav.ValueAsInt);

                        milestone.Triggers.Add(trigger);
                    }
                }

                Add(milestone);
            }

            // Always returns null; the result is the milestones appended to this collection.
            return null;
        }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="existingXmlData">Import xml data.</param>
        /// <param name="options">For example, expose only the given (e.g. save to) objects in the converter.</param>
        /// <returns></returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);


            // Fragments are appended in collection order, and then existingXmlData.Xml is replaced
            // by the wrapper, which overwrites any Xml it held. An empty collection yields an
            // empty milestones element.
            var milestonesNode = existingXmlData.Document.CreateElement("milestones");
            foreach (var milestone in this)
            {
                milestonesNode.InnerXml += milestone.ConvertToXml(existingXmlData, options).Xml;
            }
            existingXmlData.Xml = milestonesNode.OuterXml;

            return existingXmlData;
        }
        #endregion IXmlConvertible Members

        #region Milestone functions

        /// <summary>
        /// Find the specified milestone by name
        /// </summary>
        /// <param name="milestoneName">Name of the milestone.</param>
        /// <returns></returns>
        public Milestone FindMilestone(string milestoneName)
        {
            foreach (var milestone in this)
            {
                // First ordinal case-insensitive match wins; null when none matches.
                if (string.Compare(milestoneName, milestone.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return milestone;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Find the specified milestone by name
        /// </summary>
        /// <param name="milestoneName">Name of the milestone.</param>
        /// <returns></returns>
        public MilestoneSummary FindRelativeMilestone(string milestoneName)
        {
            foreach (var milestone in this)
            {
                // Searches the relative-to summaries rather than the milestones' own names, and
                // returns the first summary naming milestoneName, ignoring case.
                if (milestone.RelativeToMilestone != null && string.Compare(milestoneName, milestone.RelativeToMilestone.Identity.Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return milestone.RelativeToMilestone;
                }
            }

            return null;
        }
        #endregion

        #region Comparison

        public ArtefactCompareResult CompareWith(MilestoneCollection milestonesToBeComparedWith, double version, double versionToBeComparedWith)
        {
            ArgumentValidator.ValidateForNotNull("milestonesToBeComparedWith", milestonesToBeComparedWith);

            var mileStoneComparisonResults = new ArtefactCompareResult()
            {
                Grouping = ProcessCompareResultGrouping.Milestones
            };

            // A milestone with a partner is compared with populateLeftsideValue false. One without
            // a partner is compared with null and populateLeftsideValue true, unless a result with
            // its name as PropertyName already exists.
            foreach (var milestone in this)
            {
                // Exact, case-sensitive name equality, unlike FindMilestone.
                var milestoneToBeComparedWith = milestonesToBeComparedWith.FirstOrDefault(a => a.Identity.Name == milestone.Identity.Name);
                if (milestoneToBeComparedWith != null)
                {
                    mileStoneComparisonResults.ChildArtefacts.Add(milestone.CompareWith(milestoneToBeComparedWith, version, versionToBeComparedWith, populateLeftsideValue: false));
                }
                else if (!mileStoneComparisonResults.ChildArtefacts.Any(a => a.PropertyName == milestone.Identity.Name))
                {
                    //not already picked up and without a match in the other collection
                    mileStoneComparisonResults.ChildArtefacts.Add(milestone.CompareWith(null, version, versionToBeComparedWith, populateLeftsideValue: true));
                }
            }

            //milestones of the other collection that have no result yet
            foreach (var milestone in milestonesToBeComparedWith)
            {
                // Results are matched by PropertyName against the name. For example, with this {A,
                // B} and the other {B, C}, A gets a left-only entry and B a paired one in the
                // first loop, and only C is added here.
                if (!mileStoneComparisonResults.ChildArtefacts.Any(a => a.PropertyName == milestone.Identity.Name))
                {
                    mileStoneComparisonResults.ChildArtefacts.Add(milestone.CompareWith(null, version, versionToBeComparedWith, populateLeftsideValue: false));
                }
            }

            // ChildArtefacts hold results in the order added: this collection's milestones first,
            // then the other collection's leftovers.
            return mileStoneComparisonResults;
        }

        #endregion
    }
}
