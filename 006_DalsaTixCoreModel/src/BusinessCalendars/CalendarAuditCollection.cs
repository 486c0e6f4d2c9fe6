using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
   /// <summary>
   /// A list of CalendarAudit objects.
   /// </summary>
   [CollectionDataContract]
   public class CalendarAuditCollection : BaseCollection<CalendarAudit>
   {
      /// <summary>
      /// Creates a new instance of the <see cref="CalendarAuditCollection" /> class.
      /// </summary>
      public CalendarAuditCollection()
      { }
   }
}
