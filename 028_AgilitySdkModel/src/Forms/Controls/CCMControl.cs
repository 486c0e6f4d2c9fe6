/*
 * Holds the CCM settings of one form control as a data contract and converts them to and from the
 * core model CCMControl. Each property setter stores its value and raises OnPropertyChanged, some
 * only when the value actually changes. ConvertToCoreModel builds a core control from the form
 * identity and lets the base class fill the shared control data. It then copies the scalars,
 * converts nested identities and mapped items when present, and rebuilds the document
 * configurations. ConvertFromCoreModel runs the base conversion first, then copies the same
 * members back and appends converted items to the collections this instance already holds, while
 * CreateEvents adds one form event after the base events.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Email;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Integration;
using Agility.Sdk.Model.Integration.CCM;
using DalsaTix.Core.Model.Enumerations;
using ModelCoreModelControl = DalsaTix.Core.Model.Forms.Controls.CCMControl;
using ModelCoreModelDocumentConfiguration = DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfiguration;
using ModelCoreModelEmailRecipient = DalsaTix.Core.Model.Email.Recipient;
using ModelCoreModelOrganisationalMetaData = DalsaTix.Core.Model.Integration.CCM.OrganisationalMetaData;

namespace Agility.Sdk.Model.Forms.Controls
{
    #region CCMControl

    /// <summary>
    /// Description for CCMControl
    /// </summary>
    /// <remarks>Used to set the CCM Settings which TaldeRo will use for this form.</remarks>
    [DataContract(Name = "CCMControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMControl : FormControl
    {
        #region private fields

        /// <summary>
        /// Backing fields for the data members below; in this class they are written only through
        /// their property setters, so every assignment made here goes through the change
        /// notification logic.
        /// </summary>
        private CCMProjectIdentity dataBackboneProject;
        /// <summary>
        /// DistributionType and ModeOfOperation hold core enumeration values as Int16; the
        /// conversions cast them in both directions without any range check.
        /// </summary>
        private Int16 distributionType;
        private Int16 modeOfOperation;
        private Boolean visible;
        private Int16 border;
        private String borderColor;
        private RecipientCollection recipients;
        private OrganisationalMetaDataCollection organisationalMetaData;
        private MappedItem dataBackboneXml;
        private MappedItem sessionId;
        private IntegrationSiteIdentity2 serverIdentity;
        private CCMDocumentFormConfigurationCollection documentsConfiguration;
        private MappedItem trackingId;
        private Boolean storePackage;
        private MappedItem packageId;
        /// <summary>
        /// distripute backs the Distribute property.
        /// </summary>
        private Boolean distripute;
        private CCMTemplateIdentity template;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the CCMControl class
        /// </summary>
        public CCMControl()
        {
            // Creates empty nested objects and collections so that conversions and callers can
            // fill them at once; StorePackage and Distribute are left at false, unlike in the
            // other constructor. A DataContractSerializer does not run this constructor when
            // deserializing, so members missing from the payload stay null or zero there.
            DataBackboneProject = new CCMProjectIdentity();
            Recipients = new RecipientCollection();
            OrganisationalMetaData = new OrganisationalMetaDataCollection();
            ServerIdentity = new IntegrationSiteIdentity2();
            DocumentsConfiguration = new CCMDocumentFormConfigurationCollection();
            Template = new CCMTemplateIdentity();
            // Defaults are Immediate distribution and Standard mode, stored as their Int16 values.
            DistributionType = (short)DalsaTix.Core.Model.Enumerations.CCMDistributionType.Immediate;
            ModeOfOperation = (short)DalsaTix.Core.Model.Enumerations.CCMModeOfOperation.Standard;
        }

        /// <summary>
        /// Initializes an instance of the CCM class
        /// </summary>
        /// <param name="formIdentity">The specified form identity where the control is owned by</param>
        public CCMControl(FormIdentity formIdentity) : base(formIdentity, (short)FormControlType.CCMControl)
        {
            // The base constructor has already received the form identity and the CCMControl type;
            // the same defaults follow, plus StorePackage true and Distribute false.
            DataBackboneProject = new CCMProjectIdentity();
            Recipients = new RecipientCollection();
            OrganisationalMetaData = new OrganisationalMetaDataCollection();
            ServerIdentity = new IntegrationSiteIdentity2();
            DocumentsConfiguration = new CCMDocumentFormConfigurationCollection();
            Template = new CCMTemplateIdentity();
            StorePackage = true;
            Distribute = false;
            DistributionType = (short)DalsaTix.Core.Model.Enumerations.CCMDistributionType.Immediate;
            ModeOfOperation = (short)DalsaTix.Core.Model.Enumerations.CCMModeOfOperation.Standard;
        }
        #endregion

        #region Data Contracts

        /// <summary>
        /// Gets or sets the DataBackboneProject
        /// </summary>
        [DataMember(Name = "DataBackboneProject", Order = 0, IsRequired = false)]
        public CCMProjectIdentity DataBackboneProject
        {
            get
            {
                return this.dataBackboneProject;
            }
            set
            {
                // Setters like this one raise OnPropertyChanged on every assignment, so assigning
                // the value the property already holds still notifies listeners.
                this.dataBackboneProject = value;
                this.OnPropertyChanged("DataBackboneProject");
            }
        }

        /// <summary>
        /// Gets or sets the DistributionType
        /// </summary>
        [DataMember(Name = "DistributionType", Order = 5, IsRequired = false)]
        public Int16 DistributionType
        {
            get
            {
                return this.distributionType;
            }
            set
            {
                this.distributionType = value;
                this.OnPropertyChanged("DistributionType");
            }
        }

      
        /// <summary>
        /// Gets or sets the Recipients
        /// </summary>
        [DataMember(Name = "Recipients", Order = 6, IsRequired = false)]
        public RecipientCollection Recipients
        {
            get
            {
                return this.recipients;
            }
            set
            {
                this.recipients = value;
                this.OnPropertyChanged("Recipients");
            }
        }
      
          /// <summary>
        /// Gets or sets the OrganisationalMetaData
        /// </summary>
        [DataMember(Name = "OrganisationalMetaData", Order = 7, IsRequired = false)]
        public OrganisationalMetaDataCollection OrganisationalMetaData
        {
            get
            {
                return this.organisationalMetaData;
            }
            set
            {
                this.organisationalMetaData = value;
                this.OnPropertyChanged("OrganisationalMetaData");
            }
        }

        /// <summary>
        /// Gets or sets the DataBackboneXml
        /// </summary>
        [DataMember(Name = "DataBackboneXml", Order = 9, IsRequired = false)]
        public MappedItem DataBackboneXml
        {
            get
            {
                return this.dataBackboneXml;
            }
            set
            {
                this.dataBackboneXml = value;
                this.OnPropertyChanged("DataBackboneXml");
            }
        }

        /// <summary>
        /// Gets or sets the SessionId
        /// </summary>
        [DataMember(Name = "SessionId", Order = 10, IsRequired = false)]
        public MappedItem SessionId
        {
            get
            {
                return this.sessionId;
            }
            set
            {
                // SessionId notifies only when a different reference is assigned: the same
                // MappedItem instance again raises nothing, while an equal but distinct instance
                // still notifies.
                if (!ReferenceEquals(this.sessionId, value))
                {
                    this.sessionId = value;
                    this.OnPropertyChanged("SessionId");
                }
            }
        }


        /// <summary>
        /// Gets or sets the ServerIdentity
        /// </summary>
        [DataMember(Name = "ServerIdentity", Order = 11, IsRequired = false)]
        public IntegrationSiteIdentity2 ServerIdentity
        {
            get
            {
                return this.serverIdentity;
            }
            set
            {
                this.serverIdentity = value;
                this.OnPropertyChanged("ServerIdentity");
            }
        }

        /// <summary>
        /// Gets or sets the DocumentsConfiguration
        /// </summary>
        [DataMember(Name = "DocumentsConfiguration", Order = 13, IsRequired = false)]
        public CCMDocumentFormConfigurationCollection DocumentsConfiguration
        {
            get
            {
                return this.documentsConfiguration;
            }
            set
            {
                this.documentsConfiguration = value;
                this.OnPropertyChanged("DocumentsConfiguration");
            }
        }

        /// <summary>
        /// Gets or sets the TrackingId
        /// </summary>
        [DataMember(Name = "TrackingId", Order = 14, IsRequired = false)]
        public MappedItem TrackingId
        {
            get
            {
                return this.trackingId;
            }
            set
            {
                this.trackingId = value;
                this.OnPropertyChanged("TrackingId");
            }
        }

        /// <summary>
        /// Gets or sets the StorePackage
        /// </summary>
        [DataMember(Name = "StorePackage", Order = 15, IsRequired = false)]
        public Boolean StorePackage
        {
            get
            {
                return this.storePackage;
            }
            set
            {
                this.storePackage = value;
                this.OnPropertyChanged("StorePackage");
            }
        }

        /// <summary>
        /// Gets or sets the PackageId
        /// </summary>
        [DataMember(Name = "PackageId", Order = 16, IsRequired = false)]
        public MappedItem PackageId
        {
            get
            {
                return this.packageId;
            }
            set
            {
                this.packageId = value;
                this.OnPropertyChanged("PackageId");
            }
        }

        /// <summary>
        /// Gets or sets the Distribute
        /// </summary>
        [DataMember(Name = "Distribute", Order = 18, IsRequired = false)]
        public Boolean Distribute
        {
            get
            {
                return this.distripute;
            }
            set
            {
                this.distripute = value;
                this.OnPropertyChanged("Distribute");
            }
        }


        /// <summary>
        /// Gets or sets the Template
        /// </summary>
        [DataMember(Name = "Template", Order = 19, IsRequired = false)]
        public CCMTemplateIdentity Template
        {
            get
            {
                return this.template;
            }
            set
            {
                this.template = value;
                this.OnPropertyChanged("Template");
            }
        }

        /// <summary>
        /// Gets or sets the ModeOfOperation
        /// </summary>
        [DataMember(Name = "ModeOfOperation", Order = 20, IsRequired = false)]
        public Int16 ModeOfOperation
        {
            get
            {
                return this.modeOfOperation;
            }
            set
            {
                this.modeOfOperation = value;
                this.OnPropertyChanged("ModeOfOperation");
            }
        }
        
        [DataMember(Name = "Visible", Order = 21, IsRequired = false)]
        public Boolean Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                // Visible, Border and BorderColor notify only on a real change; BorderColor
                // compares strings by value, so assigning an equal string raises nothing.
                if (this.visible != value)
                {
                    this.visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }

        [DataMember(Name = "Border", Order = 22, IsRequired = false)]
        public Int16 Border
        {
            get
            {
                return this.border;
            }
            set
            {
                if (this.border != value)
                {
                    this.border = value;
                    this.OnPropertyChanged("Border");
                }
            }
        }

        [DataMember(Name = "BorderColor", Order = 23, IsRequired = false)]
        public String BorderColor
        {
            get
            {
                return this.borderColor;
            }
            set
            {
                if (this.borderColor != value)
                {
                    this.borderColor = value;
                    this.OnPropertyChanged("BorderColor");
                }
            }
        }

        #endregion
        
        #region ICoreModelConvertible<FormControl> Members

        /// <summary>
        /// Converts this SDK model instance to a core model instance
        /// </summary>
        /// <returns>Core Model instance</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The core control is created from the converted form identity and passed to the base
            // overload, which fills the members common to all controls and returns it typed as
            // FormControl, hence the cast back.
            ModelCoreModelControl ccmControl = new ModelCoreModelControl(this.FormIdentity.ConvertToCoreModel());
            ccmControl = (ModelCoreModelControl)this.ConvertToCoreModel(ccmControl);

            // Each nested member is converted only when present; a null SDK member becomes null on
            // the core control rather than an empty object.
            ccmControl.DataBackboneProject = this.DataBackboneProject != null ? this.DataBackboneProject.ConvertToCoreModel() : null;
            ccmControl.DataBackboneXml = this.DataBackboneXml != null ? this.DataBackboneXml.ConvertToCoreModel() : null;
            ccmControl.SessionId = this.SessionId != null ? this.SessionId.ConvertToCoreModel() : null;
            ccmControl.ServerIdentity = this.ServerIdentity != null ? this.ServerIdentity.ConvertToCoreModel() : null;
            ccmControl.TrackingId = this.TrackingId != null ? this.TrackingId.ConvertToCoreModel() : null;
            ccmControl.StorePackage = this.StorePackage;
            ccmControl.PackageId = this.PackageId != null ? this.PackageId.ConvertToCoreModel() : null;
            // StorePackage and Distribute are copied as they are, so an instance from the
            // parameterless constructor sends false for StorePackage unless it was set.
            ccmControl.Distribute = this.Distribute;
            ccmControl.Template = this.Template != null ? this.Template.ConvertToCoreModel() : null;
            ccmControl.Visible = this.Visible;
            ccmControl.Border = this.Border;
            ccmControl.BorderColor = this.BorderColor;

            // Casting an Int16 to an enum never throws in C#, so an out-of-range value such as 99
            // is carried over as an undefined enum value of 99.
            ccmControl.ModeOfOperation = (DalsaTix.Core.Model.Enumerations.CCMModeOfOperation)this.ModeOfOperation;
            ccmControl.DistributionType = (DalsaTix.Core.Model.Enumerations.CCMDistributionType)this.DistributionType;

            // Recipients and metadata are appended to whatever collections the new core control
            // already holds. A collection that is missing is treated as empty. A collection
            // that is empty simply converts nothing.
            foreach (Recipient modelSDKExtName in this.Recipients ?? new RecipientCollection())
            {
                ModelCoreModelEmailRecipient coremodelExtname = new ModelCoreModelEmailRecipient();
                coremodelExtname = modelSDKExtName.ConvertToCoreModel();
                ccmControl.Recipients.Add(coremodelExtname);
            }
            
            foreach (OrganisationalMetaData modelSDKExtName in this.OrganisationalMetaData ?? new OrganisationalMetaDataCollection())
            {
                ModelCoreModelOrganisationalMetaData coremodelExtname = new ModelCoreModelOrganisationalMetaData();
                coremodelExtname = modelSDKExtName.ConvertToCoreModel();
                ccmControl.OrganisationalMetaData.Add(coremodelExtname);
            }
            
            // Unlike recipients and metadata, document configurations go into a freshly created
            // core collection, so the result holds exactly the converted SDK items: three SDK
            // entries give three core entries regardless of what the collection held before.
            ccmControl.DocumentsConfiguration = new DalsaTix.Core.Model.Integration.CCM.CCMDocumentFormConfigurationCollection();
            foreach (CCMDocumentFormConfiguration modelSDKExtName in this.DocumentsConfiguration ?? new CCMDocumentFormConfigurationCollection())
            {
                ModelCoreModelDocumentConfiguration coremodelExtname = new ModelCoreModelDocumentConfiguration();
                coremodelExtname = modelSDKExtName.ConvertToCoreModel();
                ccmControl.DocumentsConfiguration.Add(coremodelExtname);
            }
            
            return ccmControl;
        }

        
        
        /// <summary>
        /// Converts the core model instance into an instance of SDK model class
        /// </summary>
        /// <param name="coreModelObject">Core Model instance</param>
        /// <exception cref="ArgumentValidator.ValidateForNotNull"/>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Throws through ArgumentValidator when coreModelObject is null, before any member of
            // this instance is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The as-cast gives null for a core control of another type; the base conversion below
            // still runs, and the first member access afterwards throws NullReferenceException.
            ModelCoreModelControl ccmControl = coreModelObject as ModelCoreModelControl;

            // Base members are copied before the CCM-specific ones.
            base.ConvertFromCoreModel(coreModelObject);

            // A nested member is replaced with a new SDK object only when the core member is
            // present; a null core member leaves the current SDK value in place, such as the empty
            // CCMProjectIdentity created by a constructor.
            if (ccmControl.DataBackboneProject != null)
            {
                this.DataBackboneProject = new CCMProjectIdentity();
                this.DataBackboneProject.ConvertFromCoreModel(ccmControl.DataBackboneProject);
            }

            if (ccmControl.DataBackboneXml != null)
            {
                this.DataBackboneXml = new MappedItem();
                this.DataBackboneXml.ConvertFromCoreModel(ccmControl.DataBackboneXml);
            }           

            // The new MappedItem is a different reference, so the SessionId setter always notifies
            // here.
            if (ccmControl.SessionId != null)
            {
               
                this.SessionId = new MappedItem();
                this.SessionId.ConvertFromCoreModel(ccmControl.SessionId);

            }

            if (ccmControl.ServerIdentity != null)
            {
                this.ServerIdentity = new IntegrationSiteIdentity2();
                this.ServerIdentity.ConvertFromCoreModel(ccmControl.ServerIdentity);
            }

            if (ccmControl.TrackingId != null)
            {
                this.TrackingId = new MappedItem();
                this.TrackingId.ConvertFromCoreModel(ccmControl.TrackingId);
            }

            if (ccmControl.PackageId != null)
            {
                this.PackageId = new MappedItem();
                this.PackageId.ConvertFromCoreModel(ccmControl.PackageId);
            }

            if (ccmControl.Template != null)
            {
                this.Template = new CCMTemplateIdentity();
                this.Template.ConvertFromCoreModel(ccmControl.Template);
            }
            // Plain values are always copied; Visible, Border and BorderColor raise
            // PropertyChanged here only when they differ from the current values.
            this.StorePackage = ccmControl.StorePackage;
            // The core enumerations are cast back to Int16, the inverse of the casts in
            // ConvertToCoreModel, so a round trip keeps the numeric value.
            this.DistributionType = (Int16)ccmControl.DistributionType;
            this.Distribute = ccmControl.Distribute;
            this.ModeOfOperation = (Int16)ccmControl.ModeOfOperation;
            this.Visible = ccmControl.Visible;
            this.Border = ccmControl.Border;
            this.BorderColor = ccmControl.BorderColor;
            
            // Converted items are appended to the existing SDK collections, which are not cleared:
            // converting the same core control twice into one instance doubles every recipient,
            // metadata entry and document configuration. Both sides must be non-null, since
            // foreach over null or Add on null throws.
            foreach (ModelCoreModelEmailRecipient modelSDKExt in ccmControl.Recipients)
            {
                Recipient ext = new Recipient();
                ext.ConvertFromCoreModel(modelSDKExt);
                this.Recipients.Add(ext);
            }
           
            foreach (ModelCoreModelOrganisationalMetaData modelSDKExt in ccmControl.OrganisationalMetaData)
            {
                OrganisationalMetaData ext = new OrganisationalMetaData();
                ext.ConvertFromCoreModel(modelSDKExt);
                this.OrganisationalMetaData.Add(ext);
            }
            
            foreach (ModelCoreModelDocumentConfiguration modelSDKExt in ccmControl.DocumentsConfiguration)
            {
                CCMDocumentFormConfiguration ext = new CCMDocumentFormConfiguration();
                ext.ConvertFromCoreModel(modelSDKExt);
                this.DocumentsConfiguration.Add(ext);
            }
        }

        #endregion

        /// <summary>
        /// Adds one event after those created by the base class: a FormEvent of type 107 with an
        /// empty action summary collection. Each call appends another such event to
        /// FormControlEvents.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
            var onVisit = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = 107,
            };
            FormControlEvents.Add(onVisit);
        }
    }
    #endregion // CCMControl
}
