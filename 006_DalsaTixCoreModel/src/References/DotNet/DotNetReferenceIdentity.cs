using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.References.DotNet
{
    /// <summary>
    /// Defines DotNetReferenceIdentity class to hold the DotNet references
    /// </summary>
    [DataContract]
    public class DotNetReferenceIdentity
    {
        private string referenceId = string.Empty;
        private string referencePath = string.Empty;
        private short referenceType;
        private string referenceName = string.Empty;
        private decimal? assemblyDotNetVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetReferenceIdentity"/> class.
        /// </summary>
        public DotNetReferenceIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the ReferenceId.
        /// </summary>
        [DataMember]
        public string ReferenceId
        {
            get { return referenceId; }
            set { referenceId = value; }
        }

        /// <summary>
        /// Gets or sets the ReferencePath.
        /// </summary>
        /// <value>Gets the ReferencePath.</value>
        [DataMember]
        public string ReferencePath
        {
            get { return referencePath; }
            set { referencePath = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceType.
        /// </summary>
        /// <value>Gets the ReferenceType.</value>
        [DataMember]
        public short ReferenceType
        {
            get { return referenceType; }
            set { referenceType = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceName.
        /// </summary>
        /// <value>Gets the ReferenceName.</value>
        [DataMember]
        public string ReferenceName
        {
            get { return referenceName; }
            set { referenceName = value; }
        }

        /// <summary>
        /// Gets or sets the AssemblyDotNetVersion.
        /// </summary>
        /// <value>Gets the AssemblyDotNetVersion.</value>
        [DataMember]
        public decimal? AssemblyDotNetVersion
        {
            get { return assemblyDotNetVersion; }
            set { assemblyDotNetVersion = value; }
        }

        /// <summary>
        /// Overidden ToString method to display the ToString information.
        /// </summary>
        /// <returns>Returns DotNetReferenceInfo</returns>
        public override string ToString()
        {
            // AssemblyDotNetVersion and ReferenceName are left out of the text, so two references
            // that differ only in those fields print the same.
            return String.Format(CultureInfo.InvariantCulture, "ReferenceId:{0}, ReferencePath:{1}, ReferenceType:{2}", this.ReferenceId, this.ReferencePath, this.ReferenceType);
        }

        /// <summary>
        /// Converts the message to Xml
        /// </summary>
        /// <param name="xmlData">XmlData that need to be filled</param>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            var referenceElement = xmlData.Document.CreateElement("reference");

            // Only the id is written. Importing this element can restore nothing else, and every
            // other member keeps its default.
            var childNodeReferenceId = xmlData.Document.CreateElement("referenceid");
            childNodeReferenceId.InnerText = Convert.ToString(ReferenceId, System.Globalization.CultureInfo.InvariantCulture);
            referenceElement.AppendChild(childNodeReferenceId);

            xmlData.Xml = referenceElement.OuterXml;

            return xmlData;
        }

        /// <summary>
        /// Initialize the Dot Net Reference properties.
        /// </summary>
        void Initialize()
        {
            // referenceName is reset here too. After WCF deserialization without a ReferenceName
            // member it stays empty, because field initializers do not run.
            this.referenceId = string.Empty;
            this.referenceName = string.Empty;
            this.referencePath = string.Empty;
            this.referenceType = 0;
            // A null version means none is recorded, which is distinct from 0.
            this.AssemblyDotNetVersion = null;
        }

        /// <summary>
        /// This method is called automatically when WCF deserialization process starts.
        /// </summary>
        /// <param name="context">StreamingContext</param>
		[OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
