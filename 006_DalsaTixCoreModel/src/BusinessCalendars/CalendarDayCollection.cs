using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
   /// <summary>
   /// A collection of CalendarDay objects.
   /// </summary>
   [CollectionDataContract]
   public class CalendarDayCollection : BaseCollection<CalendarDay>
   {
      /// <summary>
      /// Creates a new instance of the <see cref="CalendarDayCollection"/> class.
      /// </summary>
      public CalendarDayCollection()
      { }
   }
}
