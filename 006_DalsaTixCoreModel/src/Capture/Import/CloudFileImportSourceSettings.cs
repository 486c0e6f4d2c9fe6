/*
 * Settings for importing files from cloud storage. It extends FileSourceSettings with the storage
 * kind, a folder URL, account and key values, secret variants of the account and key, and an AWS
 * S3 authentication type. The constructor runs the base constructor first and then sets its own
 * defaults for the file mask, trigger mask, not-modified time, subfolder depth and poll interval.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class CloudFileImportSourceSettings : FileSourceSettings
    {
        public CloudFileImportSourceSettings()
            : base()
        {
            // These assignments run after base(), so they replace any values the base constructor
            // set for the same inherited members.
            FileExtensionMask = "*.*";
            FileNotModifiedSinceTime = 60;
            MaximumSubfolderLevelToPoll = 1;
            PollCycleInSeconds = 5;
            TriggerMask = "*.trg";
        }

        [DataMember]
        public CloudFileStorageType StorageType { get; set; }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "The url should be string")]
        [DataMember]
        public String CloudFolderUrl { get; set; }
        [DataMember]
        public String StorageAccount { get; set; }
        [DataMember]
        public String StorageAccessKey { get; set; }
        [DataMember]
        public String StorageAccountSecret
        {
            get;
            set;
        }
        
        [DataMember]
        public String StorageAccessKeySecret
        {
            get;
            set;
        }
        [DataMember]
        public AwsS3StorageAuthenticationType AwsS3StorageAuthenticationType { get; set; }
    }
}
