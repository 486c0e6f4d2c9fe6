/*
 * Holds a notification limit and the process to notify for database limits, as a data contract
 * that raises change notifications and converts to and from the core server model of the same
 * name. Each setter stores its value, then raises PropertyChanged with that property's name.
 * ConvertToCoreModel builds a fresh core object, while ConvertFromCoreModel writes the core values
 * onto this existing instance. ExtensionData keeps members that this contract does not know, so
 * they survive a serialize and deserialize round trip.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Server;

namespace Agility.Sdk.Model.Server
{
    [DataContract(Name = "DatabaseLimits", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DatabaseLimits : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Server.DatabaseLimits>
    {
        private ProcessIdentity notificationProcess;
        private Int16 notificationLimit;

        /// <summary>
        /// The data contract serializer does not run this constructor when it deserializes, so
        /// NotificationProcess can still be null after deserialization. This is why both
        /// conversions check it for null.
        /// </summary>
        public DatabaseLimits()
        {
            this.NotificationProcess = new ProcessIdentity();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both members are optional on the wire, and Order fixes their sequence: the process comes
        /// first, then the limit.
        /// </summary>
        [DataMember(Name = "NotificationProcess", IsRequired = false, Order = 1)]
        public ProcessIdentity NotificationProcess
        {
            get { return this.notificationProcess; }
            set
            {
                this.notificationProcess = value;
                this.OnPropertyChanged("NotificationProcess");
            }
        }

        [DataMember(Name = "NotificationLimit", IsRequired = false, Order = 2)]
        public Int16 NotificationLimit
        {
            get { return this.notificationLimit; }
            set
            {
                this.notificationLimit = value;
                this.OnPropertyChanged("NotificationLimit");
            }
        }
        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion IExtensibleDataObject Members
        #region ICoreModelConversion Members

        public DalsaTix.Core.Model.Server.DatabaseLimits ConvertToCoreModel()
        {
            var databaseLimits = new DalsaTix.Core.Model.Server.DatabaseLimits();
            databaseLimits.NotificationLimit = this.NotificationLimit;
            // A null process is not converted, so the core object keeps whatever process its own
            // constructor gave it.
            if (this.NotificationProcess != null)
            {
                databaseLimits.NotificationProcess = this.NotificationProcess.ConvertToCoreModel();
            }

            return databaseLimits;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.DatabaseLimits coreModelObject)
        {
            // A null argument is rejected before any property is changed, so no partial update or
            // change event happens.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.NotificationLimit = coreModelObject.NotificationLimit;
            // A null core process leaves this instance's process as it was rather than clearing
            // it.
            if (coreModelObject.NotificationProcess != null)
            {
                if (this.NotificationProcess == null)
                {
                    this.NotificationProcess = new ProcessIdentity();
                }

                this.NotificationProcess.ConvertFromCoreModel(coreModelObject.NotificationProcess);
            }
        }     
        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
