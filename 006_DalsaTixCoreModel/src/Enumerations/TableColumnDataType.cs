/*
 * Table column data types: String to Decimal take 0 to 5 by position, and the rest are explicit
 * from 6 to 10.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TableColumnDataType
    {
        [EnumMember]
        String,
        [EnumMember]
        Date,
        [EnumMember]
        Int16,
        /// <summary>
        /// Int32 (3) and Integer (9) are distinct values.
        /// </summary>
        [EnumMember]
        Int32,
        [EnumMember]
        Boolean,
        [EnumMember]
        Decimal,
        [EnumMember] DateTime = 6,
        [EnumMember]
        Double = 7,
        [EnumMember]
        Image = 8,
        [EnumMember]
        Integer = 9,
        [EnumMember]
        Number = 10,
    }
}
