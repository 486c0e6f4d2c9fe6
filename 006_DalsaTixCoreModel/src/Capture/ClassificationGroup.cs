/*
 * Carries a classification group's details, its document groups and its resource access tokens,
 * and writes them out as XML. The constructor and the OnDeserializing hook both call Initialize,
 * so nested identities and collections start non-null whether the group is built in code or read
 * by a data contract serializer. ConvertToXml builds elements in the caller's XmlDocument but
 * returns them only as text in the caller's XmlData. AppendText writes each leaf element, and the
 * token list comes from the access collection's own conversion.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class ClassificationGroup
    {
        /// <summary>
        /// Fills the nested members so ConvertToXml can dereference Identity without a check; a
        /// caller that later sets Identity to null makes that method throw.
        /// </summary>
        public ClassificationGroup()
        {
            this.Initialize();
        }

        [DataMember]
        public ClassificationGroupIdentity Identity { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public CaptureItemStatus Status { get; set; }

        [DataMember]
        public bool IsShared { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public DocumentGroupIdentityCollection DocumentGroups { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public TransConfModule LockedByModule { get; set; }

        [DataMember]
        public bool ClassificationOnlineLearningEnabled { get; set; }

        [DataMember]
        public long ClassificationMaxDocCount { get; set; }

        [DataMember]
        public string ClassificationOnlineLearningFolderId { get; set; }

        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        [DataMember]
        public PermissionType ResourcePermissionType { get; set; }

        [DataMember]
        public bool OverwriteDocumentTypes { get; set; }

        [DataMember]
        public DocumentTypeIdentityCollection OverwrittenDocumentTypes { get; set; }

        /// <summary>
        /// Writes the group as the collection reads it back: a classificationgroup element with
        /// its details, document groups and access tokens.
        /// </summary>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // existingXmlData is checked before anything else because its Document supplies every
            // element created below.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // Elements are only created by this document and never appended to it, so the document
            // itself is left unchanged.
            XmlDocument document = existingXmlData.Document;
            XmlElement group = document.CreateElement("classificationgroup");

            XmlElement details = document.CreateElement("classificationgroupdetails");
            AppendText(details, "id", this.Identity.Id);
            // The invariant culture keeps the text independent of the current thread culture, so a
            // reader in any locale parses it the same way.
            AppendText(details, "version", this.Identity.Version.ToString(CultureInfo.InvariantCulture));
            AppendText(details, "name", this.Identity.Name);
            // The status is written as its numeric short value, not as the enum member's name.
            AppendText(details, "status", ((short)this.Status).ToString(CultureInfo.InvariantCulture));
            AppendText(details, "isshared", this.IsShared ? "1" : "0");
            // A default group holds the empty CategoryIdentity from Initialize, so it gets no
            // categoryid element at all, rather than an empty one.
            if (this.Category != null && !string.IsNullOrEmpty(this.Category.Id))
            {
                AppendText(details, "categoryid", this.Category.Id);
            }

            // The invariant culture's general pattern puts the month before the day, whatever the
            // server locale is.
            AppendText(details, "lastmodifieddate", this.LastModifiedDate.ToString(CultureInfo.InvariantCulture));
            // A null user still yields an empty lastmodifieduser element through AppendText.
            AppendText(details, "lastmodifieduser", this.LastModifiedUser != null ? this.LastModifiedUser.Id : null);
            AppendText(details, "description", this.Description);
            group.AppendChild(details);

            // The list element is always written, and it is empty when DocumentGroups is null or
            // holds no groups.
            XmlElement documentGroups = document.CreateElement("documentgrouplist");
            if (this.DocumentGroups != null)
            {
                foreach (DocumentGroupIdentity documentGroup in this.DocumentGroups)
                {
                    XmlElement documentGroupElement = document.CreateElement("documentgroup");
                    AppendText(documentGroupElement, "documentgroupid", documentGroup.Id);
                    AppendText(documentGroupElement, "name", documentGroup.Name);
                    AppendText(documentGroupElement, "version", documentGroup.Version.ToString(CultureInfo.InvariantCulture));
                    documentGroups.AppendChild(documentGroupElement);
                }
            }

            group.AppendChild(documentGroups);

            if (this.ResourceAccessTokens != null)
            {
                XmlElement tokens = document.CreateElement("resourceaccesstokens");
                // The tokens are converted into a fresh XmlData and only their text is copied in,
                // so they never touch the caller's XmlData.
                tokens.InnerXml = this.ResourceAccessTokens.ConvertToXml(new XmlData(), options).Xml;
                group.AppendChild(tokens);
            }

            // The caller's Xml is overwritten with this group's markup, and the same object is
            // returned.
            existingXmlData.Xml = group.OuterXml;
            return existingXmlData;
        }

        private static void AppendText(XmlElement parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            // Null text becomes an empty element, so every requested element exists in the output.
            element.InnerText = text ?? string.Empty;
            parent.AppendChild(element);
        }

        private void Initialize()
        {
            this.Identity = new ClassificationGroupIdentity();
            this.Category = new CategoryIdentity();
            this.DocumentGroups = new DocumentGroupIdentityCollection();
            this.LastModifiedUser = new ResourceIdentity();
            this.ResourceAccessTokens = new ResourceAccessCollection();
        }

        /// <summary>
        /// A data contract serializer runs no constructor, so this hook restores the defaults, and
        /// members missing from the payload keep them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
