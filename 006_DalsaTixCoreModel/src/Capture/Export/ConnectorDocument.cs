/*
 * Data contract for one document handed to an export connector: its ID, name, page count, page
 * files, index fields and a string-to-string map of custom storage values. PageCount is set on its
 * own; nothing here ties it to the number of DocumentPages.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Export
{
    [Serializable]
    [DataContract]
    public class ConnectorDocument
    {
        [DataMember]
        public int DocumentID { get; set; }

        [DataMember]
        public Dictionary<string, string> CustomStorageString { get; set; }

        [DataMember]
        public int PageCount { get; set; }

        [DataMember]
        public string DocumentName { get; set; }

       [DataMember]
        public List<ConnectorDocumentPage> DocumentPages { get; set; }


        [DataMember]
        public  List<IndexField> IndexFields
        {
            get
            {
                return this.indexFields;
            }
            set
            {
                this.indexFields = value;
            }
        }

        /// <summary>
        /// Reads Count from the backing list, so it throws if IndexFields has been set to null;
        /// without a DataMember it is recomputed on each read and is not sent.
        /// </summary>
        public int IndexFieldCount
        {
            get                
            {
                return this.indexFields.Count;
            }
  
        }
        private List<IndexField> indexFields = new List<IndexField>();
    }
}
