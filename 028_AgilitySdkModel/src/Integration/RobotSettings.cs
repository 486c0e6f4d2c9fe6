/*
 * Carries two optional identities, one for an integration site and one for a project, between the
 * service SDK and the core model's robot settings. Conversion in either direction handles each
 * identity separately and skips whichever one is null. The actual field mapping is left to each
 * identity type's own conversion methods.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration
{
    [DataContract(Name = "RobotSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Zenderex", Justification = "OK")]
    public class RobotSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.Kapow.RobotSettings>
    {
        /// <summary>
        /// Leaves both identities null. DataContractSerializer does not run this constructor when
        /// deserializing.
        /// </summary>
        public RobotSettings()
        {
        }
        
        /// <summary>
        /// No setter in this class calls OnPropertyChanged, so assigning these properties raises no
        /// event.
        /// </summary>
        [field: NonSerialized]      // Do not serialize the PropertyChanged event handler (this will cause the serialization to fail)
        public event PropertyChangedEventHandler PropertyChanged;

        private IntegrationSiteIdentity2 integrationSiteIdentity;
        [DataMember(Name = "IntegrationSiteIdentity", IsRequired = false, Order = 1)]
        public IntegrationSiteIdentity2 IntegrationSiteIdentity
        {
            get
            {
                return this.integrationSiteIdentity;
            }
            set
            {
                this.integrationSiteIdentity = value;
            }
        }
        private KapowProjectIdentity projectIdentity;
        [DataMember(Name = "ProjectIdentity", IsRequired = false, Order = 2)]
        public KapowProjectIdentity ProjectIdentity
        {
            get
            {
                return this.projectIdentity;
            }
            set
            {
                this.projectIdentity = value;
            }
        }
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible Implemenation
        /// <summary>
        /// Builds new core settings. A null identity here leaves the matching core property at
        /// whatever value the new core object starts with.
        /// </summary>
        public DalsaTix.Core.Model.Integration.Kapow.RobotSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.Kapow.RobotSettings robotSettings = new DalsaTix.Core.Model.Integration.Kapow.RobotSettings();
            if (this.IntegrationSiteIdentity != null)
            {
                robotSettings.IntegrationSiteIdentity = this.IntegrationSiteIdentity.ConvertToCoreModel();
            }
            if (this.ProjectIdentity != null)
            {
                robotSettings.ProjectIdentity = this.ProjectIdentity.ConvertToCoreModel();
            }
            return robotSettings;
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Kapow.RobotSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null source identity leaves the current one in place rather than clearing it.
            // Example: if this.ProjectIdentity is already set and the core ProjectIdentity is
            // null, the old project identity survives the call unchanged.
            if (coreModelObject.IntegrationSiteIdentity != null)
            {
                // An existing identity object is reused and updated in place, so references held
                // elsewhere see the new values. A new one is created only when none exists yet.
                if (this.IntegrationSiteIdentity == null)
                {
                    this.IntegrationSiteIdentity = new IntegrationSiteIdentity2();
                }
                this.IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
            }

            if (coreModelObject.ProjectIdentity != null)
            {
                if (this.ProjectIdentity == null)
                {
                    this.ProjectIdentity = new KapowProjectIdentity();
                }
                this.ProjectIdentity.ConvertFromCoreModel(coreModelObject.ProjectIdentity);
            }
        }
        #endregion

        /// <summary>
        /// Raises the PropertyChanged event with the provided property name.
        /// </summary>
        /// <param name="propertyName">Name of the property used to notify listeners.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
