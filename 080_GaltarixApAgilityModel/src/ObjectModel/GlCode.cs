/*
 * Property bag for one GL code record: nullable internal ids, the ERP's string ids, a description
 * and a last-changed timestamp. The fifteen segment strings are separate properties, Segment1 to
 * Segment15, rather than an array, so code that wants to loop over them has to build each property
 * name.
 */
using System;

namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class GlCode
    {
        public int? GlCodeId { get; set; }
        public int? OrganizationId { get; set; }
        public string ErpGlCodeId { get; set; }
        public string ErpBusinessUnitId { get; set; }
        public string Segment1 { get; set; }
        public string Segment2 { get; set; }
        public string Segment3 { get; set; }
        public string Segment4 { get; set; }
        public string Segment5 { get; set; }
        public string Segment6 { get; set; }
        public string Segment7 { get; set; }
        public string Segment8 { get; set; }
        public string Segment9 { get; set; }
        public string Segment10 { get; set; }
        public string Segment11 { get; set; }
        public string Segment12 { get; set; }
        public string Segment13 { get; set; }
        public string Segment14 { get; set; }
        public string Segment15 { get; set; }
        public string Description { get; set; }
        public DateTime? LastChangedTs { get; set; }
    }
}
