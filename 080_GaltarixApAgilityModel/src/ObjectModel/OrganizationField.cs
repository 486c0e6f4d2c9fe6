/*
 * Per-organization settings for one invoice field: visibility, caption, mandatory flag and
 * InvoiceFieldName. InvoiceXmlSerializer uses a leading dot in InvoiceFieldName to tell line
 * fields from header fields.
 */
using System;

namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class OrganizationField
    {
        public int? OrganizationFieldId { get; set; }
        public int? OrganizationId { get; set; }
        public int? FieldId { get; set; }
        public bool? Visible { get; set; }
        public string Caption { get; set; }
        public bool? Mandatory { get; set; }
        public DateTime? LastChangedTs { get; set; }
        public string InvoiceFieldName { get; set; }
    }
}
