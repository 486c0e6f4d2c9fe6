/*
 * Declares the data-contract collection of CalendarAuditLogEntry items; every member comes from
 * BaseCollection, typed by the SDK and core entry pair.
 */
using System.Runtime.Serialization;
using coreResources = DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Model.Resources
{
    [CollectionDataContractAttribute(Name = "CalendarAuditLogEntryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CalendarAuditLogEntryCollection : BaseCollection<CalendarAuditLogEntry, coreResources.CalendarAuditLogEntry>
    {
    }
}
