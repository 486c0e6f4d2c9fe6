/*
 * Data contract naming the file that holds one page of a ConnectorDocument.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Export
{
    [Serializable]
    [DataContract]
    public class ConnectorDocumentPage
    {
        [DataMember]
        public string FileName { get; set; }
    }
}
