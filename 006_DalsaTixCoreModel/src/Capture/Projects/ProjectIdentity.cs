/*
 * Defines identity and list types for projects and licenses. LicenseIdentityCollection and
 * ProjectInfoCollection convert between XML and their items. ConvertFromXml reads child elements
 * ("licenseidentity" or "project") under the given node and appends one item per element.
 * ConvertToXml wraps each item's XML in a list element ("licenseidentitylist" or "projectlist")
 * and writes the result back into the XmlData it was given. ProjectIdentity is a data-contract
 * identity made of id, version and name. ProjectIdentityCollection merges identities and skips any
 * whose id is already present.
 */
namespace DalsaTix.Core.Model.Capture.Projects
{
    #region using...

    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.Serialization;

    #endregion

    #region class LicenseIdentityCollection ...

    [CollectionDataContract]
    public class LicenseIdentityCollection : BaseCollection<LicenseIdentity>, DalsaTix.Common.Xml.IXmlConvertible
    {
        #region Implementation of IXmlConvertible

        public object ConvertFromXml(DalsaTix.Common.Xml.XmlData xmlData, object converterFilter)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // New items are appended to what the collection already holds; nothing is cleared
            // first.
            System.Xml.XPath.XPathNodeIterator licenseIdentityIterator = xmlData.XmlNode.Select("licenseidentity");
            while (licenseIdentityIterator.MoveNext() == true)
            {
                LicenseIdentity licenseIdentity = new LicenseIdentity();
                System.Xml.XPath.XPathNavigator idnode = licenseIdentityIterator.Current.SelectSingleNode("id");
                // Convert.ToInt32 returns 0 for a null string, so a missing id element gives Id 0.
                // Non-numeric text throws a FormatException.
                licenseIdentity.Id = Convert.ToInt32((idnode != null) ? idnode.Value : null, CultureInfo.InvariantCulture);
                System.Xml.XPath.XPathNavigator namenode = licenseIdentityIterator.Current.SelectSingleNode("name");
                licenseIdentity.Name = (namenode != null) ? namenode.Value : null;

                this.Add(licenseIdentity);
            }
            // This returns the input XmlData, not the filled collection, unlike
            // ProjectInfoCollection.ConvertFromXml.
            return xmlData;
        }

        public DalsaTix.Common.Xml.XmlData ConvertToXml(
            DalsaTix.Common.Xml.XmlData existingXmlData,
            object options)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("options", options);

            System.Xml.XmlElement xmlElement = existingXmlData.Document.CreateElement("licenseidentitylist");
            foreach (LicenseIdentity licenseIdentity in this)
            {
                // Each item's XML is appended to InnerXml as a string, so the accumulated markup
                // is parsed again on every pass. Each fragment must be well-formed XML.
                xmlElement.InnerXml += licenseIdentity.ConvertToXml(existingXmlData, options).Xml;
            }
            // The Xml of the passed-in XmlData is replaced by the whole list element. The same
            // object is returned, so the caller's instance is changed.
            existingXmlData.Xml = xmlElement.OuterXml;
            return existingXmlData;
        }

        #endregion
    }

    #endregion

    #region class ProjectIdentity ...

    [DataContract(Namespace = "http://vendor.example/agility/services/sdk", Name = "ProjectIdentity")]
    [DebuggerDisplay("Name={Name}, Version={Version}, Id={Id}")]
    public class ProjectIdentity
    {
        /// <summary>
        /// Id and Name start as empty strings rather than null; Version keeps its default of 0.
        /// </summary>
        public ProjectIdentity()
        {
            this.Id = string.Empty;
            this.Name = string.Empty;
        }

        /// <summary>
        /// IsRequired makes data-contract deserialization fail when this element is absent. Order
        /// fixes the element sequence as Id, Version, Name.
        /// </summary>
        [DataMember(IsRequired = true, Order = 1, Name = "Id")]
        public string Id { get; set; }

        [DataMember(IsRequired = true, Order = 2, Name = "Version")]
        public double Version { get; set; }

        [DataMember(IsRequired = true, Order = 3, Name = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Version is left out, so two versions of one project give the same text.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }
    }

    #endregion

    #region class ProjectIdentityCollection ...

    public class ProjectIdentityCollection : BaseCollection<ProjectIdentity>
    {
        /// <summary>
        /// Ids are compared with ==, which is ordinal and case-sensitive. Find also sees items
        /// added earlier in this loop, so if the source holds ids A, B, A, only the first A is
        /// added.
        /// </summary>
        public void AddUniqueData(ProjectIdentityCollection projectIdentityCollection)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("ProjectIdentityCollection", projectIdentityCollection);
            foreach (var ep in projectIdentityCollection)
            {
                if (base.Find(delegate(ProjectIdentity p) { return p.Id == ep.Id; }) == null)
                {
                    this.Add(ep);
                }
            }
        }

        public void AddUnique(ProjectIdentity projectIdentity)
        {
            // A null argument throws inside the lambda when the collection has entries. When the
            // collection is empty, Find returns null and the null is added.
            if (this.Find(x => x.Id == projectIdentity.Id) == null)
            {
                this.Add(projectIdentity);
            }
        }
    }

    #endregion

    #region class ProjectInfoCollection ...

    public class ProjectInfoCollection : BaseCollection<ProjectInfo>, DalsaTix.Common.Xml.IXmlConvertible
    {
        #region Implementation of IXmlConvertible ...

        public object ConvertFromXml(DalsaTix.Common.Xml.XmlData xmlData, object converterFilter)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            System.Xml.XPath.XPathNodeIterator iterator = xmlData.XmlNode.Select("project");
            while (iterator.MoveNext() == true)
            {
                ProjectInfo projectInfo = new ProjectInfo();
                // Each matched node's OuterXml is wrapped in its own XmlData and passed, with the
                // caller's filter, to XmlConverter, which fills the new ProjectInfo.
                DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(new DalsaTix.Common.Xml.XmlData(iterator.Current.OuterXml), projectInfo, converterFilter);

                this.Add(projectInfo);
            }
            // Returns the collection itself, now holding the appended projects.
            return this;
        }

        public DalsaTix.Common.Xml.XmlData ConvertToXml(
            DalsaTix.Common.Xml.XmlData existingXmlData,
            object options)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("options", options);

            System.Xml.XmlElement xmlElement = existingXmlData.Document.CreateElement("projectlist");
            foreach (ProjectInfo projectInfo in this)
            {
                // Each project is serialized through XmlConverter with the same target XmlData and
                // options, and only its Xml text is kept for the list element.
                xmlElement.InnerXml += DalsaTix.Common.Xml.XmlConverter.ConvertToXml(
                    projectInfo, existingXmlData, options).Xml;
            }
            existingXmlData.Xml = xmlElement.OuterXml;
            return existingXmlData;
        }

        #endregion
    }

    #endregion
}
