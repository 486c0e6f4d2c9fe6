/*
 * Describes one job field: which standard field it maps to, an optional metadata field name and a
 * time-series type.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobField
    {
        public JobField()
        {
            // Shares Initialize with deserialization, so both paths start from the same defaults.
            Initialize();
        }

        private JobStandardField fieldType;

        [DataMember]
        public JobStandardField FieldType
        {
            get { return fieldType; }
            set { fieldType = value; }
        }

        private string metaDataFieldName = string.Empty;

        [DataMember]
        public string MetaDataFieldName
        {
            get { return metaDataFieldName; }
            set { metaDataFieldName = value; }
        }

        [DataMember]
        public TimeSeriesType TimeSeriesType { get; set; }

        private void Initialize()
        {
            fieldType = JobStandardField.JobFieldNotUsed;
            metaDataFieldName = String.Empty;
            this.TimeSeriesType = TimeSeriesType.DayOfWeek;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so this reapplies the defaults before
            // members are read; any member missing from the payload keeps them.
            Initialize();
        }
    }
}
