/*
 * Pairs a work queue definition identity with a collection of column identities as a data contract
 * with change notifications, and converts the pair to and from the core-model WorkQueueInfo. The
 * constructor pre-creates both members. ConvertToCoreModel converts each column and appends it to
 * the core object's Columns collection. ConvertFromCoreModel updates the identity in place and
 * passes the core columns to the collection's own ConvertFromCoreModel. ExtensionData keeps
 * unknown data members through a serialization round trip.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms.Controls
{  
    [DataContract(Name = "WorkQueueInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueInfo : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.WorkQueueInfo>
    {
        public WorkQueueInfo()
        {
            this.Identity = new WorkQueueDefinitions.WorkQueueDefinitionIdentity();
            this.Columns = new WorkQueueColumnIdentityCollection();
        }

        /// <summary>
        /// Identity is created by the constructor but can be replaced or set to null, which both
        /// conversion methods test for.
        /// </summary>
        WorkQueueDefinitions.WorkQueueDefinitionIdentity identity;
        [DataMember(Name = "Identity", Order = 2, IsRequired = false)]
        public WorkQueueDefinitions.WorkQueueDefinitionIdentity Identity
        {
            get { return this.identity; }
            set
            {
                // There is no equality check, so every assignment raises PropertyChanged.
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        private WorkQueueColumnIdentityCollection columns;
        [DataMember(Name = "Columns", Order = 2, IsRequired = false)]
        public WorkQueueColumnIdentityCollection Columns
        {
            get { return this.columns; }
            set
            {
                this.columns = value;
                this.OnPropertyChanged("Columns");
            }
        }

        /// <summary>
        /// The empty delegate keeps the event non-null, so the null check in OnPropertyChanged
        /// always finds a handler to call.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        // IExtensibleDataObject members

        public ExtensionDataObject ExtensionData { get; set; }

        #region Core Model Conversion
        public DalsaTix.Core.Model.Forms.Controls.WorkQueueInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.WorkQueueInfo coreModelObject = new DalsaTix.Core.Model.Forms.Controls.WorkQueueInfo();

            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }

            // A null or empty collection adds nothing to the core Columns.
            foreach (var value in this.Columns ?? new WorkQueueColumnIdentityCollection())
            {
                // Columns are appended in enumeration order to the Columns collection of the newly
                // built core object. For example, three columns here add three converted entries
                // there.
                coreModelObject.Columns.Add(value.ConvertToCoreModel());
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.WorkQueueInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null Identity stays null; unlike SummaryControl, no new instance is created to
            // receive the core identity.
            if (this.Identity != null)
            {
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            // How the core columns are merged into or replace the existing entries is decided by
            // the collection's own ConvertFromCoreModel.
            this.Columns.ConvertFromCoreModel(coreModelObject.Columns);
        }
        #endregion

        #region Private Methods
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion
    }
}
