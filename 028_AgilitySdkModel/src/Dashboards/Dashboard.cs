/*
 * Holds a dashboard as a serializable data contract and converts it to and from the core dashboard
 * entity. The default constructor creates empty nested identities and collections.
 * ConvertFromCoreModel depends on them existing, because it fills each one in place rather than
 * replacing it, and ConvertToCoreModel likewise dereferences every nested object without a check.
 * Title, Description, Status, MobileFriendly and DashboardRefEntity raise PropertyChanged through
 * OnPropertyChanged, while the other properties change silently. ExtensionData keeps elements the
 * contract does not declare, so they survive a deserialize and serialize round trip.
 */
namespace Agility.Sdk.Model.Dashboards
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.BusinessEvents;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Forms.Controls;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Model.Enumerations;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    /// <summary>
    /// Order on each DataMember fixes the element order in the serialized form, and
    /// IsRequired=false lets any element be absent. DataContractSerializer does not run
    /// constructors, so a deserialized instance has null for every nested object whose element was
    /// missing, and the conversion methods below do not tolerate that.
    /// </summary>
    [DataContract(Namespace="http://www.galtarix.com/agility/services/sdk", Name="Dashboard")]
    public class Dashboard : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.DashboardEntity>
    {
        private short dashboardStatus;
        private DateTime lastModifiedDate;
        private Agility.Sdk.Model.Resources.ResourceAccessCollection resourceAccess;
        private string title;
        private string description;
        private DashboardIdentity dashboardRefEntity;
        private bool mobileFriendly;
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Starts with an empty handler, so raising the event with no subscribers does nothing
        /// instead of failing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate {};

        /// <summary>
        /// Every nested identity and collection starts non-null here, which both conversion methods
        /// need; Title and Description stay null, and Orientation, Status and MobileFriendly keep
        /// their zero or false defaults.
        /// </summary>
        public Dashboard()
        {
            this.DashboardRefEntity = new DashboardIdentity();
            this.Category = new CategoryIdentity();
            this.Layouts = new LayoutCollection();
            this.AccessRights = new DashboardResourceCollection();
            this.LayoutTemplate = new LayoutTemplateIdentity();
            this.ResourceAccess = new Agility.Sdk.Model.Resources.ResourceAccessCollection();
            this.ResourceRefEntity = new Agility.Sdk.Model.Resources.ResourceIdentity();
        }

        /// <summary>
        /// Shallow copy: each nested identity and collection is the same object as in the source,
        /// so later changes to one show in both, including ConvertFromCoreModel filling them in
        /// place. It does not chain to the default constructor and leaves ExtensionData null.
        /// </summary>
        public Dashboard(Dashboard dashboard)
        {
            ArgumentValidator.ValidateForNotNull("dashboard", dashboard);
            this.DashboardRefEntity = dashboard.DashboardRefEntity;
            this.Category = dashboard.Category;
            this.AccessRights = dashboard.AccessRights;
            this.Description = dashboard.Description;
            this.Layouts = dashboard.Layouts;
            this.LayoutTemplate = dashboard.LayoutTemplate;
            this.LastModifiedDate = dashboard.LastModifiedDate;
            this.MobileFriendly = dashboard.MobileFriendly;
            this.Orientation = dashboard.Orientation;
            this.ResourceRefEntity = dashboard.ResourceRefEntity;
            this.Status = dashboard.Status;
            this.Title = dashboard.Title;
            this.ResourceAccess = dashboard.ResourceAccess;
        }

        /// <summary>
        /// Chains to the default constructor, then replaces the DashboardRefEntity and Layouts it
        /// just created with new empty ones; only the new identity receives the name.
        /// </summary>
        public Dashboard(string name) : this()
        {
            this.DashboardRefEntity = new DashboardIdentity();
            this.DashboardRefEntity.Name = name;
            this.Layouts = new LayoutCollection();
        }

        #region Data Contract

        [DataMember(IsRequired=false, Name="DashboardRefEntity", Order=1)]
        public DashboardIdentity DashboardRefEntity
        {
            get
            {
                return this.dashboardRefEntity;
            }
            set
            {
                this.dashboardRefEntity = value;
                this.OnPropertyChanged("DashboardRefEntity");
            }
        }

        [DataMember(IsRequired=false, Name="Title", Order=2)]
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                this.OnPropertyChanged("Title");
            }
        }

        [DataMember(IsRequired=false, Name="Description", Order=3)]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Only this setter compares before raising, so assigning the same status twice raises one
        /// event, while the other notifying setters raise on every assignment.
        /// </summary>
        [DataMember(IsRequired=false, Name="Status", Order=4)]
        public short Status
        {
            get
            {
                return this.dashboardStatus;
            }
            set
            {
                if (this.dashboardStatus != value)
                {
                    this.dashboardStatus = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }

        [DataMember(IsRequired=false, Name="Category", Order=5)]
        public CategoryIdentity Category { get; set; }

        [DataMember(IsRequired=false, Name="Layouts", Order=6)]
        public LayoutCollection Layouts { get; set; }

        [DataMember(IsRequired=false, Name="LayoutTemplate", Order=7)]
        public LayoutTemplateIdentity LayoutTemplate { get; set; }

        [DataMember(IsRequired=false, Name="ResourceRefEntity", Order=8)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceRefEntity { get; set; }

        [DataMember(IsRequired=false, Name="AccessRights", Order=9)]
        public DashboardResourceCollection AccessRights { get; set; }

        [DataMember(IsRequired=false, Name="MobileFriendly", Order=10)]
        public bool MobileFriendly
        {
            get
            {
                return this.mobileFriendly;
            }
            set
            {
                this.mobileFriendly = value;
                this.OnPropertyChanged("MobileFriendly");
            }
        }

        /// <summary>
        /// Stored as a short and cast to FormFactor during conversion, with no check that the
        /// number names a defined member.
        /// </summary>
        [DataMember(IsRequired=false, Name="Orientation", Order=11)]
        public short Orientation { get; set; }

        [DataMember(IsRequired=false, Name="LastModifiedDate", Order=12)]
        public DateTime LastModifiedDate
        {
            get
            {
                return this.lastModifiedDate;
            }
            set
            {
                this.lastModifiedDate = value;
            }
        }

        [DataMember(IsRequired=false, Name="ResourceAccess", Order=13)]
        public Agility.Sdk.Model.Resources.ResourceAccessCollection ResourceAccess
        {
            get
            {
                return this.resourceAccess;
            }
            set
            {
                this.resourceAccess = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds a core entity named after DashboardRefEntity.Name, converts each nested identity,
        /// and appends the converted layouts, resource accesses and access rights to the
        /// collections the core entity holds. Every nested object must be non-null, or a
        /// NullReferenceException stops the conversion partway.
        /// </summary>
        public DalsaTix.Core.Model.Dashboards.DashboardEntity ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Dashboards.DashboardEntity coreModelObject = new DalsaTix.Core.Model.Dashboards.DashboardEntity(this.DashboardRefEntity.Name);
            coreModelObject.Category = this.Category.ConvertToCoreModel();
            coreModelObject.Description = this.Description;
            coreModelObject.DashboardRefEntity = this.DashboardRefEntity.ConvertToCoreModel();
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            foreach (DalsaTix.Core.Model.Dashboards.Layout layout in this.Layouts.ConvertToCoreModel())
            {
                coreModelObject.Layouts.Add(layout);
            }
            foreach (DalsaTix.Core.Model.Resources.ResourceAccess access in this.ResourceAccess.ConvertToCoreModel())
            {
                coreModelObject.ResourceAccess.Add(access);
            }
            coreModelObject.LayoutTemplate = this.LayoutTemplate.ConvertToCoreModel();
            coreModelObject.MobileFriendly = this.MobileFriendly;
            // Plain numeric casts: Orientation 3 becomes (FormFactor)3 and Status 3 becomes
            // (DashboardStatus)3, whether or not those enums define 3.
            coreModelObject.Orientation = (FormFactor) this.Orientation;
            coreModelObject.ResourceRefEntity = this.ResourceRefEntity.ConvertToCoreModel();
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.DashboardStatus) this.Status;
            coreModelObject.Title = this.Title;
            foreach (DalsaTix.Core.Model.Dashboards.DashboardResourcesEntity entity in this.AccessRights.ConvertToCoreModel())
            {
                coreModelObject.AccessRights.Add(entity);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Nested identities and collections are filled through their own ConvertFromCoreModel
        /// instead of being replaced, so they must already exist. On an instance made by the copy
        /// constructor this also changes the source dashboard. Description, MobileFriendly, Title
        /// and a changed Status raise PropertyChanged during the copy.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.DashboardEntity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Category.ConvertFromCoreModel(coreModelObject.Category);
            this.AccessRights.ConvertFromCoreModel(coreModelObject.AccessRights);
            this.Description = coreModelObject.Description;
            this.DashboardRefEntity.ConvertFromCoreModel(coreModelObject.DashboardRefEntity);
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.Layouts.ConvertFromCoreModel(coreModelObject.Layouts);
            this.LayoutTemplate.ConvertFromCoreModel(coreModelObject.LayoutTemplate);
            this.MobileFriendly = coreModelObject.MobileFriendly;
            // Reverses the casts in ConvertToCoreModel, so a value stored as a short comes back
            // unchanged.
            this.Orientation = (short) coreModelObject.Orientation;
            this.ResourceAccess.ConvertFromCoreModel(coreModelObject.ResourceAccess);
            this.ResourceRefEntity.ConvertFromCoreModel(coreModelObject.ResourceRefEntity);
            this.Status = (short) coreModelObject.Status;
            this.Title = coreModelObject.Title;
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Sends this instance as the sender; the null check sits on top of the empty handler the
        /// event starts with.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged

        #endregion Public Methods



        #region IExtensibleDataObject Members

        /// <summary>
        /// DataContractSerializer fills this with undeclared elements and writes them back out; no
        /// constructor sets it.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }
            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        #endregion IExtensibleDataObject Members
    }
}
