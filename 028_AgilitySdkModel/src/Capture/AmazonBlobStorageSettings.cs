using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// <para>This class is used to specify the Amazon Bloc Storage settings in the system configuration.</para>
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    [DataContract(Name = "AmazonBlobStorageSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AmazonBlobStorageSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.AmazonBlobStorageSettings>
    {
        /// <summary>
        /// The AccessKey for accessing the Amazon Blob storage .
        /// </summary>
        [DataMember(Name = "AccessKey",
                    Order = 1,
                    IsRequired = false)]
        public string AccessKey { get; set; }

        /// <summary>
        /// The SecretKey for accessing the Amazon Blob storage .
        /// </summary>
        [DataMember(Name = "SecretKey",
                    Order = 2,
                    IsRequired = false)]
        public string SecretKey { get; set; }

        /// <summary>
        /// The BucketName for accessing the Amazon Blob storage .
        /// </summary>
        [DataMember(Name = "BucketName",
                    Order = 3,
                    IsRequired = false)]
        public string BucketName { get; set; }

        /// <summary>
        /// The Region for Amazon Blob storage .
        /// </summary>
        [DataMember(Name = "Region",
                    Order = 4,
                    IsRequired = false)]
        public string Region { get; set; }

        /// <summary>
        /// The AuthenticationType for accessing the Amazon Blob storage .
        /// </summary>
        [DataMember(Name = "AuthenticationType",
                    Order = 5,
                    IsRequired = false)]
        public Int16 AuthenticationType { get; set; }
        
        /// <summary>
        /// Permits optional extra state information for serialization of future updated
        /// versions of this object. 
        /// </summary>
        /// <remarks>
        /// Per .NET documentation, Implementers of this interface can choose to store additional data during serialization with this field.
        /// See http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx for details.
        /// </remarks>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        #region Public methods

        /// <summary>
        /// Converts the SDK model object into the corresponding core model object.
        /// </summary>
        /// <returns>A core product engine AmazonBlobStorageSettings object.</returns>
        public DalsaTix.Core.Model.Capture.AmazonBlobStorageSettings ConvertToCoreModel()
        {
            // The credentials and location values are copied as they are, with null or empty
            // allowed. AuthenticationType is passed through as a plain Int16, so the engine
            // decides what each value means.
            DalsaTix.Core.Model.Capture.AmazonBlobStorageSettings coreResult = new DalsaTix.Core.Model.Capture.AmazonBlobStorageSettings()
            {
                SecretKey = this.SecretKey,
                AccessKey = this.AccessKey,
                BucketName = this.BucketName,
                Region = this.Region,
                AuthenticationType = this.AuthenticationType
            };

            // The returned object holds the same credential strings as this one. Because SecretKey
            // and AccessKey are data members, they are serialised along with the other settings.
            return coreResult;
        }

        /// <summary>
        /// Converts the core model object into its corresponding SDK model object.
        /// </summary>
        /// <param name="coreModelObject">A core Product engine AmazonBlobStorageSettings object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.AmazonBlobStorageSettings coreModelObject)
        {
            // ValidateForNotNull is called before the copy. The null check that follows only
            // matters if that call can return normally when given null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject != null)
            {
                // Every field is overwritten, including with null, so loading fully replaces any
                // credentials held before.
                this.SecretKey = coreModelObject.SecretKey;
                this.AccessKey = coreModelObject.AccessKey;
                this.BucketName = coreModelObject.BucketName;
                this.Region = coreModelObject.Region;
                this.AuthenticationType = coreModelObject.AuthenticationType;
            }
        }
        #endregion
    }
}
