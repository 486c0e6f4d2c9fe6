namespace Agility.Sdk.Model.States
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model;

    /// <summary>
    /// Summary information about a state
    /// </summary>
    [DataContract(Name = "StateSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateSummary : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.States.StateSummary>
    {
        /// <summary>
        /// Backing fields. Each property setter raises PropertyChanged for its own name, even when
        /// the new value equals the old one.
        /// </summary>
        private StateIdentity identity;
        private short origin;
        private bool isDefault;
        private short scope;
        private string displayName;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StateSummary"/> class.
        /// </summary>
        public StateSummary()
        {
            // ConvertFromCoreModel fills this Identity in place instead of replacing it. The data
            // contract serializer skips constructors, so this default applies only to instances
            // made with new.
            this.Identity = new StateIdentity();
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public StateIdentity Identity
        {
            get { return this.identity; }
            set { this.identity = value; this.OnPropertyChanged("Identity"); }
        }

        /// <summary>
        /// Gets or sets the DisplayName.
        /// </summary>
        /// <value>The display name.</value>
        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; this.OnPropertyChanged("DisplayName"); }
        }

        /// <summary>
        /// Gets or sets the Scope.
        /// </summary>
        /// <value>The scope.</value>
        [DataMember(Name = "Scope", Order = 3, IsRequired = false)]
        public short Scope
        {
            get { return this.scope; }
            set { this.scope = value; this.OnPropertyChanged("Scope"); }
        }

        /// <summary>
        /// Gets or sets the IsDefault.
        /// </summary>
        /// <value>The is default.</value>
        [DataMember(Name = "IsDefault", Order = 4, IsRequired = false)]
        public bool IsDefault
        {
            get { return this.isDefault; }
            set { this.isDefault = value; this.OnPropertyChanged("IsDefault"); }
        }

        /// <summary>
        /// Gets or sets the Origin.
        /// </summary>
        /// <value>The origin.</value>
        [DataMember(Name = "Origin", Order = 5, IsRequired = false)]
        public short Origin
        {
            get { return this.origin; }
            set { this.origin = value; this.OnPropertyChanged("Origin"); }
        }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<StateSummary> Members

        public DalsaTix.Core.Model.States.StateSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.States.StateSummary targetModel = new DalsaTix.Core.Model.States.StateSummary();
            

            // A null Identity leaves the core Identity at whatever the core constructor assigned.
            if (this.Identity != null)
            {
                targetModel.Identity = this.Identity.ConvertToCoreModel();
            }

            targetModel.DisplayName = this.DisplayName;
            targetModel.Scope = this.Scope;
            targetModel.IsDefault = this.IsDefault;
            targetModel.Origin = this.Origin;

            return targetModel;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.States.StateSummary coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Identity is updated in place, and created first when missing. Subscribers of an existing
            // StateIdentity see its Name and DisplayName change, while this object raises an Identity
            // change only when it has to create one.
            if (coreModelObject.Identity != null)
            {
                if (this.Identity == null)
                {
                    this.Identity = new StateIdentity();
                }
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);                
            }

            // Each of these assignments raises PropertyChanged. A conversion therefore fires four
            // events here, plus any raised by the nested Identity.
            this.DisplayName = coreModelObject.DisplayName;
            this.Scope = coreModelObject.Scope;
            this.IsDefault = coreModelObject.IsDefault;
            this.Origin = coreModelObject.Origin;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first prevents a null dereference if a handler is
            // removed on another thread between the check and the call.
            PropertyChangedEventHandler propertyChangedDelegate = this.PropertyChanged;
            if (propertyChangedDelegate != null)
            {
                PropertyChangedEventArgs epcargs = new PropertyChangedEventArgs(propertyName);
                propertyChangedDelegate(this, epcargs);
            }
        }

        #endregion
    }

    /// <summary>
    /// Collection of state summaries.
    /// </summary>
    [CollectionDataContract(Name = "StateSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateSummaryCollection : BaseCollection<StateSummary, DalsaTix.Core.Model.States.StateSummary>
    {
    }
}
