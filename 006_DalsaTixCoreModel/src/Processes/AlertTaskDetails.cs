/*
 * Holds the settings of one alert task as strings and small integers, and moves them between
 * objects and XML text. ConvertToXml builds an AlertTaskDetails root with one lowercase child
 * element per property and writes the result into the caller's XmlData. ConvertFromXml reads that
 * same layout back by the same element names. The element names in both methods and in the
 * XmlElement attributes must stay in step, or a round trip loses or breaks fields. Initialize runs
 * from the parameterless constructor and before data contract deserialization; its body is empty,
 * so properties start at their type defaults.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// The AlertTaskDetails class.
    /// </summary>
    [DataContract]
    public class AlertTaskDetails
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlertTaskDetails"/> class.
        /// </summary>
        public AlertTaskDetails()
        {
            // Because Initialize assigns nothing, a new instance has null strings and zero for
            // DueDateInSeconds, Priority and ResourceType.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlertTaskDetails"/> class.
        /// </summary>
        /// <param name="alertTaskRef"> The alert task ref. </param>
        public AlertTaskDetails(AlertTaskDetails alertTaskRef)
        {
            // A null source is rejected here, before any of its members is read.
            ArgumentValidator.ValidateForNotNull("alertTaskRef", alertTaskRef);

            // Copies each of the thirteen properties by assignment; a property added to the class
            // must also be added to this list or copies silently drop it.
            this.TaskNameVarId = alertTaskRef.TaskNameVarId;
            this.TaskName = alertTaskRef.TaskName;
            this.DescriptionVarId = alertTaskRef.DescriptionVarId;
            this.Description = alertTaskRef.Description;
            this.DueDateInSeconds = alertTaskRef.DueDateInSeconds;
            this.DueDateVarId = alertTaskRef.DueDateVarId;
            this.Milestone = alertTaskRef.Milestone;
            this.PriorityVarId = alertTaskRef.PriorityVarId;
            this.Priority = alertTaskRef.Priority;
            this.ResourceId = alertTaskRef.ResourceId;
            this.ResourceType = alertTaskRef.ResourceType;
            this.ResourceVarId = alertTaskRef.ResourceVarId;
            this.AssociatedFile = alertTaskRef.AssociatedFile;
        }

        /// <summary>
        /// Gets or sets the Task name variable id.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "tasknamevarid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TaskNameVarId { get; set; }

        /// <summary>
        /// Gets or sets the task name.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "taskname", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TaskName { get; set; }

        /// <summary>
        /// Gets or sets the description variable id.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "descriptionvarid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DescriptionVarId { get; set; }

        /// <summary>
        /// Gets or sets the description of the alert.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "description", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the due date in seconds.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "duedateinseconds", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int DueDateInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the due date variable id.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "duedatevarid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DueDateVarId { get; set; }

        /// <summary>
        /// Gets or sets the milestone.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "milestone", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Milestone { get; set; }

        /// <summary>
        /// Gets or sets the priority variable id.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "priorityvarid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PriorityVarId { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "priority", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public short Priority { get; set; }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "resourceid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or sets the resource type.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "resourcetype", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public short ResourceType { get; set; }

        /// <summary>
        /// Gets or sets the resource variable id.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "resourcevarid", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ResourceVarId { get; set; }

        /// <summary>
        /// Gets or sets the associated file.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "associatedfile", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        public void ConvertFromXml(XmlData xmlData)
        {
            // Only the wrapper is checked here; its Xml text goes straight to XDocument.Parse,
            // which throws on malformed text.
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);

            // Element returns null when the root is not an unqualified AlertTaskDetails element,
            // so every lookup below then throws NullReferenceException.
            var doc = XDocument.Parse(xmlData.Xml).Element(XName.Get("AlertTaskDetails"));

            // Every child element is required: a missing one makes .Value throw. An empty element
            // gives an empty string, so a property that was null when ConvertToXml wrote it comes
            // back as "" rather than null.
            this.TaskNameVarId = doc.Element(XName.Get("tasknamevarid")).Value;
            this.TaskName = doc.Element(XName.Get("taskname")).Value;
            this.DescriptionVarId = doc.Element(XName.Get("descriptionvarid")).Value;
            this.Description = doc.Element(XName.Get("description")).Value;
            // Parses with the invariant culture, so "3600" gives 3600 regardless of machine
            // settings. An empty element throws FormatException, and a value outside the Int32
            // range throws OverflowException.
            this.DueDateInSeconds = Convert.ToInt32(doc.Element(XName.Get("duedateinseconds")).Value, CultureInfo.InvariantCulture);
            this.DueDateVarId = doc.Element(XName.Get("duedatevarid")).Value;
            this.Milestone = doc.Element(XName.Get("milestone")).Value;
            this.PriorityVarId = doc.Element(XName.Get("priorityvarid")).Value;
            // Priority and ResourceType are Int16, so only -32768 to 32767 parse; "40000" throws
            // OverflowException instead of being truncated.
            this.Priority = Convert.ToInt16(doc.Element(XName.Get("priority")).Value, CultureInfo.InvariantCulture);
            this.ResourceId = doc.Element(XName.Get("resourceid")).Value;
            this.ResourceType = Convert.ToInt16(doc.Element(XName.Get("resourcetype")).Value, CultureInfo.InvariantCulture);
            this.ResourceVarId = doc.Element(XName.Get("resourcevarid")).Value;
            this.AssociatedFile = doc.Element(XName.Get("associatedfile")).Value;
        }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <returns>An XmlData object.</returns>
        [SuppressMessage(
            "Microsoft.StyleCop.CSharp.ReadabilityRules",
            "SA1116:SplitParametersMustStartOnLineAfterDeclaration",
            Justification = "LINQ statement in use")]
        public XmlData ConvertToXml(XmlData xmlData)
        {
            // The passed object is filled and returned rather than a new XmlData being created, so
            // the caller's instance is changed.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // These namespaces only add xmlns:xsi and xmlns:xsd declarations on the root; no
            // element is placed in them, so the children stay unqualified, which matches the
            // unqualified names ConvertFromXml looks up.
            XNamespace xsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";
            XNamespace xsdNamespace = "http://www.w3.org/2001/XMLSchema";
            // Child order follows the property order, but ConvertFromXml finds elements by name,
            // so the order is not needed for reading back. Numbers are written with the invariant
            // culture to match the parsing side.
            var doc = new XDocument(
                new XDeclaration("1.0", "utf-16", "yes"),
                new XElement(
                    XName.Get("AlertTaskDetails"),
                    new XAttribute(XNamespace.Xmlns + "xsi", xsiNamespace.NamespaceName),
                    new XAttribute(XNamespace.Xmlns + "xsd", xsdNamespace.NamespaceName),
                    new XElement(XName.Get("tasknamevarid"), Convert.ToString(this.TaskNameVarId, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("taskname"), Convert.ToString(this.TaskName, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("descriptionvarid"), Convert.ToString(this.DescriptionVarId, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("description"), Convert.ToString(this.Description, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("duedateinseconds"), Convert.ToString(this.DueDateInSeconds, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("duedatevarid"), Convert.ToString(this.DueDateVarId, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("milestone"), Convert.ToString(this.Milestone, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("priorityvarid"), Convert.ToString(this.PriorityVarId, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("priority"), Convert.ToString(this.Priority, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("resourceid"), Convert.ToString(this.ResourceId, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("resourcetype"), Convert.ToString(this.ResourceType, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("resourcevarid"), Convert.ToString(this.ResourceVarId, CultureInfo.InvariantCulture)),
                    new XElement(XName.Get("associatedfile"), Convert.ToString(this.AssociatedFile, CultureInfo.InvariantCulture))));
            // XDocument.ToString leaves out the declaration, so it is put in front with a newline
            // between. The declaration is always set above, so the null-conditional never drops it
            // here.
            xmlData.Xml = doc.Declaration?.ToString() + "\n" + doc.ToString();

            // Returns the same instance that was passed in, now holding the new text.
            return xmlData;
        }

        /// <summary>
        /// The Initialize.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// The OnDeserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer does not run constructors, so this hook is the only
            // place the Initialize setup runs for deserialized objects; it must stay before
            // members are filled.
            this.Initialize();
        }
    }
}
