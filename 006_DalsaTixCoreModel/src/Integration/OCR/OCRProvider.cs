/*
 * Describes one OCR provider as a serializable record: its identity, display name, provider type,
 * connection settings, last-modified audit data and an access token. The constructor creates the
 * nested identity, audit and settings objects and picks a default provider type.
 */
using System;
using Agility.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.OCR
{
    /// <summary>
    /// OCRProvider is a class to store all the properties for a OCRProvider object.
    /// </summary>
    [DataContract]
    public class OCRProvider
    {
        public OCRProvider()
        {
            Initialize();
        }

        #region Attributes

        [DataMember]
        public OCRProviderIdentity Identity { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public OCRProviderType ProviderType { get; set; }

        [DataMember]
        public OCRProviderSettings Settings { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        [DataMember]
        public string AccessToken { get; set; }
        #endregion

        /// <summary>
        /// DisplayName and AccessToken are left null. Only the constructor calls Initialize, so
        /// these defaults apply to instances created in code.
        /// </summary>
        void Initialize()
        {
            Identity = new OCRProviderIdentity();
            LastModifiedBy = new ResourceIdentity();
            Settings = new OCRProviderSettings();
            // A new provider defaults to AzureAI until the type is set explicitly.
            ProviderType = OCRProviderType.AzureAI;
        }

    }
}
