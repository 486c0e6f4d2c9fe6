/*
 * Property bag combining an invoice's key data with its workflow position: document and job ids,
 * current state, owner id and name, and status. Id is non-nullable, while the dates, Amount (a
 * double) and the unit and organization ids are nullable.
 */
using System;

namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class InvoiceWorkflowData
    {
        public int Id { get; set; }
        public string InvoiceNumber { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public double? Amount { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? DiscountDueDate { get; set; }
        public string VendorName { get; set; }
        public int? BusinessUnitId { get; set; }
        public int? OrganizationId { get; set; }
        public string DocumentId { get; set; }
        public string JobId { get; set; }
        public string CurrentState { get; set; }
        public string CurrentOwnerId { get; set; }
        public string CurrentOwnerName { get; set; }
        public string InvoiceStatus { get; set; }
    }
}
