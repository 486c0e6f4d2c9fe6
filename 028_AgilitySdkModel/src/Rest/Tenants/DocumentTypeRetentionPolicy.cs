using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.RetentionPolicy;

namespace Agility.Sdk.Model.Rest.Tenants
{
    /// <summary>
    /// The data Transfer Object that will represent the DocumentTypeRetentionPolicy object
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "DocumentTypeRetentionPolicy")]
    public class DocumentTypeRetentionPolicy : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DocumentTypeRetentionPolicy()
        {
            // Set the defaults
            this.RetentionDuration = new RetentionPolicyDuration();
            // New policies keep documents forever by default, even though RetentionDuration is
            // also set to its default of one year.
            this.KeepDocumentsForever = true;
        }

        #region Data Members
        /// <summary>
        /// DocumentTypeId
        /// </summary>
        [DataMember(Name = "DocumentTypeId", Order = 0, IsRequired = false)]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// RetentionDuration
        /// </summary>
        [DataMember(Name = "RetentionDuration", Order = 1, IsRequired = false)]
        public RetentionPolicyDuration RetentionDuration { get; set; }

        /// <summary>
        /// RetentionMode
        /// </summary>
        [DataMember(Name = "RetentionMode", Order = 2, IsRequired = false)]
        public System.Int16 RetentionMode { get; set; }

        /// <summary>
        /// KeepDocumentsForever
        /// </summary>
        [DataMember(Name = "KeepDocumentsForever", Order = 3, IsRequired = false)]
        public bool KeepDocumentsForever { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        [DataMember(Name = "Id", Order = 4, IsRequired = false)]
        public string Id { get; set; }
        #endregion

        #region IExtensibleDataObject Implementation
        /// <summary>
        /// Gets or sets the structure that contains extra data from serialization
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
        #region ICoreModelConvertible<DocumentTypeRetentionPolicy> Implementation

        /// <summary>
        /// Converts this REST data transfer object to its corresponding Core model object.
        /// </summary>
        /// <returns>
        /// The corresponding Core model object.
        /// </returns>
        public DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy ConvertToCoreModel()
        {
            // The core object is built fresh, so members not mapped here keep the core model's own
            // defaults.
            var coreModel = new DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy();

            coreModel.DocumentTypeId = this.DocumentTypeId;

            // A null duration, for example one sent as null by a client, leaves the core model's
            // default duration in place rather than clearing it.
            if (this.RetentionDuration != null)
            {
                coreModel.RetentionDuration = this.RetentionDuration.ConvertToCoreModel();
            }

            // The numeric value is cast without a check, so an undefined number becomes an
            // out-of-range RetentionMode value.
            coreModel.RetentionMode = (RetentionMode)this.RetentionMode;
            coreModel.KeepDocumentsForever = this.KeepDocumentsForever;
            coreModel.Id = this.Id;

            return coreModel;
        }

        /// <summary>
        /// Converts the specified, corresponding Core model object into this REST data transfer object.
        /// </summary>
        /// <param name="coreModelObject">
        /// The corresponding Core model object.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.RetentionPolicy.DocumentTypeRetentionPolicy coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (this.RetentionDuration == null)
            {
                this.RetentionDuration = new RetentionPolicyDuration();
            }

            this.DocumentTypeId = coreModelObject.DocumentTypeId;
            this.RetentionMode = (short)coreModelObject.RetentionMode;
            // A null core duration throws here after the earlier fields have already been
            // written.
            this.RetentionDuration.ConvertFromCoreModel(coreModelObject.RetentionDuration);
            this.KeepDocumentsForever = coreModelObject.KeepDocumentsForever;
            this.Id = coreModelObject.Id;
        }
        #endregion
    }
}
