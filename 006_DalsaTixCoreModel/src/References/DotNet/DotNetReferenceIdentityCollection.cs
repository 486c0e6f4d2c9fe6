using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.References.DotNet
{
    /// <summary>
    /// A generic collection of DotNetReferenceIdentity classes, each of which stores information about an assembly reference.
    /// </summary>
    [CollectionDataContract]
    public class DotNetReferenceIdentityCollection : BaseCollection<DotNetReferenceIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetReferenceIdentityCollection"/> class.
        /// </summary>
        public DotNetReferenceIdentityCollection()
        {
        }

        #region public methods

        /// <summary>
        /// Add a dotNet reference only if the item type doesn't already exist.
        /// </summary>
        /// <param name="dotNetReferenceIdentity">DotNetReferenceIdentity to add to collection.</param>
        public void AddUnique(DotNetReferenceIdentity dotNetReferenceIdentity)
        {
            // Matching is by ReferenceId alone with an ordinal, case-sensitive string comparison,
            // so the first item added for an id wins and later items with the same id are dropped
            // even if their path or type differ.
            if (Find(delegate(DotNetReferenceIdentity tempDotNetReference) { return tempDotNetReference.ReferenceId == dotNetReferenceIdentity.ReferenceId; }) == null)
                Add(dotNetReferenceIdentity);
        }

        /// <summary>
        /// Add all dotNet references found in the collection parameter.
        /// </summary>
        /// <param name="dotNetReferenceIdentities">Collection of DotNetReferenceIdentities to add to (this) collection.</param>
        public void AddUniqueRange(IEnumerable<DotNetReferenceIdentity> dotNetReferenceIdentities)
        {
            // A null or empty source is ignored rather than rejected. Count() may enumerate the
            // source once before the loop enumerates it again.
            if ((dotNetReferenceIdentities != null) && (dotNetReferenceIdentities.Count() > 0))
            {
                foreach (var dotNetReference in dotNetReferenceIdentities)
                {
                    // Each item is checked against everything added so far, so duplicates inside
                    // the source are also dropped, keeping the first one.
                    AddUnique(dotNetReference);
                }
            }
        }

        #endregion public methods

        /// <summary>
        /// Add the DotNetReferenceIdentities to the collection
        /// </summary>
        /// <param name="referenceIdentities">DotNetReferenceIdentities to add</param>
        public DotNetReferenceIdentityCollection(IEnumerable<DotNetReferenceIdentity> referenceIdentities)
        {
            // Unlike AddUniqueRange, this constructor rejects a null source and adds every item as
            // given, duplicates included.
            ArgumentValidator.ValidateForNotNull("referenceIdentities", referenceIdentities);

            foreach (var referenceIdentity in referenceIdentities)
            {
                Add(referenceIdentity);
            }
        }

        /// <summary>
        /// Converts the <see cref="DotNetReferenceIdentityCollection"/> into an <see cref="XmlData"/> object.
        /// </summary>
        /// <param name="existingXmlData">Xml data containing necessary information.</param>
        /// <returns>XmlData containing the transformed Xml.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

            var associateddotnetreferences = existingXmlData.Document.CreateElement("associateddotnetreferences");
            foreach (var dotNetReference in this)
            {
                // Appending to InnerXml re-parses the whole accumulated content on every pass, so
                // the cost grows with the square of the item count. Each fragment must be
                // well-formed XML or the assignment throws.
                associateddotnetreferences.InnerXml += dotNetReference.ConvertToXml(existingXmlData).Xml;
            }

            // The same XmlData instance is reused for every item and then overwritten here, so the
            // caller gets back its own object holding only the wrapper element's XML.
            existingXmlData.Xml = associateddotnetreferences.OuterXml;
            return existingXmlData;
        }
    }

    /// <summary>
    /// Defines DotNetReference class to hold the DotNet references
    /// </summary>
    [DataContract(Name = "DotNetReference", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DotNetReference
    {
        /// <summary>
        /// ReferenceInfo has no default and stays null until it is assigned; ConvertToXml
        /// dereferences it.
        /// </summary>
        private DotNetReferenceIdentity referenceInfo;
        private string description = string.Empty;
        private string lastModifiedUser = string.Empty;
        private DateTime lastModifiedDate;
        private short serverRef;
        private string serverId = string.Empty;
        private short loadAssemblyType;

        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetReference"/> class.
        /// </summary>
        public DotNetReference()
        {
            // Initialize does not set lastModifiedDate or loadAssemblyType, so they keep their
            // defaults, DateTime.MinValue and 0.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetReference"/> class.
        /// </summary>
        /// <param name="dotNetReference">DotNet Reference object</param>
        public DotNetReference(DotNetReference dotNetReference)
        {
            ArgumentValidator.ValidateForNotNull("dotNetReference", dotNetReference);
            Description = dotNetReference.Description;
            // This is a shallow copy: both objects share one DotNetReferenceIdentity instance.
            ReferenceInfo = dotNetReference.ReferenceInfo;
            ServerId = dotNetReference.ServerId;
            LastModifiedDate = dotNetReference.LastModifiedDate;
            LastModifiedUser = dotNetReference.LastModifiedUser;
            ServerRef = dotNetReference.ServerRef;
            // Category is copied shallowly as well, together with LoadAssemblyType.
            Category = dotNetReference.Category;
            LoadAssemblyType = dotNetReference.LoadAssemblyType;
        }

        /// <summary>
        /// Gets or sets the Description
        /// </summary>
        /// <value>Gets the Description</value>
        [DataMember(Name = "Description", Order = 0, IsRequired = true)]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceInfo
        /// </summary>
        /// <value>Gets the ReferenceInfo</value>
        [DataMember(Name = "ReferenceInfo", Order = 1, IsRequired = true)]
        public DotNetReferenceIdentity ReferenceInfo
        {
            get { return referenceInfo; }
            set { referenceInfo = value; }
        }

        /// <summary>
        /// Gets or sets the LastModifiedUser.
        /// </summary>
        /// <value>Gets the LastModifiedUser.</value>
        [DataMember(Name = "LastModifiedUser", Order = 2, IsRequired = true)]
        public string LastModifiedUser
        {
            get { return lastModifiedUser; }
            set { lastModifiedUser = value; }
        }

        /// <summary>
        /// Gets or sets the LastModifiedDate.
        /// </summary>
        /// <value>Gets the LastModifiedDate.</value>
        [DataMember(Name = "LastModifiedDate", Order = 3, IsRequired = true)]
        public DateTime LastModifiedDate
        {
            get { return lastModifiedDate; }
            set { lastModifiedDate = value; }
        }

        /// <summary>
        /// Gets or sets the serverRef.
        /// </summary>
        [DataMember(Name = "ServerRef", Order = 4, IsRequired = true)]
        public short ServerRef
        {
            get { return serverRef; }
            set { serverRef = value; }
        }

        /// <summary>
        /// Gets or sets the serverId.
        /// </summary>
        [DataMember(Name = "ServerId", Order = 5, IsRequired = true)]
        public string ServerId
        {
            get { return serverId; }
            set { serverId = value; }
        }

        
        /// <summary>
        /// Gets or sets the Category
        /// </summary>
        /// <value>Gets the Category</value>
        [DataMember(Name = "Category", Order = 6, IsRequired = true)]
        public Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the load assemby type
        /// </summary>
        [DataMember(Name = "LoadAssemblyType", Order = 7, IsRequired = true)]
        public short LoadAssemblyType
        {
            get { return loadAssemblyType; }
            set { loadAssemblyType = value; }
        }

        /// <summary>
        /// Converts the message to Xml
        /// </summary>
        /// <param name="xmlData">XmlData that need to be filled</param>
        /// <param name="options">ProcessExportOptions</param>
        public XmlData ConvertToXml(XmlData xmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            ArgumentValidator.ValidateForNotNull("options", options);
            // The direct cast throws InvalidCastException unless options is a
            // ProcessExportOptions.
            var filter = (DalsaTix.Core.Model.Processes.ProcessExportOptions)options;
            var referenceElement = xmlData.Document.CreateElement("reference");

            var childNodeReferenceId = xmlData.Document.CreateElement("referenceid");
            childNodeReferenceId.InnerText = Convert.ToString(ReferenceInfo.ReferenceId, System.Globalization.CultureInfo.InvariantCulture);
            referenceElement.AppendChild(childNodeReferenceId);

            var childNodeReferencefullPath = xmlData.Document.CreateElement("referencepath");
            var referenceName = Convert.ToString(ReferenceInfo.ReferencePath, System.Globalization.CultureInfo.InvariantCulture);
            if (!filter.ExportDotNetReferencesWithPath)
            {
                // GetFullPath resolves a relative path against the current directory and throws on
                // an empty or invalid path. Trimming a trailing separator keeps GetFileName from
                // returning an empty string; for example "C:\libs\My.dll" becomes "My.dll".
                var referenceFile = System.IO.Path.GetFullPath(referenceName).TrimEnd(System.IO.Path.DirectorySeparatorChar);
                referenceName = System.IO.Path.GetFileName(referenceFile);
            }            
            childNodeReferencefullPath.InnerText = Convert.ToString(referenceName, System.Globalization.CultureInfo.InvariantCulture);
            referenceElement.AppendChild(childNodeReferencefullPath); 

            var childNodeDescription = xmlData.Document.CreateElement("description");
            childNodeDescription.InnerText = Convert.ToString(Description, System.Globalization.CultureInfo.InvariantCulture);
            referenceElement.AppendChild(childNodeDescription);

            var childNodeLastModified = xmlData.Document.CreateElement("lastmodified");
            childNodeLastModified.InnerText = Convert.ToString(LastModifiedUser, System.Globalization.CultureInfo.InvariantCulture);
            referenceElement.AppendChild(childNodeLastModified);

            var childNodelastModifiedDate = xmlData.Document.CreateElement("lastmodifieddate");
            // The date is exported in universal time without milliseconds, so an export and
            // re-import round trip loses sub-second precision.
            childNodelastModifiedDate.InnerText =
                DalsaTix.Core.Model.Variables.VariableConverter.ConvertToUniversalTime(this.lastModifiedDate, DalsaTix.Core.Model.Enumerations.VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            referenceElement.AppendChild(childNodelastModifiedDate);

            var childNodeserverRef = xmlData.Document.CreateElement("server_ref");
            childNodeserverRef.InnerText = Convert.ToString(ServerRef, System.Globalization.CultureInfo.InvariantCulture);
            referenceElement.AppendChild(childNodeserverRef);

            // ServerId and LoadAssemblyType are not exported. An import sets ServerId from the
            // local server settings instead.
            var childNodeCategoryId = xmlData.Document.CreateElement("categoryid");
            childNodeCategoryId.InnerText = Convert.ToString(Category.Id, System.Globalization.CultureInfo.InvariantCulture);
            referenceElement.AppendChild(childNodeCategoryId);
            xmlData.Xml = referenceElement.OuterXml;

            return xmlData;
        }

        /// <summary>
        /// Initialize the DotNetReference properties.
        /// </summary>
        void Initialize()
        {
            // This is used both at construction and before WCF deserialization, because
            // DataContractSerializer does not run constructors or field initializers. Without it,
            // members absent from the payload would stay null.
            this.description = string.Empty;
            this.lastModifiedUser = string.Empty;
            this.serverRef = 0;
            this.serverId = string.Empty;
            // Category always gets a non-null instance here, which is why ConvertFromXml can set
            // Category.Id without a null check.
            Category = new Categories.CategoryIdentity();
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

    /// <summary>
    /// Defines the generic collection of DotNetReference
    /// </summary>
    [CollectionDataContract]
    public class DotNetReferenceCollection : BaseCollection<DotNetReference>, IXmlConvertible
    {
        /// <summary>
        /// Converts the Xml to object
        /// </summary>
        /// <param name="xmlData">XmlData which contains the Xml</param>
        /// <param name="converterFilter">ProcessImportOptions</param>
        /// <returns>Always null; the references are added to this collection</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            // A null filter, or one of another type, does not fail. It only means imported
            // category ids are discarded.
            var procImportOptions = converterFilter as DalsaTix.Core.Model.Processes.ProcessImportOptions;

            // Only direct "reference" children of the given node are read, matching the elements
            // that ConvertToXml writes under "references".
            var references = xmlData.XmlNode.Select("reference");
            while (references.MoveNext())
            {
                var nodeReference = new DotNetReference();
                nodeReference.ReferenceInfo = new DotNetReferenceIdentity();
                var nodeReferenceId = references.Current.SelectSingleNode("referenceid");
                // A missing child element makes SelectSingleNode return null, and reading .Value
                // then throws NullReferenceException. All of these elements except categoryid are
                // required.
                nodeReference.ReferenceInfo.ReferenceId = nodeReferenceId.Value;

                var nodeReferencePath = references.Current.SelectSingleNode("referencepath");
                nodeReference.ReferenceInfo.ReferencePath = nodeReferencePath.Value;                

                var nodeDescription = references.Current.SelectSingleNode("description");
                nodeReference.Description = nodeDescription.Value;

                var nodeLastModified = references.Current.SelectSingleNode("lastmodified");
                nodeReference.LastModifiedUser = nodeLastModified.Value;

                var nodelastModifiedDate = references.Current.SelectSingleNode("lastmodifieddate");
                // ValueAsDateTime throws FormatException if the text is not a valid XML date-time.
                nodeReference.LastModifiedDate = nodelastModifiedDate.ValueAsDateTime;

                var nodeserverRef = references.Current.SelectSingleNode("server_ref");
                // Convert.ToInt16 throws OverflowException for values outside -32768..32767 and
                // FormatException for non-numeric text.
                nodeReference.ServerRef = Convert.ToInt16(nodeserverRef.Value, System.Globalization.CultureInfo.InvariantCulture);

                var nodecategoryId = references.Current.SelectSingleNode("categoryid");

                // Export files may omit categoryid. Category ids are kept only when the import
                // options ask for them, and otherwise the reference falls back to the fixed id
                // below.
                if (nodecategoryId != null && procImportOptions != null && procImportOptions.ImportCategories)
                {
                    nodeReference.Category.Id = nodecategoryId.Value;
                }
                else
                {
                    nodeReference.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                // The imported reference is bound to the importing server, whatever server
                // produced the file.
                nodeReference.ServerId = GlobalSettings.ServerId;
                // The import adds items without any duplicate check, so importing the same XML
                // twice doubles its entries.
                this.Add(nodeReference);
            }
            // The result is collected in this instance and the return value is always null, so
            // callers must read the collection itself.
            return null;
        }

        /// <summary>
        /// Converts the collection to Xml
        /// </summary>
        /// <param name="existingXmlData">XmlData which contains the Xml</param>
        /// <param name="options">Process Export Options</param>
        /// <returns>Returns XmlData</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);
            var referencesElement = existingXmlData.Document.CreateElement("references");
            
            foreach (var dotNetReference in this)
            {
                referencesElement.InnerXml += dotNetReference.ConvertToXml(existingXmlData, options).Xml;
            }
            existingXmlData.Xml = referencesElement.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Add a dotNet reference only if the item type doesn't already exist.
        /// </summary>
        /// <param name="dotNetReference">DotNetReference to add to collection.</param>
        public void AddUniqueDotNetReference(DotNetReference dotNetReference)
        {
            // This compares ReferenceInfo on both sides and throws NullReferenceException if
            // either one is null.
            if (Find(delegate(DotNetReference tempDotNetReference) { return tempDotNetReference.ReferenceInfo.ReferenceId == dotNetReference.ReferenceInfo.ReferenceId; }) == null)
            {
                Add(dotNetReference);
            }
        }

        /// <summary>
        /// Add all dotNet references found in the collection parameter.
        /// </summary>
        /// <param name="dotNetReferences">Collection of DotNetReferences to add to (this) collection.</param>
        public void AddUniqueRange(DotNetReferenceCollection dotNetReferences)
        {
            // A null or empty source is ignored. Items already present or repeated in the source
            // are kept once, first one wins.
            if ((dotNetReferences != null) && (dotNetReferences.Count > 0))
            {
                foreach (var dotNetReference in dotNetReferences)
                {
                    AddUniqueDotNetReference(dotNetReference);
                }
            }
        }
    }
}
