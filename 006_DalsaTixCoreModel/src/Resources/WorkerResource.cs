/*
 * Maps a worker resource between object form and a flat XML layout, and sets its defaults. Both
 * constructors give it the same defaults. The default constructor calls Initialize, and the other
 * constructor sets the same values inline after adopting the given identity. The same Initialize
 * also runs before data-contract deserialization, so members missing from the stream keep those
 * defaults. ConvertFromXml first lets the base class read its part, then overwrites the worker
 * fields, and leaves defaults in place where optional elements are absent or empty. ConvertToXml
 * writes child elements under a caller-supplied root in a fixed order. LoadFromRepository replaces
 * every public property with the values of a worker fetched by this resource's Identity.
 */
using System;
using System.Globalization;
using System.Linq;

using System.Xml.XPath;
using System.Xml;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.WorkAllocation;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Personas;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// Carries a worker's cost rates, working category and group, login and lockout state, and
    /// persona and allocation-rule links on top of the base resource. Every public member shown is
    /// a data member, so all of them travel through data-contract serialization.
    /// </summary>
    [DataContract]
    public class WorkerResource : Resource
    {
        /// <summary>
        /// Initializes a new instance of the WorkerResource class
        /// </summary>
        public WorkerResource()
        {
            // Identity is dereferenced inside Initialize, so the base part must already have
            // created it by the time this body runs.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the WorkerResource class using specified ResourceIdentity.
        /// </summary>
        /// <param name="resourceIdentity">The resource identity</param>
        public WorkerResource(ResourceIdentity resourceIdentity)
        {
            // A null identity throws here, before any default is assigned.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // The caller's object is stored by reference, not copied, so later changes through
            // Identity are visible to the caller.
            Identity = resourceIdentity;

            // This matches the default in Initialize, so both construction paths start a worker at
            // level 99.
            ManagerialLevel = 99;

            this.WorkingCategory = new CategoryIdentity();            
            // This is the same fixed category id that Initialize assigns, so the two must be kept
            // identical. ConvertFromXml replaces it only when the XML carries a non-empty
            // workingcategoryid.
            this.WorkingCategory.Id = "201F370CA5164F76ADDD8EEEFF666AF7";

            // Because Identity is the caller's object, this line also changes the ResourceType of
            // the ResourceIdentity that was passed in.
            Identity.ResourceType = Enumerations.ResourceType.Worker;

            // An empty identity rather than null lets ConvertToXml write the workinggroupid
            // element without a null check failing.
            WorkingGroup = new ResourceIdentity();

            // This gives a fresh settings object per instance, so two workers never share one.
            GitUserSettings = new DalsaTix.Core.Model.Server.GITUserSettings();
        }

        /// <summary>
        /// Gets or sets the fixed cost rate.
        /// </summary>
        /// <value>The fixed cost rate.</value>
        [DataMember]
        public double FixedCostRate { get; set; }


        /// <summary>
        /// Gets or sets the variable cost rate.
        /// </summary>
        /// <value>The variable cost rate.</value>
        [DataMember]
        public double VariableCostRate { get; set; }

        /// <summary>
        /// Gets or sets the variable cost period.
        /// </summary>
        /// <value>The variable cost period.</value>
        [DataMember]
        public PeriodType VariableCostPeriod { get; set; }

        /// <summary>
        /// Gets or sets the working category id.
        /// </summary>
        /// <value>The working category id.</value>
        [DataMember]
        public CategoryIdentity WorkingCategory { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the manageria level.
        /// </summary>
        /// <value>The manageria level.</value>
        [DataMember]
        public short ManagerialLevel { get; set; }

        /// <summary>
        /// Gets or sets the working group.
        /// </summary>
        /// <value>The working group.</value>
        [DataMember]
        public ResourceIdentity WorkingGroup { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        [DataMember]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the password changed.
        /// </summary>
        /// <value>The password changed.</value>
        [DataMember]
        public bool PasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets the security key.
        /// </summary>
        /// <value>The security key.</value>
        [DataMember]
        public string SecurityKey { get; set; }

        /// <summary>
        /// Get or set the Persona Identity of the resource.
        /// </summary>
        [DataMember]
        public PersonaIdentity PersonaIdentity { get; set; }

        /// <summary>
        /// Get or set the phone number of the resource.
        /// </summary>
        [DataMember]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Get or set the islockedout status of the resource.
        /// </summary>
        [DataMember]
        public bool IsLockedOut { get; set; }

        /// <summary>
        /// Get or set the changepasswordonnextlogon status of the resource.
        /// </summary>
        [DataMember]
        public bool ChangePasswordOnNextLogon { get; set; }

        /// <summary>
        /// Get or set the lockedoutdatetime of the resource.
        /// </summary>
        [DataMember]
        public DateTime? LockedOutDateTime { get; set; }

        /// <summary>
        /// Get or set the WorkAllocationRule of the resource.
        /// </summary>
        [DataMember]
        public WorkAllocationRuleIdentity WorkAllocationRule
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ProfilePictureName for storing name of profile picture.
        /// </summary>
        [DataMember]
        public string ProfilePictureName { get; set; }

         /// <summary>
        /// Gets or sets the ResourceSetting.
        /// </summary>
        [DataMember]
        public ResourceExtraSettings ExtraSettings { get; set; }


        /// <summary>
        /// Both constructors and the pre-deserialization Initialize set this to a new instance.
        /// Neither ConvertFromXml nor ConvertToXml reads or writes it, so it only travels through
        /// data-contract serialization or LoadFromRepository.
        /// </summary>
        [DataMember]
        public GITUserSettings GitUserSettings { get; set; }
        

        /// <summary>
        /// Converts the xml data to object data.
        /// </summary>
        /// <exception cref="ObjectNotFoundException">Will be thrown when worker not found in xml.</exception>
        /// <exception cref="XmlValidationException">Will be thrown when worker xml data is not valid.</exception>
        /// <param name="xmlData">The worker xml data to be converted.</param>
        /// <param name="additionalInformation">Additional data.</param>
        public override void ConvertFromXml(XmlData xmlData, object additionalInformation)
        {
            // A null xmlData throws before the base class touches anything.
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            //Fill the base class variable
            base.ConvertFromXml(xmlData, additionalInformation);

            //Get the root node.
            XPathNavigator rootNode = xmlData.XmlNode;


            //Get the worker variable
            Password = rootNode.SelectSingleNode("encryptedpassword").Value;

            // When the element is empty, the category id set at construction stays. This line
            // replaces only the Id, so WorkingCategory must be non-null when the method is called.
            if (!string.IsNullOrEmpty(rootNode.SelectSingleNode("workingcategoryid").Value))
            {
                WorkingCategory.Id = rootNode.SelectSingleNode("workingcategoryid").Value;
            }
           
            // ValueAsDouble parses in XML (invariant) format, so "12.500000" written by
            // ConvertToXml reads back as 12.5.
            FixedCostRate = rootNode.SelectSingleNode("fixedcost").ValueAsDouble;
            // The integer is cast straight to PeriodType, the inverse of the short cast that
            // ConvertToXml uses when writing.
            VariableCostPeriod = (PeriodType)rootNode.SelectSingleNode("varcostperiod").ValueAsInt;
            VariableCostRate = rootNode.SelectSingleNode("varcostrate").ValueAsDouble;

            // The integer is narrowed to short, and Convert.ToInt16 throws OverflowException for
            // values outside -32768..32767.
            ManagerialLevel = Convert.ToInt16(rootNode.SelectSingleNode("mangeriallevel").ValueAsInt);

            // NTName round-trips through the userid element, which ConvertToXml writes from the
            // same property.
            NTName = rootNode.SelectSingleNode("userid").Value;


            // A new identity replaces the current one only when the element exists and is
            // non-empty; otherwise the group set at construction remains.
            if (rootNode.SelectSingleNode("workinggroupid") != null && !string.IsNullOrEmpty(rootNode.SelectSingleNode("workinggroupid").Value))
            {
                WorkingGroup = new ResourceIdentity();
                WorkingGroup.Id = rootNode.SelectSingleNode("workinggroupid").Value;
            }

            if (rootNode.SelectSingleNode("resstartdate") != null && !string.IsNullOrEmpty(rootNode.SelectSingleNode("resstartdate").Value))
            {
                XPathNavigator node = rootNode.SelectSingleNode("resstartdate");
                // Invariant culture makes the parse independent of the machine's locale. An empty
                // resstartdate, as ConvertToXml writes when StartDate has no value, leaves
                // StartDate unchanged.
                StartDate = Convert.ToDateTime(node.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            if (rootNode.SelectSingleNode("resenddate") != null && !string.IsNullOrEmpty(rootNode.SelectSingleNode("resenddate").Value))
            {
                XPathNavigator node = rootNode.SelectSingleNode("resenddate");
                // This mirrors the start date handling, with an empty resenddate leaving EndDate
                // unchanged.
                EndDate = Convert.ToDateTime(node.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            if (rootNode.SelectSingleNode("securitykey") != null && !string.IsNullOrEmpty(rootNode.SelectSingleNode("securitykey").Value))
            {
                // A missing or empty securitykey leaves any existing SecurityKey untouched rather
                // than clearing it.
                SecurityKey = rootNode.SelectSingleNode("securitykey").Value;
            }

            if (rootNode.SelectSingleNode("personaid") != null && !string.IsNullOrEmpty(rootNode.SelectSingleNode("personaid").Value))
            {
                // A new PersonaIdentity is created only when personaid is present and non-empty,
                // so an empty element keeps the current persona, possibly null.
                this.PersonaIdentity = new PersonaIdentity();
                this.PersonaIdentity.Id = rootNode.SelectSingleNode("personaid").Value;
            }

            if (rootNode.SelectSingleNode("phonenumber") != null)
            {
                // Unlike the id fields, this is assigned whenever the element exists, so an empty
                // phonenumber element sets PhoneNumber to an empty string.
                this.PhoneNumber = rootNode.SelectSingleNode("phonenumber").Value;
            }

            if (rootNode.SelectSingleNode("islockedout") != null)
            {
                // Convert.ToBoolean parses "true"/"false" case-insensitively, so the lowercase
                // text written by ConvertToXml reads back correctly.
                this.IsLockedOut = Convert.ToBoolean(rootNode.SelectSingleNode("islockedout").Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            if (rootNode.SelectSingleNode("changepasswordonnextlogon") != null)
            {
                this.ChangePasswordOnNextLogon = Convert.ToBoolean(rootNode.SelectSingleNode("changepasswordonnextlogon").Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            // This uses a whitespace check rather than an empty check, so a value of spaces alone
            // also leaves LockedOutDateTime unchanged.
            if (rootNode.SelectSingleNode("lockedoutdatetime") != null && !string.IsNullOrWhiteSpace(rootNode.SelectSingleNode("lockedoutdatetime").Value))
            {
                XPathNavigator node = rootNode.SelectSingleNode("lockedoutdatetime");
                this.LockedOutDateTime = Convert.ToDateTime(node.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            if (rootNode.SelectSingleNode("workallocationruleid") != null && !string.IsNullOrEmpty(rootNode.SelectSingleNode("workallocationruleid").Value))
            {
                // As with persona, a missing or empty id keeps the current rule reference instead
                // of clearing it.
                this.WorkAllocationRule = new WorkAllocationRuleIdentity();
                this.WorkAllocationRule.Id = rootNode.SelectSingleNode("workallocationruleid").Value;
            }
        }

        /// <summary>
        /// Converts the object data to XML data.
        /// </summary>
        /// <param name="existingXmlData">The existing xml data.</param>
        /// <param name="rootElement">The root element.</param>
        /// <returns>The converted XML data.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Should be lowercase")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public override XmlData ConvertToXml(XmlData existingXmlData, XmlElement rootElement)
        {
            // Both arguments are required, because new elements are created from
            // existingXmlData.Document and appended to rootElement.
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("rootElement", rootElement);

            //Create a XML Data for the information.
            XmlData xmlData = new XmlData();

            // Elements are created by existingXmlData.Document, so rootElement must belong to that
            // same document, since AppendChild rejects a node owned by another XmlDocument.
            XmlElement resID = existingXmlData.Document.CreateElement("resourceid");
            resID.InnerText = Identity.Id;
            rootElement.AppendChild(resID);

            // The element is always appended, but stays empty when StartDate has no value, and
            // ConvertFromXml treats empty as "keep current".
            XmlElement resStartDate = existingXmlData.Document.CreateElement("resstartdate");
            if (StartDate.HasValue)
            {
                // Convert.ToDateTime unboxes the nullable's value. The HasValue check above
                // guarantees one is present.
                System.DateTime entity = System.Convert.ToDateTime(StartDate, System.Globalization.CultureInfo.InvariantCulture);

                resStartDate.InnerText = VariableConverter.ConvertToUniversalTime(entity, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            }
            rootElement.AppendChild(resStartDate);

            XmlElement resourceName = existingXmlData.Document.CreateElement("resourcename");
            resourceName.InnerText = Identity.Name;
            rootElement.AppendChild(resourceName);

            XmlElement resEndDate = existingXmlData.Document.CreateElement("resenddate");
            if (EndDate.HasValue)
            {
                System.DateTime entity = System.Convert.ToDateTime(EndDate, System.Globalization.CultureInfo.InvariantCulture);

                resEndDate.InnerText = VariableConverter.ConvertToUniversalTime(entity, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            }
            rootElement.AppendChild(resEndDate);

            XmlElement resourceType = existingXmlData.Document.CreateElement("resourcetype");
            // ResourceType is written with the invariant culture, so the text does not vary with
            // the thread culture.
            resourceType.InnerText = System.Convert.ToString(ResourceType, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(resourceType);

            XmlElement server = existingXmlData.Document.CreateElement("serverid");
            server.InnerText = GlobalSettings.ServerId;
            rootElement.AppendChild(server);

            XmlElement reallocatable = existingXmlData.Document.CreateElement("categoryid");
            // This writes the base Category id, separate from the worker's own workingcategoryid
            // below. Category must be non-null here, since its Id is read without a check.
            reallocatable.InnerText = System.Convert.ToString(Category.Id, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(reallocatable);

            XmlElement workingcategoryid = existingXmlData.Document.CreateElement("workingcategoryid");
            // The guard writes an empty element instead of failing when WorkingCategory has been
            // set to null.
            if (WorkingCategory != null)
            {
                workingcategoryid.InnerText = System.Convert.ToString(WorkingCategory.Id, System.Globalization.CultureInfo.InvariantCulture);
            }

            rootElement.AppendChild(workingcategoryid);

            XmlElement workinggroup = existingXmlData.Document.CreateElement("workinggroupid");
            if (WorkingGroup != null)
            {
                // The default empty identity from construction produces an element whose text
                // comes from its Id, which may be empty.
                workinggroup.InnerText = System.Convert.ToString(WorkingGroup.Id, System.Globalization.CultureInfo.InvariantCulture);
            }
            rootElement.AppendChild(workinggroup);

            XmlElement emailAddress = existingXmlData.Document.CreateElement("emailaddress");
            emailAddress.InnerText = System.Convert.ToString(EmailAddress, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(emailAddress);

            XmlElement securityLevel = existingXmlData.Document.CreateElement("securitylevel");
            securityLevel.InnerText = System.Convert.ToString(SecurityLevel, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(securityLevel);

            XmlElement skillLevelMin = existingXmlData.Document.CreateElement("skilllevelmin");
            skillLevelMin.InnerText = System.Convert.ToString(SkillLevelMin, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(skillLevelMin);

            XmlElement skillLevelMax = existingXmlData.Document.CreateElement("skilllevelmax");
            skillLevelMax.InnerText = System.Convert.ToString(SkillLevelMax, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(skillLevelMax);

            XmlElement fixCost = existingXmlData.Document.CreateElement("fixedcost");
            // The fixed six-decimal invariant format writes 12.5 as "12.500000" and rounds
            // 1.23456789 to "1.234568", always with a dot as the decimal separator.
            fixCost.InnerText = FixedCostRate.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(fixCost);

            XmlElement variableCostPeriod = existingXmlData.Document.CreateElement("varcostperiod");
            // The enum is cast to short before formatting, so the element holds its number, not
            // its name.
            variableCostPeriod.InnerText = System.Convert.ToString((short)VariableCostPeriod, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(variableCostPeriod);

            XmlElement variableCostRate = existingXmlData.Document.CreateElement("varcostrate");
            variableCostRate.InnerText = VariableCostRate.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(variableCostRate);

            XmlElement supervisiorId = existingXmlData.Document.CreateElement("supervisorid");
            // Supervisor must be non-null, as its Id is read without a guard.
            supervisiorId.InnerText = System.Convert.ToString(Supervisor.Id, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(supervisiorId);

            XmlElement userId = existingXmlData.Document.CreateElement("userid");
            userId.InnerText = System.Convert.ToString(NTName, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(userId);

            XmlElement password = existingXmlData.Document.CreateElement("encryptedpassword");
            // Password is written unchanged under encryptedpassword, and ConvertFromXml reads that
            // same element back into Password, so its stored form round-trips as is.
            password.InnerText = System.Convert.ToString(Password, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(password);

            XmlElement managerialLevel = existingXmlData.Document.CreateElement("mangeriallevel");
            managerialLevel.InnerText = System.Convert.ToString(ManagerialLevel, System.Globalization.CultureInfo.InvariantCulture);
            rootElement.AppendChild(managerialLevel);

            XmlElement workallocationruleid = existingXmlData.Document.CreateElement("workallocationruleid");
            // Both a null rule and a rule with an empty Id produce an empty element, which
            // ConvertFromXml reads back as "no rule".
            if (this.WorkAllocationRule != null && !string.IsNullOrEmpty(this.WorkAllocationRule.Id))
            {
                workallocationruleid.InnerText = System.Convert.ToString(this.WorkAllocationRule.Id, CultureInfo.InvariantCulture);
            }

            rootElement.AppendChild(workallocationruleid);

            // This element is always written empty. No member in this class fills it.
            XmlElement associatedResources = existingXmlData.Document.CreateElement("associatedresources");
            rootElement.AppendChild(associatedResources);

            XmlElement securityKey = existingXmlData.Document.CreateElement("securitykey");
            // SecurityKey is written as is, and ConvertFromXml keeps its current value when this
            // element comes back empty.
            securityKey.InnerText = this.SecurityKey;
            rootElement.AppendChild(securityKey);

            XmlElement personaid = existingXmlData.Document.CreateElement("personaid");
            if (this.PersonaIdentity != null)
            {
                personaid.InnerText = System.Convert.ToString(this.PersonaIdentity.Id, CultureInfo.InvariantCulture);
            }

            rootElement.AppendChild(personaid);

            XmlElement phonenumber = existingXmlData.Document.CreateElement("phonenumber");
            phonenumber.InnerText = System.Convert.ToString(this.PhoneNumber, CultureInfo.InvariantCulture);
            rootElement.AppendChild(phonenumber);

            XmlElement islockedout = existingXmlData.Document.CreateElement("islockedout");
            // Convert.ToString on a bool yields "True" or "False", and lowercasing turns these
            // into "true" and "false".
            islockedout.InnerText = System.Convert.ToString(this.IsLockedOut, CultureInfo.InvariantCulture).ToLowerInvariant();
            rootElement.AppendChild(islockedout);

            XmlElement changepasswordonnextlogon = existingXmlData.Document.CreateElement("changepasswordonnextlogon");
            changepasswordonnextlogon.InnerText = System.Convert.ToString(this.ChangePasswordOnNextLogon, CultureInfo.InvariantCulture).ToLowerInvariant();
            rootElement.AppendChild(changepasswordonnextlogon);

            // Unlike the other optional fields, this element is left out entirely when there is no
            // value. ConvertFromXml accepts both a missing and a blank lockedoutdatetime.
            if (this.LockedOutDateTime.HasValue)
            {
                XmlElement lockedoutdatetime = existingXmlData.Document.CreateElement("lockedoutdatetime");
                System.DateTime entity = System.Convert.ToDateTime(this.LockedOutDateTime, System.Globalization.CultureInfo.InvariantCulture);
                lockedoutdatetime.InnerText = VariableConverter.ConvertToUniversalTime(entity, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
                rootElement.AppendChild(lockedoutdatetime);
            }

            // Only the children are returned, not rootElement itself. The appended elements also
            // remain inside the caller's rootElement and document.
            xmlData.Xml = rootElement.InnerXml;
            return xmlData;
        }

        /// <summary>
        /// Loads the worker info from repository.
        /// </summary>
        public void LoadFromRepository()
        {
            // Every public property, the base resource's included, takes the stored worker's value.
            WorkerResource worker = RepositoryFactory.CreateResourceRepository().GetWorkerResource(Identity, false);
            // GetProperties returns public properties declared here and inherited from the base.
            // Reference-typed values are shared with the fetched worker, not cloned. The fetched
            // worker must be non-null, because GetValue on a null target throws.
            foreach (System.Reflection.PropertyInfo property in typeof(WorkerResource).GetProperties())
            {
                property.SetValue(this, property.GetValue(worker));
            }
        }

        /// <summary>
        /// Initializes the worker resource.
        /// </summary>
        private void Initialize()
        {
            // This runs from the default constructor and again just before data-contract
            // deserialization, where no constructor runs. Values present in the stream then
            // overwrite these defaults.
            ManagerialLevel = 99;

            this.WorkingCategory = new CategoryIdentity();

            // The same fixed id is assigned in the identity-taking constructor, and the two must
            // stay equal.
            this.WorkingCategory.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
            
            // This requires Identity to be non-null at this point, both after base construction
            // and before deserialization fills members.
            Identity.ResourceType = Enumerations.ResourceType.Worker;
            WorkingGroup = new ResourceIdentity();

            // A new settings instance is created each time, so deserialization never starts from a
            // shared object.
            GitUserSettings = new DalsaTix.Core.Model.Server.GITUserSettings();
        }

        /// <summary>
        /// The OnDeSerializing event handler is called before the object is Deserialized.
        /// </summary>
        /// <param name="context">The StreamingContext value</param>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            //Initialize is called on OnDeSerializing event, because the private fields will be defaulted to 0 before the OnDeSerializing.
            Initialize();
        }
    }
}
