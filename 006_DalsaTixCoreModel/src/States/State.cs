/*
 * Holds one job state: its identity, a percentage, a scope and the action it carries. ConvertToXml
 * turns the state into a single "stateinfo" element. CompareWith reports how it differs from
 * another state, using the private AreStatesEqual for the field-by-field check. Initialize creates
 * Identity and Action. The constructor calls it, and so does the OnDeserializing hook, which runs
 * before a data-contract deserializer fills the members. As a result, ConvertToXml and
 * AreStatesEqual can reach into Identity and Action without first creating them.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.States
{
    /// <summary>
    /// Base class to represent a Job State
    /// </summary>
    [DataContract]
    public class State
    {
        #region Constructor
        /// <summary>
        /// Calling Initialize here means a new state always starts with a non-null Identity and
        /// Action.
        /// </summary>
        public State()
        {
            Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Identity.Name is the key StateCollection uses to pair states across two collections. It
        /// is also written to the "statename" element.
        /// </summary>
        [DataMember]
        public StateIdentity Identity { get; set; }
        /// <summary>
        /// Percentage is the only value placed in the left and right sides of a compare result,
        /// whichever field actually differs.
        /// </summary>
        [DataMember]
        public short Percentage { get; set; }
        [DataMember]
        public StateAction Action { get; set; }
        /// <summary>
        /// Scope is not written by ConvertToXml and is not checked by AreStatesEqual. Two states
        /// that differ only in Scope therefore compare as Same.
        /// </summary>
        [DataMember]
        public short Scope { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Converts the state to XML
        /// </summary>
        /// <param name="existingXmlData">The resulting XML, if null a new XmlData object will be created</param>
        /// <param name="options">
        ///     Not used for this class - pass null
        /// </param>
        /// <returns>The xml representation of the State</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // Options is passed unchanged to the two nested ConvertToXml calls on the parameter
            // collections further down.
            ArgumentValidator.ValidateForNotNull("options", options);

            // Every element is created from the shared document, but root is never attached to it.
            // Only root's OuterXml string leaves this method, through existingXmlData.Xml.
            XmlElement root = existingXmlData.Document.CreateElement("stateinfo");
            XmlElement stateName = existingXmlData.Document.CreateElement("statename");

            // Add the State name
            stateName.InnerText = this.Identity.Name;
            root.AppendChild(stateName);

            // Add the State percentage
            XmlElement percentage = existingXmlData.Document.CreateElement("percent");
            // Invariant culture makes 50 serialize as "50" in any locale.
            // StateCollection.ConvertFromXml parses "percent" back the same way.
            percentage.InnerText = Convert.ToString(this.Percentage, System.Globalization.CultureInfo.InvariantCulture);

            root.AppendChild(percentage);

            XmlElement actionType = existingXmlData.Document.CreateElement("action");
            // The enum goes through Int16 to a number string, so an ActionType whose underlying
            // value is 2 is written as "2". The reader casts it back from ValueAsInt.
            actionType.InnerText = Convert.ToInt16(this.Action.ActionType, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(actionType);

            XmlElement restartActionNode = existingXmlData.Document.CreateElement("restartnodeid");
            restartActionNode.InnerText = this.Action.RestartAtNodeAsString;
            root.AppendChild(restartActionNode);

            XmlElement actionId = existingXmlData.Document.CreateElement("cnjprocessid");
            // When the reader finds this id empty, it skips jobtype, reftype, varid and the
            // create-job parameters.
            actionId.InnerText = this.Action.CreateJobProcess.Id;
            root.AppendChild(actionId);

            XmlElement actionCatId = existingXmlData.Document.CreateElement("bamcatid");
            // The category id is always written as "0". StateCollection.ConvertFromXml does not
            // read it.
            actionCatId.InnerText = "0";
            root.AppendChild(actionCatId);

            XmlElement actionEventId = existingXmlData.Document.CreateElement("bameventid");
            actionEventId.InnerText = this.Action.BusinessEvent.EventDefinition.Id;
            root.AppendChild(actionEventId);

            XmlElement actionEventIdentifier = existingXmlData.Document.CreateElement("bameventidentifier");
            actionEventIdentifier.InnerText = this.Action.BusinessEvent.EventIdentifier.Id;
            root.AppendChild(actionEventIdentifier);

            // Both nested calls overwrite existingXmlData.Xml, so each result is read right after
            // its own call. Appending to InnerXml reparses all of root's content each time.
            root.InnerXml += this.Action.CreateJobInitParameters.ConvertToXml(existingXmlData, options).Xml;
            root.InnerXml += this.Action.EventProcessInitParameters.ConvertToXml(existingXmlData, options).Xml;

            XmlElement selectedVariableId = existingXmlData.Document.CreateElement("varid");
            selectedVariableId.InnerText = this.Action.SelectedVariable.Id;
            root.AppendChild(selectedVariableId);

            XmlElement jobType = existingXmlData.Document.CreateElement("jobtype");
            // CreateJobType is cast to short before formatting, so the number is written, not the
            // enum name.
            jobType.InnerText = Convert.ToString((short)this.Action.CreateJobType, System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(jobType);

            XmlElement referenceType = existingXmlData.Document.CreateElement("reftype");
            referenceType.InnerText = Convert.ToString(this.Action.ReferenceType, System.Globalization.CultureInfo.InvariantCulture);
            root.AppendChild(referenceType);

            // Add the new element to the collection
            existingXmlData.Xml = root.OuterXml;

            // The same XmlData instance is returned, with Xml now holding only this state's
            // element.
            return existingXmlData;
        }
        /// <summary>
        /// Compare the state with a given state and generate the comparison details.
        /// </summary>
        /// <param name="stateToBeCompared">State details which needs to be compared with right side state details</param>
        /// <returns>Comparison details in a collection</returns>
        public ChildArtefactCompareResult CompareWith(State stateToBeCompared, double version, double versionToCompareWith,
                                                    bool populateLeftsideValue)
        {
            // Status, PropertyName and both side values are set on every path before the result is
            // returned.
            var compareResult = new ChildArtefactCompareResult();

            if (stateToBeCompared != null)
            {
                // When both states exist, the result is Changed or Same. The version numbers are
                // not used on this path.
                if (!AreStatesEqual(stateToBeCompared))
                {
                    compareResult.Status = ArtefactCompareResultStatus.Changed;
                }
                else
                {
                    compareResult.Status = ArtefactCompareResultStatus.Same;
                }
                // StateCollection.CompareWith looks up existing results by this name to avoid
                // adding a state twice.
                compareResult.PropertyName = Identity.Name;
                compareResult.LeftsideValue = Percentage;
                compareResult.RightsideValue = stateToBeCompared.Percentage;

            }
            else
            {
                if (populateLeftsideValue)
                {
                    // This state exists only on the left. With version 3 against 2 the status is
                    // Added; with equal versions it is Removed.
                    compareResult.Status = version > versionToCompareWith ? ArtefactCompareResultStatus.Added : ArtefactCompareResultStatus.Removed;

                }
                else
                {
                    // This state exists only on the right. With version 3 against 2 the status is
                    // Removed; with equal versions it is Added.
                    compareResult.Status = version > versionToCompareWith ? ArtefactCompareResultStatus.Removed : ArtefactCompareResultStatus.Added;
                }
                compareResult.PropertyName = Identity.Name;
                // The side that holds the state gets its Percentage, and the other side gets an
                // empty string.
                if (populateLeftsideValue)
                {
                    compareResult.LeftsideValue = Percentage;
                    compareResult.RightsideValue = string.Empty;
                }
                else
                {
                    compareResult.LeftsideValue = string.Empty;
                    compareResult.RightsideValue = Percentage;
                }
            }
            return compareResult;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// The else-if chain stops at the first field that differs. ActionType and Scope are never
        /// checked. The restart node is compared case-insensitively. The parameter collections and
        /// the event identifier are compared through JsonConverter.CompareComplexValues, not by
        /// reference.
        /// </summary>
        private bool AreStatesEqual(State stateToBeComparedWith)
        {
            // CompareWith only calls this after its own null check, so the argument is never null
            // on that path.
            ArgumentValidator.ValidateForNotNull("stateToBeComparedWith", stateToBeComparedWith);

            var areEqual = true;

            if (Identity.Name != stateToBeComparedWith.Identity.Name)
                areEqual = false;
            else if (Percentage != stateToBeComparedWith.Percentage)
                areEqual = false;
            else if (!Action.RestartAtNodeAsString.Equals(stateToBeComparedWith.Action.RestartAtNodeAsString, StringComparison.OrdinalIgnoreCase))
                areEqual = false;
            else if (Action.CreateJobType != stateToBeComparedWith.Action.CreateJobType)
                areEqual = false;
            else if (Action.ReferenceType != stateToBeComparedWith.Action.ReferenceType)
                areEqual = false;
            else if (!Action.SelectedVariable.Equals(stateToBeComparedWith.Action.SelectedVariable))
                areEqual = false;
            else if (Action.CreateJobProcess.Id != stateToBeComparedWith.Action.CreateJobProcess.Id)
                areEqual = false;
            else if (!JsonConverter.CompareComplexValues(Action.CreateJobInitParameters, stateToBeComparedWith.Action.CreateJobInitParameters))
                areEqual = false;
            else if (Action.BusinessEvent.EventDefinition.Id != stateToBeComparedWith.Action.BusinessEvent.EventDefinition.Id)
                areEqual = false;
            else if (!JsonConverter.CompareComplexValues(Action.BusinessEvent.EventIdentifier, stateToBeComparedWith.Action.BusinessEvent.EventIdentifier))
                areEqual = false;
            else if (!JsonConverter.CompareComplexValues(Action.EventProcessInitParameters, stateToBeComparedWith.Action.EventProcessInitParameters))
                areEqual = false;

            return areEqual;
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Initializes the object
        /// </summary>
        private void Initialize()
        {
            // Identity and Action are replaced, not merged. Calling this after values have been
            // set would drop them.
            this.Identity = new StateIdentity();
            this.Action = new StateAction();
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Method is called when object instance is being deserialized.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            //Initialize members
            Initialize();
        }
        #endregion
    }
}
