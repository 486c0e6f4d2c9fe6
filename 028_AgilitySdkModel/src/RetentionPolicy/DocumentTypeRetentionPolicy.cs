namespace Agility.Sdk.Model.RetentionPolicy
{
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.RetentionPolicy;
    using Agility.Common.Validation;

    /// <summary>
    /// Represents the retention policy information for a specific Document Type. This class is not inherited.
    /// </summary>
    [DataContract(
      Namespace = "http://www.agility-services.example/agility/services/sdk",
      Name = "DocumentTypeRetentionPolicy")]
    public class DocumentTypeRetentionPolicy : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModel.DocumentTypeRetentionPolicy>
    {
        #region Member variables

        /// <summary>
        /// Every property except Id and ExtensionData raises PropertyChanged on each assignment,
        /// even when the value does not change.
        /// </summary>
        private string documentTypeId;
        private RetentionPolicyDuration retentionDuration;
        private short retentionMode;
        private bool keepDocumentsForever;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentTypeRetentionPolicy"/> class.
        /// </summary>
        public DocumentTypeRetentionPolicy()
        {
            // A new policy starts with a one-year duration and KeepDocumentsForever set to true.
            // ConvertFromCoreModel writes into the existing duration object, and creates one first
            // when RetentionDuration is null.
            this.RetentionDuration = new RetentionPolicyDuration();
            this.KeepDocumentsForever = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the document type id of document type retention policy.
        /// </summary>
        [DataMember(Name = "DocumentTypeId", Order = 1, IsRequired = false)]
        public string DocumentTypeId
        {
            get
            {
                return this.documentTypeId;
            }

            set
            {
                // An empty or null document type id is accepted here, and no check is made against
                // existing document types.
                this.documentTypeId = value;
                this.OnPropertyChanged("DocumentTypeId");
            }
        }
        
        /// <summary>
        /// Gets or sets the retention duration of document type retention policy.
        /// </summary>
        [DataMember(Name = "RetentionDuration", Order = 2, IsRequired = false)]
        public RetentionPolicyDuration RetentionDuration
        {
            get
            {
                return this.retentionDuration;
            }

            set
            {
                this.retentionDuration = value;
                this.OnPropertyChanged("RetentionDuration");
            }
        }

        /// <summary>
        /// Gets or sets the retention mode of document type retention policy.
        /// </summary>
        [DataMember(Name = "RetentionMode", Order = 3, IsRequired = false)]
        public short RetentionMode
        {
            get
            {
                return this.retentionMode;
            }

            set
            {
                this.retentionMode = value;
                this.OnPropertyChanged("RetentionMode");
            }
        }

        /// <summary>
        /// Gets or sets if the documents should be kept forever of document type retention policy.
        /// </summary>
        [DataMember(Name = "KeepDocumentsForever", Order = 4, IsRequired = false)]
        public bool KeepDocumentsForever
        {
            get
            {
                return this.keepDocumentsForever;
            }

            set
            {
                this.keepDocumentsForever = value;
                this.OnPropertyChanged("KeepDocumentsForever");
            }
        }

        /// <summary>
        /// Gets or sets the extension data object, which is a surrogate for any properties that are not available.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Gets or sets the Id of the document type retention policy.
        /// </summary>
        [DataMember(Name = "Id", Order = 5, IsRequired = false)]
        public string Id { get; set; }
        #endregion

        /// <inheritdoc />
        public CoreModel.DocumentTypeRetentionPolicy ConvertToCoreModel()
        {
            var coreModelObject = new CoreModel.DocumentTypeRetentionPolicy();

            coreModelObject.DocumentTypeId = this.DocumentTypeId;
            // A null duration is skipped, so the core object keeps whatever duration it was
            // created with.
            if (this.RetentionDuration != null)
            {
                coreModelObject.RetentionDuration = this.RetentionDuration.ConvertToCoreModel();
            }
            // The cast is unchecked, so an unknown mode number becomes an undefined RetentionMode
            // value.
            coreModelObject.RetentionMode = (DalsaTix.Core.Model.Enumerations.RetentionMode)this.RetentionMode;
            // The flag and the duration are sent independently. A policy kept forever still
            // carries its duration, for example the default of one year.
            coreModelObject.KeepDocumentsForever = this.KeepDocumentsForever;
            coreModelObject.Id = this.Id;
            return coreModelObject;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(CoreModel.DocumentTypeRetentionPolicy coreModelObject)
        {
            // The check comes first, so a null source changes nothing and raises no events.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            if (this.RetentionDuration == null)
            {
                this.RetentionDuration = new RetentionPolicyDuration();
            }

            this.DocumentTypeId = coreModelObject.DocumentTypeId;
            this.RetentionMode = (short)coreModelObject.RetentionMode;
            // This copies into the current duration instead of replacing it, so handlers attached
            // to that duration keep firing. The core duration must not be null either, because the
            // duration's own conversion rejects null.
            this.RetentionDuration.ConvertFromCoreModel(coreModelObject.RetentionDuration);
            this.KeepDocumentsForever = coreModelObject.KeepDocumentsForever;
            this.Id = coreModelObject.Id;
        }

        /// <summary>
        /// No handler means nothing happens. The constructor's assignments therefore never notify
        /// anyone, since no one can subscribe before construction ends.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, eventArgs);
            }
        }
    }
}
