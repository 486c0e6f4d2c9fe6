/*
 * Holds settings for polling a fax server: host and server type, Windows credentials, the fax
 * users to import for, and an operation mode. Windows credentials appear both as plain fields and
 * as secret fields next to a storage-type selector. A changed flag goes with the password.
 */
using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class FaxServerImportSourceSettings : PassiveImportSourceSettings
    {
        public FaxServerImportSourceSettings()
        {
            // Set to local time when created with new, and omitted from Json.NET output by the
            // JsonIgnore below.
            LastExecutedTime = DateTime.Now;
            FaxUsers = new FaxUserCollection();
        }

        [DataMember]
        public string Host { get; set; }

        [DataMember]
        public short FaxServerType { get; set; }

        [DataMember]
        public string WindowsUserName { get; set; }

        [DataMember]
        public string WindowsPassword { get; set; }

        [DataMember]
        [JsonIgnore]
        public DateTime LastExecutedTime { get; set; }

        [DataMember]
        public FaxUserCollection FaxUsers { get; set; }

        [DataMember]
        public short OperationMode { get; set; }

        [DataMember]
        public CredentialStorageType WindowsCredentialStorageType { get; set; }

        [DataMember]
        public string WindowsUserNameSecret { get; set; }

        [DataMember]
        public string WindowsPasswordSecret { get; set; }

        /// <summary>
        /// Lets a recipient tell whether WindowsPassword was edited, instead of inferring it from
        /// the value.
        /// </summary>
        [DataMember]
        public bool WindowsPasswordChanged { get; set; }
    }
}
