/*
 * Keeps a list of State objects. It can load them from "stateinfo" elements, write them out inside
 * a "states" element, flag a state whose restart node restarts itself, and compare the list with
 * another by state name. ConvertFromXml appends a new State for each matching element. It uses
 * IsSpaImport to decide whether business-event data is read as well. ConvertToXml relies on
 * State.ConvertToXml, and CompareWith relies on State.CompareWith. Both depend on the shared
 * XmlData being overwritten by every nested call.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.States
{
    /// <summary>
    /// Represents a list of states
    /// </summary>
    [CollectionDataContract]
    public class StateCollection : BaseCollection<State>, IXmlConvertible
    {
        #region Properties

        /// <summary>
        /// Set this before ConvertFromXml. When it is true, the reader also loads bameventid,
        /// bameventidentifier and baminitparams. When it is false, those parts of the action keep
        /// the defaults that StateAction sets up.
        /// </summary>
        public bool IsSpaImport { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts the given XML representation of a State to an actual State object
        /// </summary>
        /// <param name="xmlData">
        /// The XML data to convert into an artifact.
        /// </param>
        /// <param name="converterFilter">
        /// Optional argument to filter the conversion operation.
        /// </param>
        /// <returns>
        /// The converted object.
        /// </returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            // The relative path selects only "stateinfo" children of xmlData.XmlNode. Existing
            // items are not cleared, so loading twice appends the states twice.
            XPathNodeIterator statesCollection = xmlData.XmlNode.Select(@"stateinfo");
            while (statesCollection.MoveNext())
            {
                var state = new State();

                // SelectSingleNode returns null when an element is missing, so "statename",
                // "percent", "action", "cnjprocessid" and "restartnodeid" must be present in each
                // stateinfo.
                XPathNavigator stateName = statesCollection.Current.SelectSingleNode("statename");
                state.Identity = new StateIdentity();
                state.Identity.Name = stateName.Value;

                XPathNavigator percentage = statesCollection.Current.SelectSingleNode("percent");
                // The text must parse as a short (-32768 to 32767) in invariant culture. For
                // example, "75" becomes 75, while "40000" overflows.
                state.Percentage = Convert.ToInt16(percentage.Value, System.Globalization.CultureInfo.InvariantCulture);

                // The StateAction the constructor created is replaced with a fresh one, which has
                // the same defaults, before any action field is read.
                state.Action = new StateAction();

                XPathNavigator actionType = statesCollection.Current.SelectSingleNode("action");
                // ValueAsInt parses the text as an integer. The cast to StateActionType does not
                // check the value against the enum.
                state.Action.ActionType = (StateActionType)actionType.ValueAsInt;

                XPathNavigator actionID = statesCollection.Current.SelectSingleNode("cnjprocessid");
                // An empty process id means the state has no create-job action. Job type,
                // reference type, variable and parameters then keep their defaults, for example
                // ReferenceType 0 and an empty parameter collection.
                if (!string.IsNullOrEmpty(actionID.Value))
                {
                    XPathNavigator createJobType = statesCollection.Current.SelectSingleNode("jobtype");
                    state.Action.CreateJobType = (CreateJobType)createJobType.ValueAsInt;

                    XPathNavigator refType = statesCollection.Current.SelectSingleNode("reftype");
                    state.Action.ReferenceType = (short)refType.ValueAsInt;

                    state.Action.CreateJobProcess = new ProcessIdentity();
                    state.Action.CreateJobProcess.Id = actionID.Value;

                    var stateVariableID = statesCollection.Current.SelectSingleNode("varid");
                    // SelectedVariable comes from StateAction's initializer, and only its Id is
                    // set here.
                    state.Action.SelectedVariable.Id = stateVariableID.Value;

                    // Note that this is the Create Job Initialization Param's Mappings
                    XPathNavigator createJobInitParams = statesCollection.Current.SelectSingleNode("cnjinitparams");
                    // An element's Value is the joined text of all its descendants. A
                    // "cnjinitparams" element whose children hold no text therefore leaves the
                    // default empty collection.
                    if (!string.IsNullOrEmpty(createJobInitParams.Value))
                    {
                        state.Action.CreateJobInitParameters = new VariableMappingCollection();
                        XPathNodeIterator createJobInitParamNodes = createJobInitParams.Select("cnjinitparam");

                        // In each "cnjinitparam", "cnjvarid" becomes the target variable id and
                        // "statevarid" becomes the source variable id.
                        while (createJobInitParamNodes.MoveNext())
                        {
                            var variableMapping = new VariableMapping();

                            var targetVariable = createJobInitParamNodes.Current.SelectSingleNode("cnjvarid");
                            variableMapping.TargetVariable = new VariableSummary();
                            variableMapping.TargetVariable.Identity = new VariableIdentity();
                            variableMapping.TargetVariable.Identity.Id = targetVariable.Value;

                            var sourceVariable = createJobInitParamNodes.Current.SelectSingleNode("statevarid");
                            variableMapping.SourceVariable = new VariableSummary();
                            variableMapping.SourceVariable.Identity = new VariableIdentity();
                            variableMapping.SourceVariable.Identity.Id = sourceVariable.Value;

                            state.Action.CreateJobInitParameters.Add(variableMapping);
                        }
                    }
                }
                if (IsSpaImport)
                {
                    XPathNavigator actionCatID = statesCollection.Current.SelectSingleNode("bameventid");
                    // EventDefinition is only replaced when the id has text. Otherwise it keeps
                    // whatever BusinessEvent created.
                    if (!string.IsNullOrEmpty(actionCatID.Value))
                    {
                        state.Action.BusinessEvent.EventDefinition = new EventDefinition();
                        state.Action.BusinessEvent.EventDefinition.Id = actionCatID.Value;
                    }

                    var actionEventIdentifier = statesCollection.Current.SelectSingleNode("bameventidentifier");
                    if (!string.IsNullOrEmpty(actionEventIdentifier.Value))
                    {
                        state.Action.BusinessEvent.EventIdentifier = new VariableIdentity();
                        state.Action.BusinessEvent.EventIdentifier.Id = actionEventIdentifier.Value;
                    }

                    // Note that this is the BAM Initialization Param's Mappings
                    var xpBAMInitParams = statesCollection.Current.SelectSingleNode("baminitparams");
                    if (!string.IsNullOrEmpty(xpBAMInitParams.Value))
                    {
                        state.Action.EventProcessInitParameters = new EventDefinitionDataMappingCollection();
                        XPathNodeIterator BAMInitParamNodes = xpBAMInitParams.Select("baminitparam");

                        while (BAMInitParamNodes.MoveNext())
                        {
                            var eventDefinitionDataMapping = new EventDefinitionDataMapping();

                            var targetDataField = BAMInitParamNodes.Current.SelectSingleNode("bamvarid");
                            eventDefinitionDataMapping.TargetDataField = new EventDefinitionData();
                            eventDefinitionDataMapping.TargetDataField.Id = targetDataField.Value;

                            var dataType = BAMInitParamNodes.Current.SelectSingleNode("bamvartype");

                            // Enum.TryParse accepts an enum name or a numeric string. Text it
                            // cannot parse leaves ProcessDataType at the value EventDefinitionData
                            // starts with.
                            if (!string.IsNullOrEmpty(dataType.Value) && Enum.TryParse(dataType.Value, out ProcessDataType processDataType))
                            {
                                eventDefinitionDataMapping.TargetDataField.ProcessDataType = processDataType;
                            }

                            var statevarid = BAMInitParamNodes.Current.SelectSingleNode("statevarid");
                            eventDefinitionDataMapping.SourceVariable = new VariableSummary();
                            eventDefinitionDataMapping.SourceVariable.Identity = new VariableIdentity
                            {
                                Id = statevarid.Value
                            };

                            state.Action.EventProcessInitParameters.Add(eventDefinitionDataMapping);
                        }
                    }

                }

                XPathNavigator restartAtNode = statesCollection.Current.SelectSingleNode("restartnodeid");
                short value = 0;
                // Text that fits in a short is normalized by the round trip, so "007" becomes "7".
                // Anything else, such as "40000" or text that is not a number, is passed to
                // XmlConverter.ConvertInvalidFormattedXmlIfRequired instead.
                if (short.TryParse(restartAtNode.Value, out value))
                {
                    state.Action.RestartAtNodeAsString = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    state.Action.RestartAtNodeAsString = XmlConverter.ConvertInvalidFormattedXmlIfRequired(restartAtNode.Value);
                }
                Add(state);
            }

            // The loaded states land in this collection itself, so the return value is always
            // null.
            return null;
        }

        /// <summary>
        /// Converts a state collection to xml
        /// </summary>
        /// <param name="existingXmlData">
        /// The resulting XML
        /// </param>
        /// <param name="options">
        /// options important to the convertion (like what level of detail)
        /// </param>
        /// <returns>
        /// the XML representation of the state collection
        /// </returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // An empty collection yields an empty "states" element.
            XmlElement root = existingXmlData.Document.CreateElement("states");

            foreach (State state in this)
            {
                // State.ConvertToXml overwrites existingXmlData.Xml, so its result is appended at
                // once, before the next state runs.
                root.InnerXml += state.ConvertToXml(existingXmlData, options).Xml;
            }
            // This overwrites the Xml left by the last state with the complete "states" element.
            existingXmlData.Xml = root.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Validate the state collection to ensure that a node within a given state does not restart at itself
        /// </summary>
        /// <param name="errorsList"> List of errors</param>
        /// <returns>True or False</returns>
        public bool Validate(ArrayList errorsList)
        {
            ArgumentValidator.ValidateForNotNull("error list", errorsList);

            // Make sure that no node restarts at itself
            State stateWhereNodeRestartsAtItself = this.FirstOrDefault(x => x.Action.RestartAtNode != null && x.Action.RestartAtNode.ProcessIdentity != null &&
                                                                    x.Action.RestartAtNode.ParentNode != null && 
                                                                    x.Action.RestartAtNode.ProcessIdentity.Id == x.Action.RestartAtNode.ParentNode.ProcessIdentity.Id);
            // Only the first offending state is reported, so errorsList gains at most one message
            // per call.
            if ( stateWhereNodeRestartsAtItself != null)
            {
                string strErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidJobStateDefinition);
                errorsList.Add(strErrorMessage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compare the state collection with a given state collection and generate the comparison details.
        /// </summary>
        /// <param name="statesToBeComparedWith">states collection which needs to be compared with right side states collection</param>
        /// <returns>Comparison details in a collection</returns>
        public ArtefactCompareResult CompareWith(StateCollection statesToBeComparedWith, double version, double versionToBeComparedWith)
        {
            // This collection is the left side and statesToBeComparedWith is the right side.
            // States are paired by exact, case-sensitive name match.
            ArgumentValidator.ValidateForNotNull("statesToBeComparedWith", statesToBeComparedWith);

            var compareStateResult = new ArtefactCompareResult();
            compareStateResult.Grouping = ProcessCompareResultGrouping.States;

            foreach (State oState in this)
            {
                // If several right-side states share a name, only the first one is paired.
                State equalStateOnTheRightSide = statesToBeComparedWith.FirstOrDefault(a => a.Identity.Name == oState.Identity.Name);

                if (equalStateOnTheRightSide != null)
                {
                    compareStateResult.ChildArtefacts.Add(oState.CompareWith(equalStateOnTheRightSide, version, versionToBeComparedWith, false));
                }
                else
                {
                    // A left-only name already present in the results is not added again. Such a
                    // state is reported through CompareWith(null, …, true), which gives Added when
                    // version exceeds versionToBeComparedWith and Removed otherwise.
                    if (compareStateResult.ChildArtefacts.Any(a => a.PropertyName == oState.Identity.Name) != true)
                        compareStateResult.ChildArtefacts.Add(oState.CompareWith(null, version, versionToBeComparedWith, true));
                }

            }
            // Any right-side name still missing from the results exists only on the right. With
            // version 5 against 4, a right-only state is reported as Removed, while a left-only
            // one was reported as Added.
            foreach (State oState in statesToBeComparedWith)
            {
                if (compareStateResult.ChildArtefacts.Any(a => a.PropertyName == oState.Identity.Name) != true)
                    compareStateResult.ChildArtefacts.Add(oState.CompareWith(null, version, versionToBeComparedWith, false));
            }

            return compareStateResult;

        }

        #endregion
    }
}
