/*
 * Carries the outcome of a batch edit as a data contract, serialized under the lower-camel names
 * given in each DataMember. It reports names, source and destination results, cancelled ids,
 * post-process updates, a license-volume flag and deleted objects. The constructor fills every
 * member with an empty instance, so code that builds results can add to the lists straight away.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [DataContract]
    public class BatchEditResults
    {
        [DataMember(Name = "documentNames")]
        public List<KeyValuePair> DocumentNames;

        [DataMember(Name = "folderNames")]
        public List<KeyValuePair> FolderNames;

        [DataMember(Name = "sourceResult")]
        public BatchEditResult SourceResult;

        [DataMember(Name = "destinationResult")]
        public BatchEditResult DestinationResult;

        /// <summary>
        /// The setter is private, but the data contract serializer can still assign it when
        /// reading.
        /// </summary>
        [DataMember(Name = "cancellations")]
        public List<int> Cancellations { get; private set; }

        [DataMember(Name = "updates")]
        public PostProcessUpdates Updates;

        [DataMember(Name = "outOfPrimaryLicenseVolumeWarning")]
        public bool OutOfPrimaryLicenseVolumeWarning;

        /// <summary>
        /// The documents and folders that the edit deleted (for their audit entries).
        /// </summary>
        [DataMember(Name = "deletedObjects")]
        public DeletedObjectsInfo DeletedObjects;

        /// <summary>
        /// DataContractSerializer does not run constructors, so these defaults apply only to
        /// objects created in code, not to deserialized ones.
        /// </summary>
        public BatchEditResults()
        {
            Cancellations = new List<int>();
            DocumentNames = new List<KeyValuePair>();
            FolderNames = new List<KeyValuePair>();
            SourceResult = new BatchEditResult();
            DestinationResult = new BatchEditResult();
            Updates = new PostProcessUpdates();
            OutOfPrimaryLicenseVolumeWarning = false;
            DeletedObjects = new DeletedObjectsInfo();
        }

        /// <summary>
        /// A nested serializable pair of strings, so these lists do not use the framework
        /// KeyValuePair struct.
        /// </summary>
        [DataContract]
        public class KeyValuePair
        {
            [DataMember(Name = "key")]
            public string Key { get; private set; }

            [DataMember(Name = "value")]
            public string Value { get; private set; }

            /// <summary>
            /// Key and Value can be set only here or by the serializer, so a pair cannot change
            /// after it is created.
            /// </summary>
            public KeyValuePair(string key, string value)
            {
                Key = key;
                Value = value;
            }
        }


    }
}
