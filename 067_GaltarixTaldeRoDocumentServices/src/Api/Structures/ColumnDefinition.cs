using System;
using System.Runtime.Serialization;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// A column of a table field as the client's table control defines it: the name of the
    /// column's field and the value a new row starts with there (none: the column's own default).
    /// </summary>
    public class ColumnDefinition
    {
        [DataMember]
        public String FieldName { get; set; }

        [DataMember]
        public String DefaultValue { get; set; }
    }
}
