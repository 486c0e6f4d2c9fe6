namespace DalsaTix.Core.Model.Capture
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;
   using Agility.Common.Validation;
   using DalsaTix.Common.Xml;
   using DalsaTix.Core.Model.Factories;
   using DalsaTix.Core.Model.Interfaces.Services;

   /// <summary>
   /// Holds CaptureField items; the only behaviour beyond the base collection is the copying
   /// constructor.
   /// </summary>
   [CollectionDataContract]
   public class CaptureFieldCollection : BaseCollection<CaptureField>
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="CaptureFieldCollection" /> class.
      /// </summary>
      public CaptureFieldCollection()
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="CaptureFieldCollection" /> class.
      /// </summary>
      /// <param name="fields">The initializing items to be added to the collection.</param>
      public CaptureFieldCollection(IEnumerable<CaptureField> fields)
      {
         // A null source yields an empty collection rather than an exception; items are added in
         // source order and duplicates are kept.
         if (fields != null)
         {
            foreach (var field in fields)
            {
               this.Add(field);
            }
         }
      }
   }
}
