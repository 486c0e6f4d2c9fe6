/*
 * Describes one scheduled deletion: an id, the kind of item and job, documents, folder retention
 * data, empty folder ids and an optional current time. It converts to XML text and back with
 * XmlSerializer. XmlSerializer ignores the DataContract attributes and writes every public
 * read/write property. Deserialize parses into a temporary instance and then overwrites each
 * property of this instance with the parsed values. Fields start unset, except the id, which
 * Initialize sets to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// DeleteItemData is serialized and passed to the applications that schedule deletion tasks, and it contains
    /// information that tells the system what must be deleted when the item is scavenged, and when (what date) this must be done. The types of item that can be deleted are indicated
    /// through the DeleteItemType enumeration. If the id relates to a job, then the JobType enumeration indicates the type of the job.
    /// </summary>
    [DataContract()]
    public class DeleteItemData
    {
        /// <summary>
        /// The id starts as an empty string rather than null, for new objects and for objects built
        /// from XML that has no Id element.
        /// </summary>
        private string id;
        private DeleteItemType deleteItemType;
        private JobType jobType;
        private StringCollection documentsCollection;
        private FolderRetentionDataCollection folderRetentionData;
        private List<long> emptyFolderIds;
        /// <summary>
        /// CurrentDateTime has no DataMember, so a DataContract serializer leaves it out. Serialize
        /// still writes it because XmlSerializer takes every public read/write property.
        /// </summary>
        private DateTime? currentDateTime;

        #region Constructor
        public DeleteItemData()
        {
            Initialize();
        }
        #endregion

        #region Properties

        [DataMember()]
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        [DataMember()]
        public DeleteItemType DeleteItemType
        {
            get { return deleteItemType; }
            set { deleteItemType = value; }
        }

        [DataMember()]
        public JobType JobType
        {
            get { return jobType; }
            set { jobType = value; }
        }

        [DataMember()]
        public StringCollection DocumentsCollection
        {
            get { return documentsCollection; }
            set { documentsCollection = value; }
        }
              
        [DataMember()]
        public FolderRetentionDataCollection FolderRetentionData
        {
            set { folderRetentionData = value; }
            get { return folderRetentionData; } 
        }

        [DataMember()]
        public List<long> EmptyFolderIds
        {
            set { emptyFolderIds = value; }
            get { return emptyFolderIds; }
        }

        public DateTime? CurrentDateTime
        {
            get { return currentDateTime; }
            set { currentDateTime = value; }
        }
        #endregion

        #region Public Methods
        public string Serialize()
        {
            string serializedData = string.Empty;
            using (StringWriter sw = new StringWriter(new StringBuilder(), CultureInfo.InvariantCulture))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DeleteItemData));
                serializer.Serialize(sw, this);
                // The writer's text is the complete XML of this object, produced with invariant
                // culture so numbers and dates do not depend on the machine's locale.
                serializedData = Convert.ToString(sw, CultureInfo.InvariantCulture);
            }
            return serializedData;
        }

        public void Deserialize(string xmlData)
        {
            // A null or empty string returns at once and leaves all current values as they are.
            if (!string.IsNullOrEmpty(xmlData))
            {
                using (StringReader sr = new StringReader(xmlData))
                {
                    // The reader keeps all whitespace nodes and, with a null resolver, does not
                    // fetch external resources.
                    XmlTextReader reader = new XmlTextReader(sr);
                    reader.WhitespaceHandling = WhitespaceHandling.All;
                    reader.XmlResolver = null;
                    XmlSerializer serializer = new XmlSerializer(typeof(DeleteItemData));
                    DeleteItemData deleteItemData = (DeleteItemData)serializer.Deserialize(reader);

                    if (deleteItemData != null)
                    {
                        // Every property is replaced, even when the XML lacks its element. The
                        // temporary object's defaults then apply, so a missing Id becomes an empty
                        // string. The collections are the temporary object's own instances, not
                        // copies.
                        Id = deleteItemData.Id;
                        DeleteItemType = deleteItemData.DeleteItemType;
                        JobType = deleteItemData.JobType;
                        DocumentsCollection = deleteItemData.DocumentsCollection;
                        FolderRetentionData = deleteItemData.FolderRetentionData;                        
                        EmptyFolderIds = deleteItemData.EmptyFolderIds;
                        CurrentDateTime = deleteItemData.CurrentDateTime;
                    }
                }
            }
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            this.id = string.Empty;
        }

        /// <summary>
        /// This hook runs only under a DataContract-based serializer, which skips constructors, so
        /// the Id still starts as an empty string there.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
