/*
 * Pairs a work queue definition identity with a field filter as a data contract with change
 * notifications, and converts the pair to and from the core-model WorkQueueMetadataInfo. The
 * constructor creates both members so that ConvertFromCoreModel can convert into them in place.
 * ConvertToCoreModel skips whichever member is null, which leaves the core object's default for
 * it. ExtensionData, from IExtensibleDataObject, keeps data members this contract does not know,
 * so they survive a serialization round trip.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms.Controls
{
    [DataContract(Name = "WorkQueueMetadataInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueMetadataInfo : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.WorkQueueMetadataInfo>
    {
        /// <summary>
        /// Both nested objects exist from construction, which ConvertFromCoreModel depends on
        /// because it converts into them instead of assigning new ones.
        /// </summary>
        public WorkQueueMetadataInfo()
        {
            this.Identity = new WorkQueueDefinitions.WorkQueueDefinitionIdentity();
            this.FieldMetadata = new WorkQueueDefinitions.FieldFilter();
        }

        WorkQueueDefinitions.WorkQueueDefinitionIdentity identity;
        [DataMember(Name = "Identity", Order = 2, IsRequired = false)]
        public WorkQueueDefinitions.WorkQueueDefinitionIdentity Identity
        {
            get { return this.identity; }
            set
            {
                // There is no equality check, so every assignment raises PropertyChanged,
                // including one that assigns the same instance again.
                this.identity = value;
                this.OnPropertyChanged("Identity");
            }
        }

        private WorkQueueDefinitions.FieldFilter fieldMetadata;
        [DataMember(Name = "FieldMetadata", Order = 2, IsRequired = false)]
        public WorkQueueDefinitions.FieldFilter FieldMetadata
        {
            get { return this.fieldMetadata; }
            set
            {
                this.fieldMetadata = value;
                this.OnPropertyChanged("FieldMetadata");
            }
        }

        /// <summary>
        /// Starting the event with an empty delegate means it always has at least one handler,
        /// because outside code can only add or remove handlers, never set the event to null.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        // IExtensibleDataObject members

        public ExtensionDataObject ExtensionData { get; set; }

        #region Core Model Conversion
        public DalsaTix.Core.Model.Forms.Controls.WorkQueueMetadataInfo ConvertToCoreModel()
        {
            // A new core object is built on every call; members that are null here are left at
            // that object's defaults.
            DalsaTix.Core.Model.Forms.Controls.WorkQueueMetadataInfo coreModelObject = new DalsaTix.Core.Model.Forms.Controls.WorkQueueMetadataInfo();

            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }

            if (this.FieldMetadata != null)
            {
                coreModelObject.FieldMetadata = this.FieldMetadata.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.WorkQueueMetadataInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both nested objects are updated in place, so references already held to Identity or
            // FieldMetadata see the converted values.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.FieldMetadata.ConvertFromCoreModel(coreModelObject.FieldMetadata);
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
