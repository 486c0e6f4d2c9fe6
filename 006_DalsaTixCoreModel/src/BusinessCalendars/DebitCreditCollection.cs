using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
   /// <summary>
   /// A list of DebitCredit objects.
   /// </summary>
   [CollectionDataContract]
   public class DebitCreditCollection : BaseCollection<DebitCredit>
   {
      /// <summary>
      /// Creates a new instance of the <see cref="DebitCreditCollection" /> class.
      /// </summary>
      public DebitCreditCollection()
      { }
   }
}
