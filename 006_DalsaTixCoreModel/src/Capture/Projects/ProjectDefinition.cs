using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Capture.Projects
{
    /// <summary>
    /// Identity and Name are views onto Info.Identity rather than separate fields, so Info must
    /// never be null while either member is read or set.
    /// </summary>
    [DebuggerDisplay("Name={Name}, Version={Identity.Version}, Id={Identity.Id}, Type={Info.ProjectType}")]
    [DataContract(Name="ProjectDefinition", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class ProjectDefinition
    {
        #region Constructor

        /// <summary>
        /// Constructs a new <see cref="ProjectDefinition"/> object.
        /// </summary>
        public ProjectDefinition() { Initialize(); }

        #endregion

        #region Public Properties

        /// <summary>
        /// The project identity.
        /// </summary>
        [DataMember]
        public ProjectIdentity Identity
        {
            // Assigning Identity replaces Info.Identity, so the change also shows through Info and
            // through Name.
            get { return this.Info.Identity; }
            set { this.Info.Identity = value; }
        }

        /// <summary>
        /// The project name.
        /// </summary>
        [DataMember]
        public string Name
        {
            // Goes through two levels, so it needs both Info and Info.Identity to be non-null.
            get { return this.Info.Identity.Name; }
            set { this.Info.Identity.Name = value; }
        }

        /// <summary>
        /// The project description.
        /// </summary>
        [DataMember(Name="Info", Order=1, IsRequired=true)]
        public ProjectInfo Info { get; set; }

        /// <summary>
        /// The project file xml.
        /// </summary>
        [SuppressMessage( "Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
                          Justification="This is acceptable" )]
        [DataMember(Name="ProjectFile", Order=2, IsRequired=true)]
        public byte[] ProjectFile { get; set; }

        #endregion

        private void Initialize() { this.Info = new ProjectInfo(); }

        #region DataContract Overrides

        /// <summary>
        /// DataContractSerializer does not run the constructor. Identity and Name carry no Order,
        /// so they are read before Info (Order 1). Without Initialize here, their setters would hit
        /// a null Info. The Info read afterwards replaces the object they were written into.
        /// </summary>
        [OnDeserializing]
        // ReSharper disable UnusedParameter.Local
        private void OnDeserializing( StreamingContext context ) { this.Initialize(); }
        // ReSharper restore UnusedParameter.Local

        #endregion
    }

    /// <summary>
    /// Name is a view onto Identity.Name. ConvertFromXml and ConvertToXml use a flat "project"
    /// element whose children mirror these properties.
    /// </summary>
    [DebuggerDisplay("Name={Identity.Name}, Version={Identity.Version}, Id={Identity.Id}, Type={ProjectType}")]
    [DataContract(Name="ProjectInfo", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class ProjectInfo : IXmlConvertible
    {
        #region Constructor

        /// <summary>
        /// Constructs a new <see cref="ProjectInfo" /> object.
        /// </summary>
        public ProjectInfo() { Initialize(); }

        #endregion

        #region Public Properties

        /// <summary>
        /// The project identity.
        /// </summary>
        [DataMember(Name="Identity", Order=1, IsRequired=true)]
        public ProjectIdentity Identity { get; set; }

        /// <summary>
        /// The project category identity.  This may or
        /// may not be populated with a real object, but at the
        /// very least it will contain the Id of the category.
        /// </summary>
        [DataMember(Name="Category", Order=2, IsRequired=true)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// The project name.
        /// </summary>
        [DataMember]
        public string Name
        {
            // Name has no Order, so it is deserialized ahead of Identity. It relies on the
            // Identity that OnDeserializing creates.
            get { return this.Identity.Name; }
            set { this.Identity.Name = value; }
        }

        /// <summary>
        /// The project description.
        /// </summary>
        [DataMember(Name="Description", Order=3, IsRequired=true)]
        public string Description { get; set; }

        /// <summary>
        /// The project status.
        /// </summary>
        [DataMember(Name="Status", Order=4, IsRequired=true)]
        public CaptureItemStatus Status { get; set; }

        /// <summary>
        /// Indicates when the project file was last modified.
        /// </summary>
        [DataMember(Name="LastModifiedProjectFile", Order=5, IsRequired=true)]
        public DateTime LastModifiedProjectFile { get; set; }

        /// <summary>
        /// Indicates when the project folder zip was last modified.
        /// </summary>
        [DataMember(Name="LastModifiedProjectFolderZip", Order=6, IsRequired=true)]
        public DateTime LastModifiedProjectFolderZip { get; set; }

        /// <summary>
        /// The project last modified user identity.
        /// </summary>
        [DataMember(Name="LastModifiedUser", Order=7, IsRequired=true)]
        public ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// The resource identity of the user that has the project locked.
        /// </summary>
        [DataMember(Name="LockedBy", Order=8, IsRequired=true)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// The online learning folder identity.
        /// </summary>
        [DataMember(Name="OnlineLearningFolderId", Order=9, IsRequired=false)]
        public string OnlineLearningFolderId { get; set; }

        /// <summary>
        /// Indicates the type of project (i.e.: separate or shared).
        /// </summary>
        [DataMember(Name="ProjectType", Order=10, IsRequired=true)]
        public ProjectType ProjectType { get; set; }

        /// <summary>
        /// Indicates whether or not this project has online learning enabled.
        /// </summary>
        [DataMember(Name = "IsOnlineLearningEnabled", Order = 11, IsRequired = false)]
        public bool IsOnlineLearningEnabled { get; set; }

        /// <summary>
        /// Indicates whether or not separation is enabled for this project.
        /// </summary>
        [DataMember(Name = "IsSeparationEnabled", Order = 12, IsRequired = false)]
        public bool IsSeparationEnabled { get; set; }

        /// <summary>
        /// Contains the module id of the module that has the project locked.
        /// </summary>
        [DataMember(Name = "LockedByModule", Order = 13, IsRequired = false)]
        public TransConfModule LockedByModule { get; set; }

        /// <summary>
        /// Indicates whether a project is a simple project or not.
        /// </summary>
        [DataMember(Name = "IsSimpleProject", Order = 14, IsRequired = false)]
        public bool IsSimpleProject { get; set; }

        /// <summary>
        /// Gets or sets the training set path of the project.
        /// </summary>
        [DataMember(Name = "TrainingSetPath", Order = 15, IsRequired = false)]
        public string TrainingSetPath { get; set; }

        /// <summary>
        /// Written to XML as a short number and read back only when the element is present.
        /// </summary>
        [DataMember(Name = "UsedLicenseFeatures", Order = 16, IsRequired = false)]
        public ProjectLicenseFeatures UsedLicenseFeatures { get; set; }

        /// <summary>
        /// Gets or Sets value of Configuration Set to be used on Project Definition.
        /// </summary>
        [DataMember(Name = "ConfigurationSet", Order = 17, IsRequired = false)]
        public string ConfigurationSet { get; set; }

        /// <summary>
        /// Gets or sets the value whether the project is in "read only mode".
        /// </summary>
        [DataMember(Name = "IsReadOnly", Order = 18, IsRequired = false)]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Indicates whether the project should be upgraded.
        /// </summary>
        [DataMember(Name = "DoUpgrade", Order = 19, IsRequired = false)]
        public bool DoUpgrade { get; set; }

        /// <summary>
        /// Gets or sets the custom version of the project.
        /// </summary>
        [DataMember(Name = "CustomVersion", Order = 20, IsRequired = false)]
        public Double CustomVersion { get; set; }

        /// <summary>
        /// Identifies if the project is limited to Online Learning.
        /// </summary>
        [DataMember(Name = "IsLimitedToOnlineLearning", Order = 21, IsRequired = false)]
        public bool IsLimitedToOnlineLearning { get; set; }

        /// <summary>
        /// Indicates if the project is a Capture Solution Project.
        /// </summary>
        [DataMember(Name = "IsCaptureSolutionProject", Order = 22, IsRequired = false)]
        public bool IsCaptureSolutionProject { get; set; }

        /// <summary>
        /// Quick Classification Base Doc Type Id.
        /// </summary>
        [DataMember(Name = "QuickClassificationBaseDocTypeId", Order = 23, IsRequired = false)]
        public string QuickClassificationBaseDocTypeId { get; set; }

        /// <summary>
        /// Gets or sets the source control status for this project.
        /// </summary>
        [DataMember(Name = "SourceControlStatus", Order = 24, IsRequired = false)]
        public SourceControlItemStatus SourceControlStatus { get; set; }

        /// <summary>
        /// Gets or sets the required licenses.
        /// </summary>
        [DataMember(Name = "RequiredLicenses", Order = 25, IsRequired = false)]
        public LicenseIdentityCollection RequiredLicenses { get; set; }

        /// <summary>
        /// Gets or sets the generative AI classification type.
        /// </summary>
        [DataMember(Name = "GenerativeAIClassificationType", Order = 26, IsRequired = false)]
        public GenerativeAIClassificationType GenerativeAIClassificationType { get; set; }
        #endregion

        #region IXmlConvertible Members

        /// <summary>
        /// Called to take an xml object and convert it to a satisified implementing object's
        /// properties.
        /// </summary>
        /// <param name="xmlData">The xml object.</param>
        /// <param name="converterFilter">The customizable converter filter object.  This is a way
        /// to inject specialized conversions if this object is nested inside a different implementation
        /// of <see cref="IXmlConvertible" />.</param>
        /// <returns>The converted object from the xml object.  This is always null.</returns>
        public object ConvertFromXml( XmlData xmlData, object converterFilter )
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            // Any other filter type, or null, leaves options null. The category then falls back to
            // the fixed id below.
            ProcessImportOptions options = converterFilter as ProcessImportOptions;

            XPathNavigator docnav = xmlData.XmlDocument.CreateNavigator();
            // The document root must be a "project" element. The required children read below
            // (projectid through trainingsetpath) are used without null checks, so a missing one
            // throws NullReferenceException.
            XPathNavigator projectnav = docnav.SelectSingleNode( "project" );

            XPathNavigator project_id = projectnav.SelectSingleNode( "projectid" );
            this.Identity.Id = project_id.Value;

            XPathNavigator project_name = projectnav.SelectSingleNode( "name" );
            this.Identity.Name = project_name.Value;

            XPathNavigator project_version = projectnav.SelectSingleNode( "version" );
            // ValueAsDouble parses the XML schema form, independent of the current culture. This
            // matches the invariant "2.5" that ConvertToXml writes.
            this.Identity.Version = project_version.ValueAsDouble;

            XPathNavigator project_description = projectnav.SelectSingleNode( "description" );
            this.Description = project_description.Value;

            XPathNavigator project_status = projectnav.SelectSingleNode( "status" );
            // A plain cast does not check range, so an unknown number becomes an undefined enum
            // value.
            this.Status = (CaptureItemStatus) project_status.ValueAsInt;

            // The source category id is kept only when the import options ask for categories.
            if ( options != null && options.ImportCategories )
            {
                XPathNavigator project_category_id = projectnav.SelectSingleNode( "categoryid" );
                this.Category.Id = project_category_id.Value;
            }
            else
            {
                // In every other case the project goes into this fixed category id, whatever the
                // file contains.
                this.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
            }

            XPathNavigator lmpf = projectnav.SelectSingleNode( "lastmodifiedprojectfile" );
            this.LastModifiedProjectFile = lmpf.ValueAsDateTime;

            XPathNavigator lmpfz = projectnav.SelectSingleNode( "lastmodifiedprojectfolder" );
            this.LastModifiedProjectFolderZip = lmpfz.ValueAsDateTime;

            XPathNavigator lmu = projectnav.SelectSingleNode( "lastmodifieduser" );
            // Initialize leaves LastModifiedUser null, so an identity is created before its Id is
            // set.
            if ( this.LastModifiedUser == null )
                this.LastModifiedUser = new ResourceIdentity();
            this.LastModifiedUser.Id = lmu.Value;

            XPathNavigator ol = projectnav.SelectSingleNode( "onlinelearningfolderid" );
            this.OnlineLearningFolderId = ol.Value;

            XPathNavigator pt = projectnav.SelectSingleNode( "projecttype" );
            this.ProjectType = (ProjectType) pt.ValueAsInt;

            XPathNavigator oln = projectnav.SelectSingleNode( "isonlinelearningenabled" );
            // ValueAsBoolean accepts "1"/"0" as well as "true"/"false". This is how the 0/1
            // written by ConvertToXml reads back, e.g. "1" becomes true.
            this.IsOnlineLearningEnabled = oln.ValueAsBoolean;

            XPathNavigator se = projectnav.SelectSingleNode( "isseparationenabled" );
            this.IsSeparationEnabled = se.ValueAsBoolean;

            XPathNavigator lm = projectnav.SelectSingleNode( "lockedbymodule" );
            this.LockedByModule = (TransConfModule) lm.ValueAsInt;

            XPathNavigator sp = projectnav.SelectSingleNode( "issimpleproject" );
            this.IsSimpleProject = sp.ValueAsBoolean;

            XPathNavigator tsp = projectnav.SelectSingleNode( "trainingsetpath" );
            this.TrainingSetPath = tsp.Value;

            XPathNavigator ulf = projectnav.SelectSingleNode( "usedlicensefeatures" );
            // From here on the elements may be absent. When one is missing, the current value
            // (normally the Initialize default) is kept.
            if ( ulf != null )
            {
                this.UsedLicenseFeatures = (ProjectLicenseFeatures) ulf.ValueAsInt;
            }

            XPathNavigator project_qcbdt = projectnav.SelectSingleNode("quickclassificationbasedoctypeid");
            // Unlike its neighbours, a missing element sets null rather than keeping the empty
            // string from Initialize. ConvertToXml omits the element only when the value is null.
            this.QuickClassificationBaseDocTypeId = project_qcbdt != null ? project_qcbdt.Value : null;

            XPathNavigator configSet = projectnav.SelectSingleNode("configurationset");
            if (configSet != null)
            {
                this.ConfigurationSet = configSet.Value;
            }

            XPathNavigator rlc = projectnav.SelectSingleNode("licenseidentitylist");
            if(rlc!=null)
            {
                // Fills the collection created by Initialize, passing the same filter on to the
                // license conversion.
                XmlConverter.ConvertFromXml(new XmlData(rlc, xmlData), this.RequiredLicenses, converterFilter);
            }

            XPathNavigator gaict = projectnav.SelectSingleNode("generativeaiclassificationtype");
            if (gaict != null)
            {
                this.GenerativeAIClassificationType = (GenerativeAIClassificationType)gaict.ValueAsInt;
            }

            // The result is applied to this instance, so the return value carries nothing.
            return null;
        }

        /// <summary>
        /// Called to convert an object implementing the attached interface to an xml representation.
        /// </summary>
        /// <param name="existingXmlData">The existing xml data, if there is none, then it will return an xml
        /// document populated with element(s) param(s).</param>
        /// <param name="options"></param>
        /// <returns>The xml object that was created from the implementing class.</returns>
        public XmlData ConvertToXml( XmlData existingXmlData, object options )
        {
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            // options must be non-null, although it is only passed on to the license conversions.
            ArgumentValidator.ValidateForNotNull("options", options);

            // Elements are created from existingXmlData.Document only as a factory and are never
            // attached to it. The output is the OuterXml string assigned at the end.
            XmlElement project = existingXmlData.Document.CreateElement("project");

            XmlElement project_id = existingXmlData.Document.CreateElement("projectid");
            project_id.InnerText = Convert.ToString(this.Identity.Id, CultureInfo.InvariantCulture);
            project.AppendChild(project_id);

            XmlElement project_name = existingXmlData.Document.CreateElement("name");
            project_name.InnerText = Convert.ToString(this.Identity.Name, CultureInfo.InvariantCulture);
            project.AppendChild(project_name);

            XmlElement project_version = existingXmlData.Document.CreateElement("version");
            // Invariant culture keeps the decimal point, e.g. 2.5 is written "2.5" and never
            // "2,5", so ValueAsDouble can read it back.
            project_version.InnerText = Convert.ToString(this.Identity.Version, CultureInfo.InvariantCulture);
            project.AppendChild(project_version);

            XmlElement project_description = existingXmlData.Document.CreateElement("description");
            project_description.InnerText = Convert.ToString(this.Description, CultureInfo.InvariantCulture);
            project.AppendChild(project_description);

            XmlElement project_status = existingXmlData.Document.CreateElement("status");
            // Enums are written as their short numeric value, e.g. the status cast to short.
            // ConvertFromXml casts the number back.
            project_status.InnerText = Convert.ToString((short) this.Status, CultureInfo.InvariantCulture);
            project.AppendChild(project_status);

            XmlElement project_category_id = existingXmlData.Document.CreateElement("categoryid");
            project_category_id.InnerText = Convert.ToString(this.Category.Id, CultureInfo.InvariantCulture);
            project.AppendChild(project_category_id);

            XmlElement lmpf = existingXmlData.Document.CreateElement("lastmodifiedprojectfile");
            lmpf.InnerText = VariableConverter.ConvertToUniversalTime(this.LastModifiedProjectFile, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            project.AppendChild(lmpf);

            XmlElement lmpfz = existingXmlData.Document.CreateElement("lastmodifiedprojectfolder");
            lmpfz.InnerText = VariableConverter.ConvertToUniversalTime(this.LastModifiedProjectFolderZip, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            project.AppendChild(lmpfz);

            XmlElement lmu = existingXmlData.Document.CreateElement("lastmodifieduser");
            // LastModifiedUser must be set before export. Initialize leaves it null.
            lmu.InnerText = Convert.ToString(this.LastModifiedUser.Id, CultureInfo.InvariantCulture);
            project.AppendChild(lmu);

            XmlElement ol = existingXmlData.Document.CreateElement("onlinelearningfolderid");
            ol.InnerText = Convert.ToString(this.OnlineLearningFolderId, CultureInfo.InvariantCulture); 
            project.AppendChild(ol);

            XmlElement pt = existingXmlData.Document.CreateElement("projecttype");
            pt.InnerText = Convert.ToString( (short) this.ProjectType, CultureInfo.InvariantCulture );
            project.AppendChild( pt );

            XmlElement oln = existingXmlData.Document.CreateElement("isonlinelearningenabled");
            // Booleans are written as 0/1, e.g. true becomes "1".
            oln.InnerText = Convert.ToInt16( this.IsOnlineLearningEnabled, CultureInfo.InvariantCulture ).ToString(CultureInfo.InvariantCulture);
            project.AppendChild( oln );

            XmlElement se = existingXmlData.Document.CreateElement("isseparationenabled");
            se.InnerText = Convert.ToInt16(this.IsSeparationEnabled, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            project.AppendChild(se);

            XmlElement lm = existingXmlData.Document.CreateElement("lockedbymodule");
            lm.InnerText = Convert.ToString((short)this.LockedByModule, CultureInfo.InvariantCulture);
            project.AppendChild( lm );

            XmlElement sp = existingXmlData.Document.CreateElement("issimpleproject");
            sp.InnerText = Convert.ToInt16(this.IsSimpleProject, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            project.AppendChild( sp );

            XmlElement tsp = existingXmlData.Document.CreateElement("trainingsetpath");
            tsp.InnerText = Convert.ToString(this.TrainingSetPath, CultureInfo.InvariantCulture);
            project.AppendChild( tsp );

            XmlElement ulf = existingXmlData.Document.CreateElement("usedlicensefeatures");
            ulf.InnerText = Convert.ToString((short) this.UsedLicenseFeatures, CultureInfo.InvariantCulture);
            project.AppendChild( ulf );

            XmlElement configSet = existingXmlData.Document.CreateElement("configurationset");
            configSet.InnerText = Convert.ToString(ConfigurationSet, CultureInfo.InvariantCulture);
            project.AppendChild(configSet);

            // The element is omitted only for null. The empty string from Initialize is written as
            // an empty element.
            if (QuickClassificationBaseDocTypeId != null)
            {
                var project_qcbdt = existingXmlData.Document.CreateElement("quickclassificationbasedoctypeid");
                project_qcbdt.InnerText = Convert.ToString(QuickClassificationBaseDocTypeId, CultureInfo.InvariantCulture);
                project.AppendChild(project_qcbdt);
            }

            if(this.RequiredLicenses!= null)
            {
                XmlElement licenselist = existingXmlData.Document.CreateElement("licenseidentitylist");
                foreach(LicenseIdentity li in this.RequiredLicenses)
                {
                    // Each license's XML is appended as text and re-parsed into InnerXml on every
                    // pass.
                    licenselist.InnerXml += li.ConvertToXml(existingXmlData, options).Xml;
                }
                project.AppendChild(licenselist);
            }
            XmlElement gaict = existingXmlData.Document.CreateElement("generativeaiclassificationtype");
            gaict.InnerText = Convert.ToString((short)this.GenerativeAIClassificationType, CultureInfo.InvariantCulture);
            project.AppendChild(gaict);

            // Assigned only after the loop. The license conversions receive the same
            // existingXmlData, and this makes the project element the final result.
            existingXmlData.Xml = project.OuterXml;
            return existingXmlData;
        }

        #endregion

        #region DataContract Overrides

        /// <summary>
        /// Shared by the constructor and OnDeserializing. It sets the values a member keeps when it
        /// is absent from incoming data. LastModifiedUser and LockedBy stay null and must be
        /// assigned before use.
        /// </summary>
        private void Initialize()
        {
            this.Identity = new ProjectIdentity();
            this.Description = string.Empty;
            this.Category = new CategoryIdentity();

            this.LastModifiedProjectFile = default(DateTime);
            this.LastModifiedProjectFolderZip = default(DateTime);
            this.LastModifiedUser = null;
            this.LockedBy = null;
            this.ProjectType = ProjectType.Shared;
            this.OnlineLearningFolderId = string.Empty;
            this.IsSimpleProject = false;
            this.TrainingSetPath = string.Empty;
            this.UsedLicenseFeatures = ProjectLicenseFeatures.None;
            this.IsReadOnly = false;
            this.DoUpgrade = false;
            this.CustomVersion = 0;
            this.IsLimitedToOnlineLearning = false;
            this.IsCaptureSolutionProject = false;
            this.QuickClassificationBaseDocTypeId = string.Empty;
            this.RequiredLicenses = new LicenseIdentityCollection();
        }

        /// <summary>
        /// The constructor is skipped during deserialization. This gives Identity, Category and
        /// RequiredLicenses non-null objects before members are read, and supplies defaults for
        /// optional members that are absent.
        /// </summary>
        [OnDeserializing]
        // ReSharper disable UnusedParameter.Local
        private void OnDeserializing(StreamingContext context) { this.Initialize(); }
        // ReSharper restore UnusedParameter.Local

        #endregion
    }
}
