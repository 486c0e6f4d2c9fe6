/*
 * Holds one category's identity, description, parent, resource access list and last-modified
 * details as a data contract, and converts it to and from XML. The constructor and the
 * deserialization hook both run Initialize, so identity, description and resource access list
 * start non-null whether the object is built in code or read from a payload. Every value assigned
 * to Description passes through CheckDescriptionLength and is capped at 200 characters.
 * ConvertFromXpdl assigns the description through that same setter. ConvertToXml writes a flat
 * categorydetails element. ConvertFromXpdl fills name and description from an XPDL package node
 * and records any failure in the package's error list before rethrowing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.Xpdl;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using System.Xml;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Personas;

namespace DalsaTix.Core.Model.Categories
{
    [DataContract]
    [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "ok")]
    [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
    public class Category
    {
        #region Private Fields
        private CategoryIdentity identity;
        private string description;
        private ResourceAccessCollection resourceAccessList;
        /// <summary>
        /// Left null by Initialize, so a category has no parent until one is assigned; ConvertToXml
        /// checks for null here.
        /// </summary>
        private CategoryIdentity parentCategory;
        private DateTime lastModifiedDate;
        private string lastModifiedUser;
        #endregion Private Fields

        #region Constructor
        public Category()
        {
            this.Initialize();
        }
        #endregion Constructor

        #region DataMember Properties

        [DataMember]
        public CategoryIdentity Identity
        {
            get
            {
                return identity;
            }
            set
            {
                identity = value;
            }
        }

        [DataMember]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                // Values longer than 200 characters are stored truncated, so reading the property
                // back can give a shorter string than was set.
                description = CheckDescriptionLength(value);
            }
        }

        [DataMember]
        public ResourceAccessCollection ResourceAccessList
        {
            get
            {
                return resourceAccessList;
            }
            set
            {
                resourceAccessList = value;
            }
        }
        [DataMember]
        public CategoryIdentity ParentCategory
        {
            get
            {
                return parentCategory;
            }
            set
            {
                parentCategory = value;
            }
        }

        [DataMember]
        public DateTime LastModifiedDate
        {
            get
            {
                return lastModifiedDate;
            }
            set
            {
                lastModifiedDate = value;
            }
        }

        [DataMember]
        public string LastModifiedUser
        {
            get
            {
                return lastModifiedUser;
            }
            set
            {
                lastModifiedUser = value;
            }
        }


        /// <summary>
        /// Has no backing field and is not touched by Initialize, so it stays null unless set or
        /// present in the payload.
        /// </summary>
        [DataMember]
        public string LastModifiedUserName { get; set; }

        #endregion  //DataMember Properties

        #region Methods
        /// <summary>
        /// Replaces the Xml of the given XmlData with a categorydetails element whose children are
        /// categoryid, categoryname, description and parentcategoryid, in that order. It returns
        /// the same instance it was given. Identity must be non-null, because its Id and Name are
        /// read without a check.
        /// </summary>
        public XmlData ConvertToXml(XmlData xmlData)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            XmlDocument doc = new XmlDocument();
            XmlElement rootElement = doc.CreateElement("categorydetails");
            XmlElement categoryId = doc.CreateElement("categoryid");
            categoryId.InnerText = Convert.ToString(Identity.Id, CultureInfo.InvariantCulture);
            rootElement.AppendChild(categoryId);
            XmlElement categoryName = doc.CreateElement("categoryname");
            categoryName.InnerText = Convert.ToString(Identity.Name, CultureInfo.InvariantCulture);
            rootElement.AppendChild(categoryName);
            XmlElement categoryDescription = doc.CreateElement("description");
            categoryDescription.InnerText = Convert.ToString(Description, CultureInfo.InvariantCulture);
            rootElement.AppendChild(categoryDescription);
            // The parentcategoryid element is always written. It stays empty when there is no
            // parent or the parent Id is null, empty or whitespace; for example, an Id of "   "
            // gives an empty element.
            XmlElement parentCategoryId = doc.CreateElement("parentcategoryid");
            if (ParentCategory != null && !string.IsNullOrWhiteSpace(ParentCategory.Id))
            {
                parentCategoryId.InnerText = Convert.ToString(ParentCategory.Id, CultureInfo.InvariantCulture);
            }
            rootElement.AppendChild(parentCategoryId);
            xmlData.Xml = rootElement.OuterXml;
            return xmlData;
        }

        /// <summary>
        /// Both arguments must be non-null. The name and the PackageHeader/Description node are
        /// both resolved through XpdlUtilityMethods against packageLevelElements.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        [SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode categoryXmlNode, XpdlPackageLevelElement packageLevelElements)
        {
            ArgumentValidator.ValidateForNotNull("categoryXmlNode", categoryXmlNode);
            ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElements);
            try
            {
                // Reset first, so a failed import does not leave an earlier Id and Name on the
                // object.
                identity = new CategoryIdentity();
                XpdlElementIdentity elementIdentity = XpdlUtilityMethods.SetElementIdentity(categoryXmlNode, packageLevelElements, "Package");
                XmlNode descriptionNode = XpdlUtilityMethods.SelectNode(categoryXmlNode, XpdlUtilityMethods.ConstructXPath("PackageHeader", "Description"), packageLevelElements);
                // A missing description node leaves Description unchanged. A present one goes
                // through the setter and is capped at 200 characters.
                if (descriptionNode != null)
                {
                    Description = descriptionNode.InnerText;
                }
                this.identity.Name = elementIdentity.Name;
                // The Id comes from BinaryConverter.GenerateGuid, not from the XPDL node, so only
                // the name carries over from the source.
                this.identity.Id = BinaryConverter.GenerateGuid();
            }
            catch (UserException ne)
            {
                // A UserException is recorded as a warning tagged with the name set so far, then
                // rethrown. The caller therefore gets both the error-list entry and the exception.
                XpdlImportError errorSummary = new XpdlImportError();
                errorSummary.Warning = ne.Message;
                errorSummary.ElementName = this.identity.Name;
                packageLevelElements.WarningsAndErrors.Add(errorSummary);
                throw ne;
            }
            catch (System.Exception)
            {
                // Any other failure is recorded as a failed reason with fixed text, then rethrown
                // unchanged.
                XpdlImportError errorSummary = new XpdlImportError();
                errorSummary.FailedReason = " Attributes in Xpdl are not valid";
                errorSummary.ElementName = "Package Import:";
                packageLevelElements.WarningsAndErrors.Add(errorSummary);
                throw;
            }
        }

        /// <summary>
        /// Returns one entry that pairs a fixed localisation Id with Identity.Name as it is at the
        /// time of the call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Ok")]
        public LocalisedStringCollection GetLocalisationStrings()
        {
            LocalisedStringCollection localisedStringCollection = new LocalisedStringCollection {
                   new LocalisedString { Id = "B0347283E9C40F3199BF3E9BE0999S6D", Value = this.identity.Name },
               };
            return localisedStringCollection;
        }

        #endregion //Methods

        #region Private

        /// <summary>
        /// ResourceAccessList is set through its property and the other two through their fields.
        /// parentCategory and the last-modified members keep their defaults.
        /// </summary>
        private void Initialize()
        {
            this.description = string.Empty;
            this.identity = new CategoryIdentity();
            this.ResourceAccessList = new ResourceAccessCollection();
        }
        /// <summary>
        /// DataContractSerializer does not run the constructor, so this hook applies the same
        /// defaults before member values are read. Members absent from the payload keep those
        /// defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// Null or empty input is returned as is. Longer input is cut to its first 200 characters:
        /// 250 characters become 200, while exactly 200 pass unchanged.
        /// </summary>
        private string CheckDescriptionLength(string categoryDescription)
        {
            if (!string.IsNullOrEmpty(categoryDescription) && (categoryDescription.Length > 200))
            {
                categoryDescription = categoryDescription.Substring(0, 200);
            }

            return categoryDescription;
        }
        #endregion //Private
    }
}
