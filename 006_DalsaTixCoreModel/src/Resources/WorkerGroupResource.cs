/*
 * Models a group of workers as a resource and moves it between object form, an XML import and
 * export form, and the repository. Both constructors and the deserialization hook set the same
 * defaults: an empty associated-resource list, the GroupOfWorkers type on the identity, and
 * Internal and UpdateGroupMembers both true. ConvertFromXml lets the base resource read its own
 * fields first. It then picks up the work allocation rule and the security key, and reads the
 * associated members only when the import options ask for them. ConvertToXml writes a flat run of
 * resource elements into a caller-supplied root element and returns that element's inner XML in a
 * new XmlData. LoadFromRepository overwrites this instance with the stored group of the same
 * identity.
 */
namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.WorkAllocation;

    /// <summary>
    /// The worker group resource class.
    /// </summary>
    [DataContract]
    public class WorkerGroupResource : Resource
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkerGroupResource"/> class.
        /// </summary>
        public WorkerGroupResource()
        {
            // Initialize writes through Identity.ResourceType, so Identity must already be
            // non-null when this constructor body runs.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkerGroupResource"/> class.
        /// </summary>
        /// <param name="resourceIdentity">
        /// Resource identity of this group.
        /// </param>
        public WorkerGroupResource(ResourceIdentity resourceIdentity)
        {
            // The identity is rejected up front because the steps below write through it.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // The caller's identity object is kept by reference rather than copied, so the
            // ResourceType set below also changes the object the caller passed in.
            this.Identity = resourceIdentity;
            // These are the same defaults Initialize applies, set here after Identity has been
            // assigned so that this path matches the parameterless constructor and
            // deserialization.
            this.AssociatedResources = new ResourceIdentityCollection();
            this.Identity.ResourceType = Enumerations.ResourceType.GroupOfWorkers;
            this.Internal = true;
            this.UpdateGroupMembers = true;
        }
        #endregion

        /// <summary>
        /// Gets or sets AssociatedResources. Represents direct associated resources of this group. 
        /// </summary>
        [DataMember]
        public ResourceIdentityCollection AssociatedResources { get; set; }

        /// <summary>
        /// Gets or sets WorkAllocationRule.
        /// </summary>
        [DataMember]
        public WorkAllocationRuleIdentity WorkAllocationRule { get; set; }

        /// <summary>
        /// Gets or sets ServerIdentity.
        /// </summary>
        [DataMember]
        public ServerIdentity ServerIdentity { get; set; }

        /// <summary>
        /// Gets or sets ResourceIdentity of the last person who modified this resource.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModified { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is internal resource or not.
        /// </summary>
        [DataMember]
        public bool Internal { get; set; }

        /// <summary>
        /// Gets or sets SecurityKey that is used for mapping Authentication Token.
        /// </summary>
        [DataMember]
        public string SecurityKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the group members will be updated or not. Member updating is a compensate operation and its overhead is directly proportional the number of members in the group.
        /// </summary>
        [DataMember]
        public bool UpdateGroupMembers { get; set; }

        #region Member Functions

        /// <summary>
        /// Convert From XML.
        /// </summary>
        /// <param name="xmlData">
        /// The xml data.
        /// </param>
        /// <param name="additionalInformation">
        /// The additional information.
        /// </param>
        public override void ConvertFromXml(XmlData xmlData, object additionalInformation)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Members are imported only on explicit request. With no options, or options of
            // another type, importGroupHierarchy stays false and any associatedresources element
            // is ignored.
            var importGroupHierarchy = false;
            var processImportOptions = additionalInformation as ProcessImportOptions;
            if (processImportOptions != null)
            {
                importGroupHierarchy = processImportOptions.ImportGroupsWithResourceMembers;
            }

            // The base resource fields are read first; the lookups below only add the
            // group-specific values on top of them.
            base.ConvertFromXml(xmlData, additionalInformation);

            var parentNode = xmlData.XmlNode;

            // The rule is set only when the node exists and has a non-empty value; otherwise
            // WorkAllocationRule keeps whatever it held before, which is null for a freshly built
            // group.
            if (parentNode.SelectSingleNode("workallocationruleid") != null && !string.IsNullOrEmpty(parentNode.SelectSingleNode("workallocationruleid").Value))
            {
                this.WorkAllocationRule = new WorkAllocationRuleIdentity();
                this.WorkAllocationRule.Id = parentNode.SelectSingleNode("workallocationruleid").Value;
            }

            // ImportGroupsWithResourceMembers indicates wether to explicitly expand all members
            if (xmlData.XmlNode.SelectSingleNode("associatedresources") != null & importGroupHierarchy)
            {
                // The whole xmlData is passed on, not the associatedresources node, so the
                // collection locates its own elements. AssociatedResources is non-null here
                // because every construction path creates it.
                this.AssociatedResources.ConvertFromXml(xmlData, additionalInformation);
            }

            // As with the rule, the key is only overwritten when a non-empty value is present, so
            // an absent node leaves SecurityKey unchanged.
            if (parentNode.SelectSingleNode("securitykey") != null && !string.IsNullOrEmpty(parentNode.SelectSingleNode("securitykey").Value))
            {
                this.SecurityKey = parentNode.SelectSingleNode("securitykey").Value;
            }
        }

        /// <summary>
        /// ConvertToXml. Converts the current worker group resource structure to XML.
        /// </summary>
        /// <param name="existingXmlData">
        /// The existing XmlData.
        /// </param>
        /// <param name="rootElement">
        /// The root element.
        /// </param>
        /// <returns>
        /// The XML data.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public override XmlData ConvertToXml(XmlData existingXmlData, XmlElement rootElement)
        {
            // Both arguments are needed: existingXmlData supplies the owning document used to
            // create elements, and rootElement receives them.
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("rootElement", rootElement);
            // A new XmlData is returned; existingXmlData is used only for its Document, so
            // elements created from it can be appended to rootElement.
            XmlData xmlData = new XmlData();

            // Elements are appended in a fixed order. Several are written empty (resstartdate,
            // resenddate, workingcategoryid, workinggroupid, encryptedpassword).
            System.Xml.XmlElement resourceId = existingXmlData.Document.CreateElement("resourceid");
            resourceId.InnerText = this.Identity.Id;
            rootElement.AppendChild(resourceId);

            System.Xml.XmlElement resourceStartDate = existingXmlData.Document.CreateElement("resstartdate");
            rootElement.AppendChild(resourceStartDate);

            System.Xml.XmlElement resourceName = existingXmlData.Document.CreateElement("resourcename");
            resourceName.InnerText = this.Identity.Name;
            rootElement.AppendChild(resourceName);

            System.Xml.XmlElement resourceEndDate = existingXmlData.Document.CreateElement("resenddate");
            rootElement.AppendChild(resourceEndDate);

            System.Xml.XmlElement resourceType = existingXmlData.Document.CreateElement("resourcetype");
            resourceType.InnerText = System.Convert.ToString(this.ResourceType, CultureInfo.InvariantCulture);
            rootElement.AppendChild(resourceType);

            System.Xml.XmlElement serverId = existingXmlData.Document.CreateElement("serverid");
            // The server id comes from GlobalSettings.ServerId, not from this group's
            // ServerIdentity property, which is not written at all.
            serverId.InnerText = GlobalSettings.ServerId;
            rootElement.AppendChild(serverId);

            System.Xml.XmlElement categoryId = existingXmlData.Document.CreateElement("categoryid");
            // Category must be set, since its Id is read directly without a null check.
            categoryId.InnerText = System.Convert.ToString(this.Category.Id, CultureInfo.InvariantCulture);
            rootElement.AppendChild(categoryId);

            System.Xml.XmlElement workingCategoryId = existingXmlData.Document.CreateElement("workingcategoryid");
            rootElement.AppendChild(workingCategoryId);

            System.Xml.XmlElement workingGroupId = existingXmlData.Document.CreateElement("workinggroupid");
            rootElement.AppendChild(workingGroupId);

            System.Xml.XmlElement resourceEmailAddress = existingXmlData.Document.CreateElement("emailaddress");
            resourceEmailAddress.InnerText = System.Convert.ToString(this.EmailAddress, CultureInfo.InvariantCulture);
            rootElement.AppendChild(resourceEmailAddress);

            System.Xml.XmlElement securityLevel = existingXmlData.Document.CreateElement("securitylevel");
            securityLevel.InnerText = System.Convert.ToString(this.SecurityLevel, CultureInfo.InvariantCulture);
            rootElement.AppendChild(securityLevel);

            System.Xml.XmlElement skillLevelMin = existingXmlData.Document.CreateElement("skilllevelmin");
            skillLevelMin.InnerText = System.Convert.ToString(this.SkillLevelMin, CultureInfo.InvariantCulture);
            rootElement.AppendChild(skillLevelMin);

            System.Xml.XmlElement skillLevelMax = existingXmlData.Document.CreateElement("skilllevelmax");
            skillLevelMax.InnerText = System.Convert.ToString(this.SkillLevelMax, CultureInfo.InvariantCulture);
            rootElement.AppendChild(skillLevelMax);

            System.Xml.XmlElement fixedcost = existingXmlData.Document.CreateElement("fixedcost");
            // Cost fields are constants for a group: fixedcost and varcostrate are 0.0 formatted
            // with six decimals, giving 0.000000, and varcostperiod is 1.
            fixedcost.InnerText = 0.0.ToString("0.000000", CultureInfo.InvariantCulture);
            rootElement.AppendChild(fixedcost);

            System.Xml.XmlElement varcostperiod = existingXmlData.Document.CreateElement("varcostperiod");
            varcostperiod.InnerText = 1.ToString(CultureInfo.InvariantCulture);
            rootElement.AppendChild(varcostperiod);

            System.Xml.XmlElement varcostrate = existingXmlData.Document.CreateElement("varcostrate");
            varcostrate.InnerText = 0.0.ToString("0.000000", CultureInfo.InvariantCulture);
            rootElement.AppendChild(varcostrate);

            System.Xml.XmlElement supervisorid = existingXmlData.Document.CreateElement("supervisorid");
            // The element stays empty when there is no supervisor or its Id is null or empty.
            if (this.Supervisor != null && !string.IsNullOrEmpty(this.Supervisor.Id))
            {
                supervisorid.InnerText = this.Supervisor.Id;
            }
            rootElement.AppendChild(supervisorid);

            System.Xml.XmlElement userId = existingXmlData.Document.CreateElement("userid");
            userId.InnerText = System.Convert.ToString(this.Identity.UserId, CultureInfo.InvariantCulture);
            rootElement.AppendChild(userId);

            System.Xml.XmlElement password = existingXmlData.Document.CreateElement("encryptedpassword");
            rootElement.AppendChild(password);

            System.Xml.XmlElement managerialLevel = existingXmlData.Document.CreateElement("mangeriallevel");
            // mangeriallevel is always written as 99, whatever the group itself holds.
            managerialLevel.InnerText = System.Convert.ToString((short)99, CultureInfo.InvariantCulture);
            rootElement.AppendChild(managerialLevel);

            System.Xml.XmlElement workallocationRuleId = existingXmlData.Document.CreateElement("workallocationruleid");

            // The element is always appended, but it is left empty unless a rule with a non-empty
            // Id is set.
            if (this.WorkAllocationRule != null && !string.IsNullOrEmpty(this.WorkAllocationRule.Id))
            {
                workallocationRuleId.InnerText = System.Convert.ToString(this.WorkAllocationRule.Id, CultureInfo.InvariantCulture);
            }

            rootElement.AppendChild(workallocationRuleId);

            System.Xml.XmlElement associatedResourcesNode = existingXmlData.Document.CreateElement("associatedresources");
            // This writes one associatedresource element per direct member, holding id, name, an
            // internal flag and the resource type. An empty collection still yields an empty
            // associatedresources element.
            foreach (ResourceIdentity identity in this.AssociatedResources)
            {
                System.Xml.XmlElement associatedResourceNode = existingXmlData.Document.CreateElement("associatedresource");

                System.Xml.XmlElement resId = existingXmlData.Document.CreateElement("resourceid");
                resId.InnerText = identity.Id;
                associatedResourceNode.AppendChild(resId);

                System.Xml.XmlElement resName = existingXmlData.Document.CreateElement("resourcename");
                resName.InnerText = identity.Name;
                associatedResourceNode.AppendChild(resName);

                System.Xml.XmlElement internalName = existingXmlData.Document.CreateElement("internal");
                // The flag is fixed at 1 for every member, regardless of the group's own Internal
                // value or the member's.
                internalName.InnerText = "1";
                associatedResourceNode.AppendChild(internalName);

                System.Xml.XmlElement resTytpe = existingXmlData.Document.CreateElement("resourcetype");
                // The enum is cast to short so the element holds its number rather than its name,
                // e.g. a type with value 2 is written as 2.
                resTytpe.InnerText = System.Convert.ToString((short)identity.ResourceType, CultureInfo.InvariantCulture);
                associatedResourceNode.AppendChild(resTytpe);

                associatedResourcesNode.AppendChild(associatedResourceNode);
            }

            rootElement.AppendChild(associatedResourcesNode);

            System.Xml.XmlElement securityKey = existingXmlData.Document.CreateElement("securitykey");
            securityKey.InnerText = this.SecurityKey;
            rootElement.AppendChild(securityKey);

            // InnerXml covers every child of rootElement, including any it held before this call,
            // not only the elements added here.
            xmlData.Xml = rootElement.InnerXml;

            return xmlData;
        }

        /// <summary>
        /// Loads worker group resource.
        /// </summary>
        public void LoadFromRepository()
        {
            // Identity must be set first, as it is the key the repository uses to fetch the stored
            // group.
            var resourceRepository = RepositoryFactory.CreateResourceRepository();
            // Every public property, the base resource's included, takes the stored group's value.
            var group = resourceRepository.GetWorkerGroupResource(this.Identity);
            // Each public property of the fetched group is assigned to this instance by
            // reflection. Reference-typed values such as AssociatedResources end up shared with
            // the fetched object rather than duplicated.
            foreach (System.Reflection.PropertyInfo property in typeof(WorkerGroupResource).GetProperties())
            {
                property.SetValue(this, property.GetValue(group));
            }
        }

        /// <summary>
        /// Initialize the worker group resource.
        /// </summary>
        private void Initialize()
        {
            // AssociatedResources is created here so that ConvertFromXml and ConvertToXml can use
            // it without null checks.
            this.AssociatedResources = new ResourceIdentityCollection();
            this.Identity.ResourceType = Enumerations.ResourceType.GroupOfWorkers;
            this.Internal = true;
            this.UpdateGroupMembers = true;
        }

        /// <summary>
        /// Deserializing of Object.
        /// </summary>
        /// <param name="context">
        /// Represents the Streaming Context for Serialization.
        /// </param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so the defaults are applied here
            // before member values are read; any members present in the data then replace them.
            this.Initialize();
        }
        #endregion
    }
}
