/*
 * Role carries the data for a workflow role: its identity, supervisor, e-mail, skill and security
 * levels, type, member resources, a dynamic role id and a security key. Both the constructor and
 * the deserialization hook run Initialize, so Identity and AssociatedResources start as non-null
 * objects before anything reads them. Two export methods turn the role into XML. Each builds a
 * detached "role" element with the document held by the given XmlData, stores that element's outer
 * XML in the same XmlData instance and returns it. ConvertToXml needs export options that choose
 * between names and ids for references, while ConvertToBasicXml always writes ids and adds each
 * member's name and e-mail.
 */
namespace DalsaTix.Core.Model.Roles
{
    using System;
    using System.Xml;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// Represents a Role used in Workflow
    /// </summary>
    [DataContract]
    public class Role
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public Role()
        {
            // Initialize is shared with the OnDeserializing hook, so a constructed role and a
            // deserialized role start from the same defaults.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the identity of the Role
        /// </summary>
        [DataMember]
        public RoleIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the supervisory role of the Role
        /// </summary>
        [DataMember]
        public ResourceIdentity Supervisor { get; set; }

        /// <summary>
        /// Gets or sets the e-mail of the Role
        /// </summary>
        [DataMember]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the maximum level of any tasks the role can manage
        /// </summary>
        [DataMember]
        public short MaxSkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the minimum level of any tasks the role can manage
        /// </summary>
        [DataMember]
        public short MinSkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the security level of the Role
        /// </summary>
        [DataMember]
        public short SecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets the Role Type
        /// </summary>
        [DataMember]
        public RoleType RoleType { get; set; }

        /// <summary>
        /// Gets or sets the member identities of the role
        /// </summary>
        [DataMember]
        public ResourceIdentityCollection AssociatedResources { get; set; }

        /// <summary>
        /// Gets or sets the dynamic Roles Ids.
        /// </summary>
        [DataMember]
        public string DynamicRoleId { get; set; }


        /// <summary>
        /// Gets or sets the security key.
        /// </summary>
        [DataMember]
        public string SecurityKey { get; set; }
        /// <summary>
        /// Converts the Role to XML representation
        /// </summary>
        /// <param name="existingXmlData">Xml data instance to append to</param>
        /// <param name="options">Export options to use when creating the XML</param>
        /// <returns>XmlData instance representing this Role</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Both arguments are checked before the cast below, and options must actually be a
            // ProcessExportOptions, or the cast throws an InvalidCastException.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            ProcessExportOptions processExportOptions = (ProcessExportOptions)options;
            // The element is created from the caller's document but not appended to it; only its
            // OuterXml string is kept at the end of the method.
            XmlElement roleXmlElement = existingXmlData.Document.CreateElement("role");

            //RoleName
            XmlElement roleNameXmlElement = existingXmlData.Document.CreateElement("rolename");
            roleNameXmlElement.InnerText = this.Identity.Name;
            roleXmlElement.AppendChild(roleNameXmlElement);

            //RoleId
            XmlElement roleIdXmlelement = existingXmlData.Document.CreateElement("roleid");
            roleIdXmlelement.InnerText = this.Identity.Id;
            roleXmlElement.AppendChild(roleIdXmlelement);

            //SupervisorId
            XmlElement supervisorIdXmlelement = existingXmlData.Document.CreateElement("supervisorid");
            // A null Supervisor still produces an element, just an empty one, so the output always
            // contains a supervisorid element, for example "<supervisorid />".
            if (this.Supervisor != null)
            {
                // When ProcessDocument is true, the supervisor is written by Name rather than by
                // Id, and the member loop below follows the same switch, so one export refers to
                // every resource the same way.
                if (processExportOptions.ProcessDocument)
                {
                    supervisorIdXmlelement.InnerText = this.Supervisor.Name;
                }
                else
                {
                    supervisorIdXmlelement.InnerText = this.Supervisor.Id;
                }
            }

            roleXmlElement.AppendChild(supervisorIdXmlelement);

            //EmailId
            XmlElement emailIdXmlelement = existingXmlData.Document.CreateElement("emailid");
            emailIdXmlelement.InnerText = this.EmailAddress;
            roleXmlElement.AppendChild(emailIdXmlelement);

            //MinSkillLevel
            XmlElement minSkillLevelXmlelement = existingXmlData.Document.CreateElement("skilllevelmin");
            // Invariant culture keeps the text of the numbers independent of the thread's culture,
            // so a level of -3 is always written as "-3".
            minSkillLevelXmlelement.InnerText = Convert.ToString(this.MinSkillLevel, CultureInfo.InvariantCulture);
            roleXmlElement.AppendChild(minSkillLevelXmlelement);

            //MaxSkillLevel
            XmlElement maxSkillLevelXmlelement = existingXmlData.Document.CreateElement("skilllevelmax");
            maxSkillLevelXmlelement.InnerText = Convert.ToString(this.MaxSkillLevel, CultureInfo.InvariantCulture);
            roleXmlElement.AppendChild(maxSkillLevelXmlelement);

            //SecurityLevel
            XmlElement securityLevelXmlelement = existingXmlData.Document.CreateElement("secuiritylevel");
            securityLevelXmlelement.InnerText = Convert.ToString(this.SecurityLevel, CultureInfo.InvariantCulture);
            roleXmlElement.AppendChild(securityLevelXmlelement);

            //RoleType
            XmlElement roleTypeXmlelement = existingXmlData.Document.CreateElement("roletype");
            // Casting to short writes the enum's numeric value rather than its name, so a RoleType
            // whose underlying value is 2 is written as "2".
            roleTypeXmlelement.InnerText = Convert.ToString((short)this.RoleType, CultureInfo.InvariantCulture);
            roleXmlElement.AppendChild(roleTypeXmlelement);

            //AssociatedResources
            XmlElement resourcesXmlelement = existingXmlData.Document.CreateElement("roleresourceids");
            // Each member adds one resourceid child, in collection order. An empty collection,
            // which is what Initialize creates, still leaves an empty roleresourceids element in
            // the output.
            foreach (ResourceIdentity resourceIdentity in this.AssociatedResources)
            {
                XmlElement resourceIdXmlelement = existingXmlData.Document.CreateElement("resourceid");
                if (processExportOptions.ProcessDocument)
                {
                    resourceIdXmlelement.InnerText = resourceIdentity.Name;
                }
                else
                {
                    resourceIdXmlelement.InnerText = resourceIdentity.Id;
                }
                resourcesXmlelement.AppendChild(resourceIdXmlelement);
            }

            roleXmlElement.AppendChild(resourcesXmlelement);
            // Only this method writes the security key; ConvertToBasicXml leaves it out.
            XmlElement securityKeyelement = existingXmlData.Document.CreateElement("securitykey");
            securityKeyelement.InnerText = this.SecurityKey;
            roleXmlElement.AppendChild(securityKeyelement);
            // The caller gets the role markup through the Xml property of the same instance it
            // passed in, and the return value is that same instance.
            existingXmlData.Xml = roleXmlElement.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Converts the Role to basic xml representation
        /// </summary>
        /// <param name="existingXmlData">Xml data instance to append to</param>        
        /// <returns>XmlData instance representing this Role</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public XmlData ConvertToBasicXml(XmlData existingXmlData)
        {
            // This variant takes no export options, so nothing in its output depends on
            // ProcessDocument.
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            XmlElement roleXmlElement = existingXmlData.Document.CreateElement("role");

            //RoleName
            XmlElement roleNameXmlElement = existingXmlData.Document.CreateElement("rolename");
            roleNameXmlElement.InnerText = this.Identity.Name;
            roleXmlElement.AppendChild(roleNameXmlElement);

            //RoleId
            XmlElement roleIdXmlelement = existingXmlData.Document.CreateElement("roleid");
            roleIdXmlelement.InnerText = this.Identity.Id;
            roleXmlElement.AppendChild(roleIdXmlelement);

            //SupervisorId
            XmlElement supervisorIdXmlelement = existingXmlData.Document.CreateElement("supervisorid");
            if (this.Supervisor != null)
            {
                // Unlike ConvertToXml, the supervisor is always written by Id here.
                supervisorIdXmlelement.InnerText = this.Supervisor.Id;
            }

            roleXmlElement.AppendChild(supervisorIdXmlelement);

            //EmailId
            XmlElement emailIdXmlelement = existingXmlData.Document.CreateElement("emailid");
            emailIdXmlelement.InnerText = this.EmailAddress;
            roleXmlElement.AppendChild(emailIdXmlelement);

            //MinSkillLevel
            XmlElement minSkillLevelXmlelement = existingXmlData.Document.CreateElement("skilllevelmin");
            minSkillLevelXmlelement.InnerText = Convert.ToString(this.MinSkillLevel, CultureInfo.InvariantCulture);
            roleXmlElement.AppendChild(minSkillLevelXmlelement);

            //MaxSkillLevel
            XmlElement maxSkillLevelXmlelement = existingXmlData.Document.CreateElement("skilllevelmax");
            maxSkillLevelXmlelement.InnerText = Convert.ToString(this.MaxSkillLevel, CultureInfo.InvariantCulture);
            roleXmlElement.AppendChild(maxSkillLevelXmlelement);

            //SecurityLevel
            XmlElement securityLevelXmlelement = existingXmlData.Document.CreateElement("secuiritylevel");
            securityLevelXmlelement.InnerText = Convert.ToString(this.SecurityLevel, CultureInfo.InvariantCulture);
            roleXmlElement.AppendChild(securityLevelXmlelement);

            //RoleType
            XmlElement roleTypeXmlelement = existingXmlData.Document.CreateElement("roletype");
            roleTypeXmlelement.InnerText = Convert.ToString((short)this.RoleType, CultureInfo.InvariantCulture);
            roleXmlElement.AppendChild(roleTypeXmlelement);

            //AssociatedResources
            XmlElement resourcesXmlelement = existingXmlData.Document.CreateElement("rolemember");
            foreach (ResourceIdentity resourceIdentity in this.AssociatedResources)
            {
                XmlElement resourceIdXmlelement = existingXmlData.Document.CreateElement("resourceid");
                resourceIdXmlelement.InnerText = resourceIdentity.Id;
                resourcesXmlelement.AppendChild(resourceIdXmlelement);

                XmlElement resourceNamelement = existingXmlData.Document.CreateElement("resourcename");
                resourceNamelement.InnerText = resourceIdentity.Name;
                resourcesXmlelement.AppendChild(resourceNamelement);

                XmlElement resourceEmailAddresselement = existingXmlData.Document.CreateElement("emailaddress");
                resourceEmailAddresselement.InnerText = resourceIdentity.EmailAddress;
                resourcesXmlelement.AppendChild(resourceEmailAddresselement);
            }

            roleXmlElement.AppendChild(resourcesXmlelement);
            existingXmlData.Xml = roleXmlElement.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        /// Initializes required default values
        /// </summary>
        private void Initialize()
        {
            // The export methods read Identity.Name and Identity.Id and loop over
            // AssociatedResources, so these defaults let a newly created role convert without null
            // checks.
            this.Identity = new RoleIdentity();
            this.AssociatedResources = new ResourceIdentityCollection();
        }

        /// <summary>
        /// Method executed when the class is being initialized from serialization
        /// </summary>        
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Data contract deserialization does not run constructors, so this hook supplies the
            // defaults first; any members present in the data then overwrite them.
            this.Initialize();
        }
    }
}
