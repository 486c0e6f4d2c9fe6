using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.Xpdl;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// Represents the Same As resource details.
    /// </summary>
    [DataContract]
    public class SameAsResource
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SameAsResource"/> class.
        /// </summary>
        public SameAsResource()
        {
            // SpecificActivity is created here so a new rule never has a null activity. SameAsType
            // and SpecificActivityResourceType keep their enum default of zero.
            Initialize();
        }
        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the type of the same as.
        /// </summary>
        /// <value>The type of the same as.</value>
        [DataMember]
        public SameAsResourceType SameAsType { get; set; }

        /// <summary>
        /// Gets or sets the specific activity.
        /// </summary>
        /// <value>The specific activity.</value>
        [DataMember]
        public NodeIdentity SpecificActivity { get; set; }

        /// <summary>
        /// Gets or sets the type of the specific activity resource.
        /// </summary>
        /// <value>The type of the specific activity resource.</value>
        [DataMember]
        public SpecificActivityResourceType SpecificActivityResourceType { get; set; }
        #endregion Public Properties

        #region Internal Methods

        /// <summary>
        /// Gets the type of the same as as string.
        /// </summary>
        /// <returns>SameAsResourceType.</returns>
        internal string GetSameAsTypeAsString()
        {
            // The text comes from EnumDescriptor, not from Enum.ToString, so it can differ from
            // the member name.
            return EnumDescriptor.GetDescription(SameAsType);
        }
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            SpecificActivity = new NodeIdentity();
        }

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this is the only place that
            // creates SpecificActivity on deserialization. If the payload leaves out
            // SpecificActivity, this empty identity is kept instead of null.
            Initialize();
        }
        #endregion Private Methods
    }

    /// <summary>
    /// Represents a resource.
    /// </summary>
    [DataContract]
    [KnownType(typeof(WorkerGroupResource))]
    [KnownType(typeof(WorkerResource))]
    public class Resource
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Resource"/> class.
        /// </summary>
        public Resource()
        {
            // Every new instance gets its own generated Id, so two default resources never share
            // an identity.
            Initialize();
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>The server.</value>
        [DataMember]
        public ServerIdentity Server { get; set; }

        /// <summary>
        /// Gets or sets the security level of the class. A lower value indicates a higher value level in the group
        /// </summary>
        /// <value>The security level.</value>
        [DataMember]
        public int SecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets the maximum skill level.
        /// </summary>
        /// <value>The maximum skill level.</value>
        [DataMember]
        public int SkillLevelMax { get; set; }

        /// <summary>
        /// Gets or sets the minimum skill level.
        /// </summary>
        /// <value>The minimum skill level.</value>
        [DataMember]
        public int SkillLevelMin { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>The email address.</value>
        [DataMember]
        public string EmailAddress { get => Identity.EmailAddress; set => Identity.EmailAddress = value; }

        /// <summary>
        /// Gets or sets the supervisor.
        /// </summary>
        /// <value>The supervisor.</value>
        [DataMember]
        public ResourceIdentity Supervisor { get; set; }

        /// <summary>
        /// Gets or sets the resource type.
        /// </summary>
        /// <value>The resource type.</value>
        [DataMember]
        public short ResourceType { get => (short)Identity.ResourceType; set => Identity.ResourceType = (ResourceType)value; }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        /// <value>The last modified user.</value>
        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        /// <value>The last modified date.</value>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the nt name.
        /// </summary>
        /// <value>The nt name.</value>
        [DataMember]
        public string NTName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [overwrite].
        /// </summary>
        /// <value><c>true</c> if [overwrite]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Overwrite { get; set; }

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        /// <value>The group id.</value>
        [DataMember]
        public ResourceIdentity GroupId { get; set; }

        /// <summary>
        /// Gets or sets the resource extension fields.
        /// </summary>
        /// <value>The resource extension fields.</value>
        [DataMember]
        public ResourceExtensionFieldCollection ExtensionFields { get; set; }
        #endregion Public Properties

        /// <summary>
        /// Converts from XML.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="additionalInformation">The additional information.</param>
        public virtual void ConvertFromXml(XmlData xmlData, object additionalInformation)
        {
            // Identity is read first because it converts its own part of the node. The remaining
            // elements are then read from the same navigator.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);
            Identity.ConvertFromXml(xmlData, additionalInformation);
            var xPathNavigator = xmlData.XmlNode;

            // All five elements are required. SelectSingleNode returns null for a missing element,
            // so a missing one throws NullReferenceException. ValueAsInt throws if the text is not
            // an integer.
            EmailAddress = xPathNavigator.SelectSingleNode("emailaddress").Value;
            Category.Id = xPathNavigator.SelectSingleNode("categoryid").Value;
            SecurityLevel = xPathNavigator.SelectSingleNode("securitylevel").ValueAsInt;
            SkillLevelMax = xPathNavigator.SelectSingleNode("skilllevelmax").ValueAsInt;
            SkillLevelMin = xPathNavigator.SelectSingleNode("skilllevelmin").ValueAsInt;
            // Supervisor is replaced, not updated, so only its Id comes from the XML.
            Supervisor = new ResourceIdentity();
            Supervisor.Id = xPathNavigator.SelectSingleNode("supervisorid").Value;
            // Server always takes GlobalSettings.ServerId; the XML has no server element and
            // cannot override it.
            Server = new ServerIdentity();
            Server.Id = GlobalSettings.ServerId;
        }

        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="rootElement">The root element.</param>
        /// <returns>XmlData.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public virtual XmlData ConvertToXml(XmlData existingXmlData, XmlElement rootElement)
        {
            // rootElement must belong to existingXmlData.Document. The new elements are created in
            // that document, and AppendChild rejects nodes from another document.
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("rootElement", rootElement);
            var xml = new XmlData();
            // This replaces every existing child of rootElement with the identity XML. The
            // elements below are then appended after it.
            rootElement.InnerXml = Identity.ConvertToXml(existingXmlData, rootElement).Xml;

            // Element names match the ones ConvertFromXml reads, so the output can be read back by
            // the same class.
            var emailAddressElement = existingXmlData.Document.CreateElement("emailaddress");
            emailAddressElement.InnerText = Convert.ToString(EmailAddress, CultureInfo.InvariantCulture);
            rootElement.AppendChild(emailAddressElement);

            var categoryIdElement = existingXmlData.Document.CreateElement("categoryid");
            categoryIdElement.InnerText = Convert.ToString(Category.Id, CultureInfo.InvariantCulture);
            rootElement.AppendChild(categoryIdElement);

            var securityLevelElement = existingXmlData.Document.CreateElement("securitylevel");
            securityLevelElement.InnerText = Convert.ToString(SecurityLevel, CultureInfo.InvariantCulture);
            rootElement.AppendChild(securityLevelElement);

            var skilLevelMaxElement = existingXmlData.Document.CreateElement("skilllevelmax");
            skilLevelMaxElement.InnerText = Convert.ToString(SkillLevelMax, CultureInfo.InvariantCulture);
            rootElement.AppendChild(skilLevelMaxElement);

            var skillLevelMinElement = existingXmlData.Document.CreateElement("skilllevelmin");
            skillLevelMinElement.InnerText = Convert.ToString(SkillLevelMin, CultureInfo.InvariantCulture);
            rootElement.AppendChild(skillLevelMinElement);

            // Supervisor is not created by Initialize. It must be set, for example by
            // ConvertFromXml, before this call, or this line throws.
            var supervisorIdElement = existingXmlData.Document.CreateElement("supervisorid");
            supervisorIdElement.InnerText = Convert.ToString(Supervisor.Id, CultureInfo.InvariantCulture);
            rootElement.AppendChild(supervisorIdElement);
            // The returned XmlData holds only the inner XML string. rootElement itself is also
            // left modified.
            xml.Xml = rootElement.InnerXml;

            return xml;
        }

        /// <summary>
        /// Converts from xpdl.
        /// </summary>
        /// <param name="resourceXmlNode">The resource node.</param>
        /// <param name="serverLevel">The resource xpdl level.</param>
        /// <param name="packageLevelElements">The package level elements.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode resourceXmlNode, bool serverLevel, XpdlPackageLevelElement packageLevelElements)
        {
            var identity = new XpdlElementIdentity();
            try
            {
                // packageLevelElements is passed so the participant can be looked up at package
                // level as well as in resourceXmlNode.
                identity = XpdlUtilityMethods.SetElementIdentity(resourceXmlNode, packageLevelElements, "Participant");
            }
            catch (System.Exception)
            {
                // identity still holds the instance created above, because the assignment did not
                // complete. Its Name and Id are copied before the original exception is rethrown
                // with its stack.
                Identity.Name = identity.Name;
                Identity.UserId = identity.Id;
                throw;
            }

            // Only server-level participants are mapped by ParticipantType. If that node is
            // absent, the current ResourceType is kept.
            if (serverLevel == true)
            {
                var xpdlTypeNode = XpdlUtilityMethods.SelectNode(resourceXmlNode, XpdlUtilityMethods.ConstructXPath("ParticipantType"), packageLevelElements);

                if (xpdlTypeNode != null)
                {
                    var resType = XpdlUtilityMethods.GetAttributeValue(xpdlTypeNode, "Type");
                    ConvertParticipantToResource(resType);
                }
            }
            else
            {
                // Participants that are not at server level always become fixed roles, whatever
                // their XPDL type.
                Identity.ResourceType = Enumerations.ResourceType.RoleFixed;
            }

            // Name and UserId are set after the type, so both branches end with the same identity
            // fields.
            Identity.Name = identity.Name;
            Identity.UserId = identity.Id;
        }

        /// <summary>
        /// Sets the role data.
        /// </summary>
        /// <returns>Role.</returns>
        public Role SetRoleData()
        {
            // The pairing of MaxSkillLevel 1 and MinSkillLevel 10 matches ResourceSummary.
            // Resource itself defaults to the opposite pairing, 10 and 1.
            var role = new Role();
            role.Identity = new RoleIdentity();
            role.MaxSkillLevel = 1;
            role.MinSkillLevel = 10;
            role.SecurityLevel = 1;
            // An empty Id and a null Supervisor leave the role with no stored key and no
            // supervisor. Only the name is carried over from this resource.
            role.Identity.Id = string.Empty;
            role.Identity.Name = Identity.Name;
            role.RoleType = RoleType.Fixed;
            role.Supervisor = null;

            return role;
        }

        #region Private Methods

        /// <summary>
        /// Convert the xpdl type to server resource type
        /// </summary>
        /// <param name="resType"></param>
        private void ConvertParticipantToResource(string resType)
        {
            // Enum.IsDefined with a string matches member names exactly and is case-sensitive. Any
            // other spelling falls to NonhumanOnly. A null resType throws ArgumentNullException.
            if (Enum.IsDefined(typeof(XpdlParticipantType), resType))
            {
                XpdlParticipantType resourceType = (XpdlParticipantType)Enum.Parse(typeof(XpdlParticipantType), resType);

                switch (resourceType)
                {
                    case XpdlParticipantType.ORGANIZATIONAL_UNIT:
                    case XpdlParticipantType.RESOURCE_SET:
                    case XpdlParticipantType.ROLE:
                        Identity.ResourceType = Enumerations.ResourceType.GroupOfWorkers;
                        break;

                    // The cast below needs this instance to be a WorkerResource. A plain Resource
                    // or a WorkerGroupResource throws InvalidCastException here. WorkingCategory
                    // takes the current category Id with an empty name.
                    case XpdlParticipantType.HUMAN:
                    case XpdlParticipantType.RESOURCE:
                        Identity.ResourceType = Enumerations.ResourceType.Worker;
                        ((WorkerResource)this).WorkingCategory = new CategoryIdentity(Category.Id, string.Empty);
                        break;

                    // Any defined participant type not listed above is treated the same as an
                    // unknown one.
                    default:
                        Identity.ResourceType = Enumerations.ResourceType.NonhumanOnly;
                        break;
                }
            }
            else
            {
                Identity.ResourceType = Enumerations.ResourceType.NonhumanOnly;
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // This also runs on deserialization. The generated Id is then overwritten whenever the
            // payload carries an Identity.
            Identity = new ResourceIdentity();
            // EmailAddress and ResourceType forward to Identity without a null check, so Identity
            // must never be set to null.
            Identity.Id = BinaryConverter.GenerateGuid();
            Server = new ServerIdentity();
            Category = new CategoryIdentity();
            // SecurityLevel 10 with skills running from 1 to 10 are the defaults for a resource
            // built in code. ResourceSummary uses 1, 1 and 10 instead.
            SecurityLevel = 10;
            SkillLevelMax = 10;
            SkillLevelMin = 1;
            GroupId = new ResourceIdentity();
            ExtensionFields = new ResourceExtensionFieldCollection();
        }

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors. Without this call, nested identities and
            // ExtensionFields would be null whenever the payload leaves them out.
            Initialize();
        }

        #endregion Private Methods
    }

    /// <summary>
    /// Represents the summary for this resource.
    /// </summary>
    [DataContract]
    public class ResourceSummary
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceSummary"/> class.
        /// </summary>
        public ResourceSummary()
        {
            // This fills in defaults, including an empty ProfilePictureName.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceSummary"/> class with specific resource information.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="resourceType"></param>
        /// <param name="serverId"></param>
        /// <param name="emailAddress"></param>
        public ResourceSummary(string id, string name, ResourceType resourceType, string serverId, string emailAddress)
        {
            // These values copy Initialize, except that ProfilePictureName is left null here.
            Identity = new ResourceIdentity();
            Category = new CategoryIdentity();
            WorkingCategory = new CategoryIdentity();
            Server = new ServerIdentity();
            SecurityLevel = 1;
            SkillLevelMax = 1;
            SkillLevelMin = 10;
            IsResourceGroup = false;
            ManagerialLevel = 0;
            Identity.Id = id;
            Identity.Name = name;
            Identity.ResourceType = resourceType;
            Identity.EmailAddress = emailAddress;
            Server.Id = serverId;
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the working category.
        /// </summary>
        /// <value>The working category.</value>
        [DataMember]
        public CategoryIdentity WorkingCategory { get; set; }

        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>The server.</value>
        [DataMember]
        public ServerIdentity Server { get; set; }

        /// <summary>
        /// Gets or sets the security level.
        /// </summary>
        /// <value>The security level.</value>
        [DataMember]
        public int SecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets the maximum skill level.
        /// </summary>
        /// <value>The maximum skill level.</value>
        [DataMember]
        public int SkillLevelMax { get; set; }

        /// <summary>
        /// Gets or sets the minimum skill level.
        /// </summary>
        /// <value>The minimum skill level.</value>
        [DataMember]
        public int SkillLevelMin { get; set; }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        [DataMember]
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the resource image URL.
        /// </summary>
        /// <value>The resource image URL.</value>
        [XmlIgnore]
        [DataMember]
        public Uri ResourceImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>The email address.</value>
        [DataMember]
        public string EmailAddress
        {
            // With no Identity, reading gives an empty string and writing is silently ignored.
            get
            {
                if (Identity != null)
                {
                    return Identity.EmailAddress;
                }

                return string.Empty;
            }
            set
            {
                if (Identity != null)
                {
                    Identity.EmailAddress = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is resource group.
        /// </summary>
        /// <value><c>true</c> if this instance is resource group; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsResourceGroup { get; set; }

        /// <summary>
        /// Gets or sets the managerial level.
        /// </summary>
        /// <value>The managerial level.</value>
        [DataMember]
        public short ManagerialLevel { get; set; }

        /// <summary>
        /// Gets or sets the resource type.
        /// </summary>
        /// <value>The resource type.</value>
        [DataMember]
        public short ResourceType
        {
            // With no Identity, reading gives 0 and writing is ignored. Any other value is cast to
            // ResourceType with no range check.
            get
            {
                if (Identity != null)
                {
                    return (short)Identity.ResourceType;
                }

                return 0;
            }
            set
            {
                if (Identity != null)
                {
                    Identity.ResourceType = (ResourceType)value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the profile picture file.
        /// </summary>
        /// <value>The name of the profile picture file.</value>
        [DataMember]
        public string ProfilePictureName { get; set; }

        /// <summary>
        /// Gets or sets the note count.
        /// </summary>
        /// <value>The note count.</value>
        [DataMember]
        public int NoteCount { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        [DataMember]
        public DateTime? EndDate { get; set; }
        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Initializes the <see cref="ResourceSummary"/> class.
        /// </summary>
        private void Initialize()
        {
            // SkillLevelMax 1 and SkillLevelMin 10 are kept in step with the other constructor and
            // with Resource.SetRoleData.
            Identity = new ResourceIdentity();
            Category = new CategoryIdentity();
            WorkingCategory = new CategoryIdentity();
            Server = new ServerIdentity();
            SecurityLevel = 1;
            SkillLevelMax = 1;
            SkillLevelMin = 10;
            IsResourceGroup = false;
            ManagerialLevel = 0;
            ProfilePictureName = string.Empty;
            NoteCount = 0;
        }

        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Constructors are skipped on deserialization. This call makes sure members missing
            // from the payload get the same defaults as a new instance.
            Initialize();
        }
        #endregion Private Methods
    }
}
