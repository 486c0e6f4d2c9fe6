/*
 * Carries multi-factor authentication settings, an expiration interval group and a notification
 * process reference, across data contract serialization and converts them to and from core model
 * objects; a derived class adds a group reference. Both constructors create every nested object,
 * and ConvertFromCoreModel relies on that, since it fills those objects in place instead of
 * replacing them, skipping any the core object leaves null. The derived class repeats the base
 * conversion steps rather than calling the base methods, so a change to how the shared members
 * convert must be made in both places.
 */
using System.ComponentModel;
using System.Runtime.Serialization;


namespace Agility.Sdk.Model.Server
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MultiFactorAuthenticationSettings :
        INotifyPropertyChanged, IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.MultiFactorAuthenticationSettings>
    {
        private Processes.ProcessIdentity notificationProcessIdentity;
        /// <summary>
        /// Assigning NotificationProcessIdentity here goes through the setter and raises
        /// PropertyChanged, which does nothing because no handler can be subscribed yet.
        /// </summary>
        public MultiFactorAuthenticationSettings()
        {
            ExpirationIntervals = new AuthenticationExpirationIntervals();
            NotificationProcessIdentity = new Processes.ProcessIdentity();
        }

        #region Core Model Conversion
        public DalsaTix.Core.Model.Server.MultiFactorAuthenticationSettings ConvertToCoreModel()
        {
            var coreMultiFactorAuthenticationSettings = new DalsaTix.Core.Model.Server.MultiFactorAuthenticationSettings();
            // Null nested objects are skipped, leaving the matching core members unset.
            if (ExpirationIntervals != null)
            {
                coreMultiFactorAuthenticationSettings.ExpirationIntervals = ExpirationIntervals.ConvertToCoreModel();
            }
            if (NotificationProcessIdentity != null)
            {
                coreMultiFactorAuthenticationSettings.NotificationProcessIdentity = NotificationProcessIdentity.ConvertToCoreModel();
            }
            return coreMultiFactorAuthenticationSettings;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.MultiFactorAuthenticationSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Existing nested objects are updated in place, so references already held to
            // ExpirationIntervals or NotificationProcessIdentity see the new values; a null core
            // member keeps the current values.
            if (coreModelObject.ExpirationIntervals != null)
            {
                ExpirationIntervals.ConvertFromCoreModel(coreModelObject.ExpirationIntervals);
            }
            if (coreModelObject.NotificationProcessIdentity != null)
            {
                NotificationProcessIdentity.ConvertFromCoreModel(coreModelObject.NotificationProcessIdentity);
            }
        }
        #endregion

        #region DataContract Properties
        /// <summary>
        /// Has no change notification, unlike NotificationProcessIdentity.
        /// </summary>
        [DataMember(Name = "ExpirationIntervals", IsRequired = false, Order = 1)]
        public AuthenticationExpirationIntervals ExpirationIntervals
        {
            get;
            set;
        }

        [DataMember(Name = "NotificationProcessIdentity", IsRequired = false, Order = 2)]
        public Processes.ProcessIdentity NotificationProcessIdentity
        {
            get { return this.notificationProcessIdentity; }
            set
            {
                this.notificationProcessIdentity = value;
                this.OnPropertyChanged("NotificationProcessIdentity");
            }
        }
        #endregion

        /// <summary>
        /// Indicates the multi factor authentication settings being updated
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// <see cref="IExtensibleDataObject"/>
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }


    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MultiFactorAuthenticationSettingsWithGroup : MultiFactorAuthenticationSettings,
        INotifyPropertyChanged, IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.MultiFactorAuthenticationSettingsWithGroup>
    {
        private Resources.ResourceIdentity groupIdentity;
        /// <summary>
        /// The base constructor runs first and creates ExpirationIntervals and
        /// NotificationProcessIdentity, so after this line every nested object of this class is
        /// non-null.
        /// </summary>
        public MultiFactorAuthenticationSettingsWithGroup()
        {
            GroupIdentity = new Resources.ResourceIdentity();
        }
        #region DataContract Properties
        /// <summary>
        /// Order 1 is counted within this class; the data contract serializer writes base class
        /// members before it, so this does not clash with ExpirationIntervals.
        /// </summary>
        [DataMember(Name = "GroupIdentity", IsRequired = false, Order = 1)]
        public Resources.ResourceIdentity GroupIdentity
        {
            get { return this.groupIdentity; }
            set
            {
                this.groupIdentity = value;
                this.OnPropertyChanged("GroupIdentity");
            }
        }
        #endregion
        #region Core Model Conversion
        /// <summary>
        /// Hides the base method of the same name: called through a
        /// MultiFactorAuthenticationSettings reference, the base version runs and GroupIdentity is
        /// not converted. Example: a WithGroup instance held as the base type yields a core
        /// MultiFactorAuthenticationSettings with no group.
        /// </summary>
        public DalsaTix.Core.Model.Server.MultiFactorAuthenticationSettingsWithGroup ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Server.MultiFactorAuthenticationSettingsWithGroup coreMultiFactorAuthenticationSettingsWithGroup = new DalsaTix.Core.Model.Server.MultiFactorAuthenticationSettingsWithGroup();
            if (ExpirationIntervals != null)
            {
                coreMultiFactorAuthenticationSettingsWithGroup.ExpirationIntervals = ExpirationIntervals.ConvertToCoreModel();
            }
            if (NotificationProcessIdentity != null)
            {
                coreMultiFactorAuthenticationSettingsWithGroup.NotificationProcessIdentity = NotificationProcessIdentity.ConvertToCoreModel();
            }
            if (GroupIdentity != null)
            {
                coreMultiFactorAuthenticationSettingsWithGroup.GroupIdentity = GroupIdentity.ConvertToCoreModel();
            }
            return coreMultiFactorAuthenticationSettingsWithGroup;
        }

        /// <summary>
        /// Overloads rather than hides the base method, since the parameter type differs; it needs
        /// all three nested objects non-null whenever the core object has them, which the
        /// constructors supply.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.MultiFactorAuthenticationSettingsWithGroup coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.ExpirationIntervals != null)
            {
                ExpirationIntervals.ConvertFromCoreModel(coreModelObject.ExpirationIntervals);
            }
            if (coreModelObject.NotificationProcessIdentity != null)
            {
                NotificationProcessIdentity.ConvertFromCoreModel(coreModelObject.NotificationProcessIdentity);
            }
            if (coreModelObject.GroupIdentity != null)
            {
                GroupIdentity.ConvertFromCoreModel(coreModelObject.GroupIdentity);
            }
        }
        #endregion
    }
}
