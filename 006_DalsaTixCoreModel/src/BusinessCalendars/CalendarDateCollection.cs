using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
   /// <summary>
   /// A collection of any CalendarDate.
   /// </summary>
   [CollectionDataContract]
   public class CalendarDateCollection : BaseCollection<CalendarDate>
   {
      /// <summary>
      /// Creates a new instance of the <see cref="CalendarDateCollection" /> class.
      /// </summary>
      public CalendarDateCollection()
      { }
   }
}
