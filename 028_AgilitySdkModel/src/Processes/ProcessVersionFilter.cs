/*
 * Carries the access type, status and latest-version flag used to filter process versions, and
 * converts them to and from the core ProcessVersionFilter. The two short properties cross to the
 * core side as casts to the AccessType and ProcessStatusType enumerations and come back as shorts.
 * Each setter stores a new value and then raises PropertyChanged through the private
 * OnPropertyChanged helper, and does neither when the value is unchanged.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessVersionFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessVersionFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessVersionFilter>
    {
        private short status;
        private bool excludeLatestVersion;
        /// <summary>
        /// New filters start with an access type of 2 rather than zero; what 2 means is set by the
        /// core AccessType enumeration.
        /// </summary>
        private short accessType = 2;

        public event PropertyChangedEventHandler PropertyChanged;
        [DataMember(Name = "AccessType", Order = 1, IsRequired = false)]
        public short AccessType
        {
            get
            {
                return accessType;
            }
            set
            {
                // The equality guard stops assignments of an unchanged value, such as
                // ConvertFromCoreModel copying back the same number, from firing PropertyChanged.
                if (accessType != value)
                {
                    accessType = value;
                    this.OnPropertyChanged("AccessType");
                }
            }
        }

        [DataMember(Name = "Status", Order = 2, IsRequired = false)]
        public short Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status != value)
                {
                    status = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }

        [DataMember(Name = "ExcludeLatestVersion", Order = 3, IsRequired = false)]
        public bool ExcludeLatestVersion
        {
            get
            {
                return excludeLatestVersion;
            }
            set
            {
                if (excludeLatestVersion != value)
                {
                    excludeLatestVersion = value;
                    this.OnPropertyChanged("ExcludeLatestVersion");
                }
            }
        }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        public DalsaTix.Core.Model.Processes.ProcessVersionFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.ProcessVersionFilter processVersionFilter = new DalsaTix.Core.Model.Processes.ProcessVersionFilter();
            // Enum casts do not check range, so a short with no matching enumeration member still
            // converts and passes through unchanged.
            processVersionFilter.AccessType = (DalsaTix.Core.Model.Enumerations.AccessType)this.AccessType;
            processVersionFilter.Status = (DalsaTix.Core.Model.Enumerations.ProcessStatusType)this.Status;
            processVersionFilter.ExcludeLatestVersion = this.ExcludeLatestVersion;
            return processVersionFilter;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessVersionFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Assigning through the properties rather than the fields makes each changed value
            // raise its own notification.
            this.AccessType = (short)coreModelObject.AccessType;
            this.Status = (short)coreModelObject.Status;
            this.ExcludeLatestVersion = coreModelObject.ExcludeLatestVersion;
            
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                propertyChanged((object)this, e);
            }
        }

    }
}
