/*
 * Holds the settings of a compose activity as a data contract and converts them to and from the
 * matching core-model class. Each property setter stores its value in a backing field and then
 * raises PropertyChanged through OnPropertyChanged. The constructor fills every reference-typed
 * property except CCMPackageId with a new empty object. Both conversion methods call straight into
 * Project, Template, SignDocDistributionSettings, CCMServer, OutputManagementConfiguration,
 * DocumentsConfiguration and ImportSlotDocuments, so those must be non-null first.
 * ConvertFromCoreModel fills these existing nested objects in place rather than replacing them.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Rules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.BusinessRules;
using Agility.Common.Validation;

using SdkActivities = Agility.Sdk.Model.Activities;
using System.Xml.Serialization;
using Agility.Sdk.Model.Processes;
using System.Xml.Schema;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Class that represents the configuration of a compose activity
    /// </summary>
    [DataContract(Name = "CCMComposeActivityConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMComposeActivityConfiguration : ActivitySettings, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {
        /// <summary>
        /// The Order values fix element order in the serialized contract, and IsRequired = false
        /// lets a member be absent. DataContractSerializer does not run the constructor when it
        /// deserializes, so an absent member keeps its type default (null, 0 or false), not the
        /// constructor's default.
        /// </summary>
        [DataMember(Name = "DataBackboneXml", Order = 1, IsRequired = false)]
        public string DataBackboneXml
        {
            get { return this.dataBackboneXml; }

            set
            {
                this.dataBackboneXml = value;
                // Raised on every assignment, even when the new value equals the old one.
                this.OnPropertyChanged("DataBackboneXml");
            }
        }

        [DataMember(Name = "DocumentsConfiguration", Order = 2, IsRequired = false)]
        public CCMDocumentConfigurationCollection DocumentsConfiguration
        {
            get { return this.documentsConfiguration; }

            set
            {
                this.documentsConfiguration = value;
                this.OnPropertyChanged("DocumentsConfiguration");
            }
        }

        /// <summary>
        /// Kept as a short and cast to and from the core CCMDistributionType enum during
        /// conversion. An enum cast does not check range, so any short passes through. The default
        /// 0 becomes enum value 0 whether or not a member is defined for it.
        /// </summary>
        [DataMember(Name = "DistributionType", Order = 3, IsRequired = false)]
        public short DistributionType
        {
            get { return this.distributionType; }

            set
            {
                this.distributionType = value;
                this.OnPropertyChanged("DistributionType");
            }
        }

        [DataMember(Name = "TrackingId", Order = 4, IsRequired = false)]
        public string TrackingId
        {
            get { return this.trackingId; }

            set
            {
                this.trackingId = value;
                this.OnPropertyChanged("TrackingId");
            }
        }

        [DataMember(Name = "StorePackage", Order = 5, IsRequired = false)]
        public bool StorePackage
        {
            get { return this.storePackage; }

            set
            {
                this.storePackage = value;
                this.OnPropertyChanged("StorePackage");
            }
        }

        [DataMember(Name = "Project", Order = 6, IsRequired = false)]
        public CCMProjectIdentity Project
        {
            get { return this.project; }

            set
            {
                this.project = value;
                this.OnPropertyChanged("Project");
            }
        }

        [DataMember(Name = "Template", Order = 7, IsRequired = false)]
        public CCMTemplateIdentity Template
        {
            get { return this.template; }

            set
            {
                this.template = value;
                this.OnPropertyChanged("Template");
            }
        }

        [DataMember(Name = "SignDocDistributionSettings", Order = 8, IsRequired = false)]
        public SignDocDistributionSettings SignDocDistributionSettings
        {
            get { return this.signDocDistributionSettings; }

            set
            {
                this.signDocDistributionSettings = value;
                this.OnPropertyChanged("SignDocDistributionSettings");
            }
        }

        [DataMember(Name = "OrganisationalMetaData", Order = 9, IsRequired = false)]
        public OrganisationalMetaDataCollection OrganisationalMetaData
        {
            get { return this.organisationalMetaData; }

            set
            {
                this.organisationalMetaData = value;
                this.OnPropertyChanged("OrganisationalMetaData");
            }
        }

        [DataMember(Name = "CCMServer", Order = 10, IsRequired = false)]
        public IntegrationSiteIdentity2 CCMServer
        {
            get { return this.ccmServer; }

            set
            {
                this.ccmServer = value;
                this.OnPropertyChanged("CCMServer");
            }
        }

        /// <summary>
        /// The constructor leaves this null. It is copied as-is in both directions, with no
        /// conversion.
        /// </summary>
        [DataMember(Name = "CCMPackageId", Order = 11, IsRequired = false)]
        public string CCMPackageId
        {
            get { return this.ccmPackageId; }

            set
            {
                this.ccmPackageId = value;
                this.OnPropertyChanged("CCMPackageId");
            }
        }

        [DataMember(Name = "ImportSlotDocuments", Order = 12, IsRequired = false)]
        public CCMImportSlotDocumentCollection ImportSlotDocuments
        {
            get { return this.importSlotDocuments; }

            set
            {
                this.importSlotDocuments = value;
                this.OnPropertyChanged("ImportSlotDocuments");
            }
        }

        [DataMember(Name = "OutputManagementConfiguration", Order = 13, IsRequired = false)]
        public CCMOutputManagementConfiguration OutputManagementConfiguration
        {
            get { return this.outputManagementConfiguration; }

            set
            {
                this.outputManagementConfiguration = value;
                this.OnPropertyChanged("OutputManagementConfiguration");
            }
        }


        /// <summary>
        /// These backing fields are not serialized themselves; only the attributed properties above
        /// are, in their Order sequence.
        /// </summary>
        private CCMOutputManagementConfiguration outputManagementConfiguration;
        private string dataBackboneXml;
        private CCMDocumentConfigurationCollection documentsConfiguration;
        private short distributionType;
        private string trackingId;
        private bool storePackage;
        private CCMProjectIdentity project;
        private CCMTemplateIdentity template;
        private SignDocDistributionSettings signDocDistributionSettings;
        private OrganisationalMetaDataCollection organisationalMetaData;
        private IntegrationSiteIdentity2 ccmServer;
        private string ccmPackageId;
        private CCMImportSlotDocumentCollection importSlotDocuments;
      
        /// <summary>
        /// Constructor
        /// </summary>
        public CCMComposeActivityConfiguration()
            : base()
        {
            // Default values
            this.StorePackage = true;
            // These setters raise PropertyChanged, but no handler can be subscribed during
            // construction, so nothing is notified. DistributionType stays 0 and CCMPackageId
            // stays null.
            this.Project = new CCMProjectIdentity();
            this.DocumentsConfiguration = new CCMDocumentConfigurationCollection();
            this.DataBackboneXml = string.Empty;
            this.TrackingId = string.Empty;
            this.Template = new CCMTemplateIdentity();
            // These assignments go through the same notifying setters as the this-qualified lines
            // around them.
            SignDocDistributionSettings = new SignDocDistributionSettings();
            OrganisationalMetaData = new OrganisationalMetaDataCollection();
            CCMServer = new IntegrationSiteIdentity2();
            ImportSlotDocuments = new CCMImportSlotDocumentCollection();
            this.OutputManagementConfiguration = new CCMOutputManagementConfiguration();
        }


        /// <summary>
        /// Starts with no subscribers. It is raised only from OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Conversion Methods

        /// <summary>
        /// Builds a new core object and has the base class copy the shared activity settings into
        /// it. It then copies scalars, converts each nested object and appends converted copies of
        /// the three collections.
        /// </summary>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.CCM.CCMComposeActivityConfiguration ccmComposeActivityConfigurationObject = new DalsaTix.Core.Model.Integration.CCM.CCMComposeActivityConfiguration();
            // The cast succeeds only when the base method returns a core
            // CCMComposeActivityConfiguration; any other type throws InvalidCastException.
            ccmComposeActivityConfigurationObject = (DalsaTix.Core.Model.Integration.CCM.CCMComposeActivityConfiguration)base.ConvertToCoreModel(ccmComposeActivityConfigurationObject);
            ccmComposeActivityConfigurationObject.StorePackage = this.StorePackage;
            ccmComposeActivityConfigurationObject.TrackingId = this.TrackingId;
            ccmComposeActivityConfigurationObject.DataBackboneXml = this.DataBackboneXml;
            // For example, a DistributionType of 2 becomes the core enum value 2.
            ccmComposeActivityConfigurationObject.DistributionType = (DalsaTix.Core.Model.Enumerations.CCMDistributionType)this.DistributionType;
            ccmComposeActivityConfigurationObject.Project = this.Project.ConvertToCoreModel();
            ccmComposeActivityConfigurationObject.Template = this.Template.ConvertToCoreModel();
            ccmComposeActivityConfigurationObject.SignDocDistributionSettings = this.SignDocDistributionSettings.ConvertToCoreModel();
            // CCMServer must be non-null here; unlike OrganisationalMetaData below, it has no null
            // guard.
            ccmComposeActivityConfigurationObject.CCMServer = this.CCMServer.ConvertToCoreModel();
            ccmComposeActivityConfigurationObject.CCMPackageId = this.CCMPackageId;
            ccmComposeActivityConfigurationObject.OutputManagementConfiguration = this.OutputManagementConfiguration.ConvertToCoreModel();

            // Each item is converted and added to the core collection in iteration order. An empty
            // collection adds nothing.
            foreach (CCMDocumentConfiguration ccmDocumentConfigurationObject in this.DocumentsConfiguration)
            {
                DalsaTix.Core.Model.Integration.CCM.CCMDocumentConfiguration ccmDocumentConfigurationCoreObject = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentConfiguration();
                ccmDocumentConfigurationCoreObject = ccmDocumentConfigurationObject.ConvertToCoreModel();

                ccmComposeActivityConfigurationObject.DocumentsConfiguration.Add(ccmDocumentConfigurationCoreObject);
            }

            // OrganisationalMetaData is the only collection guarded against null. When it is null,
            // the core object's collection gets no items.
            if (this.OrganisationalMetaData != null)
            {
                foreach (OrganisationalMetaData organisationalMetaDataObject in this.OrganisationalMetaData)
                {
                    DalsaTix.Core.Model.Integration.CCM.OrganisationalMetaData organisationalMetaDataCoreObject = new DalsaTix.Core.Model.Integration.CCM.OrganisationalMetaData();
                    organisationalMetaDataCoreObject = organisationalMetaDataObject.ConvertToCoreModel();

                    ccmComposeActivityConfigurationObject.OrganisationalMetaData.Add(organisationalMetaDataCoreObject);
                }
            }

            // ImportSlotDocuments is not null-checked, so it must be set before this method runs.
            foreach (CCMImportSlotDocument ccmImportSlotDocumentObject in this.ImportSlotDocuments)
            {
                DalsaTix.Core.Model.Integration.CCM.CCMImportSlotDocument ccmImportSlotDocumentCoreObject = new DalsaTix.Core.Model.Integration.CCM.CCMImportSlotDocument();
                ccmImportSlotDocumentCoreObject = ccmImportSlotDocumentObject.ConvertToCoreModel();

                ccmComposeActivityConfigurationObject.ImportSlotDocuments.Add(ccmImportSlotDocumentCoreObject);
            }

            return ccmComposeActivityConfigurationObject;
        }

        /// <summary>
        /// Converts a core model object into an SDK model representation.
        /// </summary>
        /// <param name="coreModelObject">The activity settings core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            // Null input is rejected here, before any state on this object changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The base settings are copied first, so a failure in the CCM-specific part leaves
            // those base values already applied.
            base.ConvertFromCoreModel(coreModelObject);

            // The `as` cast yields null for any other core type, and the next line would then
            // throw NullReferenceException. Callers must therefore pass a core
            // CCMComposeActivityConfiguration.
            var configurationComposeActivity = coreModelObject as DalsaTix.Core.Model.Integration.CCM.CCMComposeActivityConfiguration;
            this.StorePackage = configurationComposeActivity.StorePackage;
            this.TrackingId = configurationComposeActivity.TrackingId;
            this.DataBackboneXml = configurationComposeActivity.DataBackboneXml;
            // The cast back to short keeps the numeric value, so a value round-trips unchanged
            // through ConvertToCoreModel.
            this.DistributionType = (short)configurationComposeActivity.DistributionType;
            // The existing nested objects are filled in place, not replaced. An instance built by
            // the constructor already has them; one produced by deserialization needs them present
            // in the payload.
            this.Project.ConvertFromCoreModel(configurationComposeActivity.Project);
            this.Template.ConvertFromCoreModel(configurationComposeActivity.Template);
            this.SignDocDistributionSettings.ConvertFromCoreModel(configurationComposeActivity.SignDocDistributionSettings);
            this.CCMPackageId = configurationComposeActivity.CCMPackageId;

            // The core collections are handed to the SDK collections' own conversion, unlike
            // ConvertToCoreModel, which adds items one at a time.
            this.DocumentsConfiguration.ConvertFromCoreModel(configurationComposeActivity.DocumentsConfiguration);

            // Unlike ConvertToCoreModel, there is no null check here, so OrganisationalMetaData
            // must be non-null.
            this.OrganisationalMetaData.ConvertFromCoreModel(configurationComposeActivity.OrganisationalMetaData);

            this.CCMServer.ConvertFromCoreModel(configurationComposeActivity.CCMServer);

            this.ImportSlotDocuments.ConvertFromCoreModel(configurationComposeActivity.ImportSlotDocuments);

            // This runs last, so any exception from an earlier step leaves this section
            // unconverted while the earlier values are already set.
            this.OutputManagementConfiguration.ConvertFromCoreModel(configurationComposeActivity.OutputManagementConfiguration);


        }
      
        #endregion
       
        /// <summary>
        /// The handler is copied into a local before the null check. A subscriber removed between
        /// the check and the call therefore cannot cause a null invocation. The method is protected
        /// so derived classes can raise the event for their own properties.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler subscribers = this.PropertyChanged;
            if (subscribers != null)
            {
                PropertyChangedEventArgs ev = new PropertyChangedEventArgs(propertyName);
                subscribers(this, ev);
            }
        }
    }

}
