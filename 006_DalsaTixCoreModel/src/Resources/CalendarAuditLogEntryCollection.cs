namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The collection of <see cref="CalendarAuditLogEntry"/>
    /// </summary>
    [CollectionDataContract]
    public class CalendarAuditLogEntryCollection : BaseCollection<CalendarAuditLogEntry>
    {
    }
}
