/*
 * Serializable details of one document sent for extraction. They hold its serial number, its
 * document type name and id, a machine id, collection and premium flags, a UTC timestamp, the
 * fields to extract and its per-page OCR data.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.CloudExtract;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    [DataContract]
    public class ExtractDocumentDetails
    {
        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string DocumentTypeName { get; set; }

        [DataMember]
        public string DocumentTypeId { get; set; }

        [DataMember]
        public string MachineId { get; set; }

        [DataMember]
        public bool DisableCollection { get; set; }

        [DataMember]
        public bool IsPremium { get; set; }

        [DataMember]
        public bool AdvancedPremium { get; set; }

        [DataMember]
        public DateTime UtcTimestamp { get; set; }

        [DataMember]
        public string FieldsToExtract { get; set; }

        /// <summary>
        /// The collection starts empty only when the object is built with new. The data contract
        /// serializer runs no initializers, so a deserialized instance can hold null here.
        /// </summary>
        [DataMember]
        public PageOCRDataCollection PageOCRDataCollection { get; set; } = new PageOCRDataCollection();
    }
}
