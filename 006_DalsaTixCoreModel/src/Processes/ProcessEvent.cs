/*
 * Holds one process event's name, description, scope and owning process, writes the name and
 * description into a detached processevent element, and compares this event with another during
 * version comparison. ConvertToXml creates its elements from the caller's XmlData document and
 * leaves inserting them to the caller, as ProcessEventCollection does when it appends each one
 * under processeventlist. CompareWith is driven by ProcessEventCollection.CompareWith, which pairs
 * events by Name and passes null when an event has no partner. In that null case the result is
 * Added or Removed, decided by the two version numbers and by which collection the event came
 * from.
 */
namespace DalsaTix.Core.Model.Processes
{
    #region Namespaces.

    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml;

    using Agility.Common.Validation;

    using DalsaTix.Common;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;

    #endregion

    /// <summary>
    ///  Implements the process event class.
    /// </summary>
    [DataContract]
    public class ProcessEvent
    {
        /// <summary>
        ///   Gets or sets the name of the event.
        /// </summary>
        /// <value>The name of the event.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        ///   Gets or sets the scope.
        /// </summary>
        /// <value>The scope.</value>
        [DataMember]
        public short Scope { get; set; }

        /// <summary>
        ///   Gets or sets the process.
        /// </summary>
        /// <value>The process.</value>
        [DataMember]
        public ProcessIdentity Process { get; set; }

        #region IXmlConvertible Members

        /// <summary>
        /// Converts to xmldata.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <returns>Xml representation of the object in XmlElement.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1059:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public XmlElement ConvertToXml(XmlData existingXmlData)
        {
            // The argument is checked first because every element below is created from its
            // Document.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // CreateElement only creates the node, so the returned root stays detached until the
            // caller appends it. Scope and Process are not written, so reading this XML back
            // through ProcessEventCollection leaves Scope at 0 unless an eventscope child is
            // present.
            XmlElement root = existingXmlData.Document.CreateElement("processevent");
            XmlElement eventName = existingXmlData.Document.CreateElement("eventname");
            eventName.InnerText = this.Name;
            root.AppendChild(eventName);

            XmlElement eventDescription = existingXmlData.Document.CreateElement("eventdescription");
            eventDescription.InnerText = this.Description;
            root.AppendChild(eventDescription);

            return root;
        }
        #endregion

        /// <summary>
        /// Builds one child compare result for this event. With a partner, the status is Changed or
        /// Same and both descriptions are reported. Without one, populateLeftsideValue says whether
        /// this event belongs to the left collection, and that choice sets both the status and the
        /// side that carries the description.
        /// </summary>
        public ChildArtefactCompareResult CompareWith(ProcessEvent eventToBeCompared, double version, double versionToCompareWith, bool populateLeftsideValue)
        {
            // declare the results.
            ChildArtefactCompareResult childArtefactcompareResult = new ChildArtefactCompareResult();
            if (eventToBeCompared != null)
            {
                bool differenceFound = false;
                // Name is tested first and Description only when the names match; either
                // difference alone gives Changed. When called from the collection the names
                // already match, so Description decides.
                if (eventToBeCompared.Name != this.Name)
                {
                    differenceFound = true;
                }
                else if (eventToBeCompared.Description != this.Description)
                {
                    differenceFound = true;
                }

                if (differenceFound)
                {
                    childArtefactcompareResult.Status = ArtefactCompareResultStatus.Changed;
                }
                else
                {
                    childArtefactcompareResult.Status = ArtefactCompareResultStatus.Same;
                }

                // This branch ignores populateLeftsideValue, so this event's description always
                // goes on the left.
                childArtefactcompareResult.PropertyName = this.Name;
                childArtefactcompareResult.LeftsideValue = this.Description;
                childArtefactcompareResult.RightsideValue = eventToBeCompared.Description;
            }
            else
            {
                if (populateLeftsideValue)
                {
                    // Left-side event with no partner: version 2 against versionToCompareWith 1
                    // reports Added, 1 against 2 reports Removed, and equal versions also report
                    // Removed.
                    if (version > versionToCompareWith)
                    {
                        childArtefactcompareResult.Status = ArtefactCompareResultStatus.Added;
                    }
                    else
                    {
                        childArtefactcompareResult.Status = ArtefactCompareResultStatus.Removed;
                    }
                }
                else
                {
                    // Right-side event with no partner gives the reverse: version 2 against 1
                    // reports Removed, 1 against 2 reports Added, and equal versions report Added.
                    if (version > versionToCompareWith)
                    {
                        childArtefactcompareResult.Status = ArtefactCompareResultStatus.Removed;
                    }
                    else
                    {
                        childArtefactcompareResult.Status = ArtefactCompareResultStatus.Added;
                    }
                }

                childArtefactcompareResult.PropertyName = this.Name;
                // The description goes on the side the event came from, and the opposite side is
                // left empty.
                if (populateLeftsideValue)
                {
                    childArtefactcompareResult.LeftsideValue = this.Description;
                    childArtefactcompareResult.RightsideValue = string.Empty;
                }
                else
                {
                    childArtefactcompareResult.LeftsideValue = string.Empty;
                    childArtefactcompareResult.RightsideValue = this.Description;
                }
            }

            return childArtefactcompareResult;
        }
    }
}
