using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Server;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// Mirrors the database limits contract for document storage: it holds an Int16 notification
    /// limit and the process identity to notify. Every property change raises PropertyChanged, and
    /// the class converts both ways against the core DocumentStorageLimits. Converting to the core
    /// model allocates a new object each call. Converting from it mutates this instance, reusing
    /// its existing process object when there is one. Unknown serialized members are kept in
    /// ExtensionData.
    /// </summary>
    [DataContract(Name = "DocumentStorageLimits", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DocumentStorageLimits : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Server.DocumentStorageLimits>
    {
        private ProcessIdentity notificationProcess;
        private Int16 notificationLimit;

        /// <summary>
        /// The default process exists only for instances built in code. Deserialized instances skip
        /// this constructor and may carry a null process.
        /// </summary>
        public DocumentStorageLimits()
        {
            // The setter raises PropertyChanged here, but a new object has no subscribers yet, so
            // nothing observes it.
            this.NotificationProcess = new ProcessIdentity();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Because IsRequired is false, a message without this element still deserializes, which
        /// leaves the field null.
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

        /// <summary>
        /// The core process is converted recursively through ProcessIdentity's own
        /// ConvertToCoreModel. The limit is copied unchanged.
        /// </summary>
        public DalsaTix.Core.Model.Server.DocumentStorageLimits ConvertToCoreModel()
        {
            var documentStorageLimits = new DalsaTix.Core.Model.Server.DocumentStorageLimits();
            documentStorageLimits.NotificationLimit = this.NotificationLimit;
            // This guard avoids dereferencing a null process left by deserialization.
            if (this.NotificationProcess != null)
            {
                documentStorageLimits.NotificationProcess = this.NotificationProcess.ConvertToCoreModel();
            }

            return documentStorageLimits;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.DocumentStorageLimits coreModelObject)
        {
            // The argument is validated first, so a null input throws before any field or event is
            // touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.NotificationLimit = coreModelObject.NotificationLimit;
            // When the core object has no process, the local one is kept, so a converted instance
            // can keep an older process.
            if (coreModelObject.NotificationProcess != null)
            {
                // A process is created only when this instance has none, for example after
                // deserialization without that member.
                if (this.NotificationProcess == null)
                {
                    this.NotificationProcess = new ProcessIdentity();
                }

                // An existing process is updated in place, so listeners on this object see only the NotificationLimit
                // change, not a NotificationProcess change.
                this.NotificationProcess.ConvertFromCoreModel(coreModelObject.NotificationProcess);
            }
        }
        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is read once into a local, so another thread unsubscribing cannot null
            // it between the check and the invocation.
            var propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
