namespace DalsaTix.Core.Model.Capture
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;
   using DalsaTix.Core.Model.Enumerations;
   using DalsaTix.Core.Model.Interfaces.Services;

   [CollectionDataContract]
   public class FieldGroupCollection : BaseCollection<FieldGroup>
   {
      /// <summary>
      /// Used to prevent re-entrance (lock) for <see cref="PopulateFieldsCache"/> and <see cref="FindById"/>.
      /// </summary>
      private readonly object initializationLock = new object();

      /// <summary>
      /// Used to cache capture fields based by identity id.
      /// </summary>
      private Dictionary<string, CaptureField> idToCaptureFieldDictionary;

      /// <summary>
      /// Initializes a new instance of the <see cref="FieldGroupCollection" /> class.
      /// </summary>
      public FieldGroupCollection()
      {
      }

      /// <summary>
      /// Gets the capture field associated with the identity of the runtime field passed in.
      /// </summary>
      /// <param name="runtimeField">The runtime field being passed in.</param>
      /// <returns>The capture field associated with the identity of the runtime field that is passed in.</returns>
      public CaptureField GetCaptureField(RuntimeField runtimeField)
      {
         if (runtimeField == null)
         {
            return null;
         }

         // Table columns are in the cache too, so an id may resolve straight to a column rather
         // than its table.
         var captureField = this.FindById(runtimeField.Id);

         if (captureField?.FieldType == CaptureFieldType.Table)
         {
            // A negative TableColumn means the whole table field is wanted; a non-negative one
            // selects that column by index, and an index past the end throws.
            if (runtimeField.TableColumn >= 0)
            {
               captureField = ((TableField)captureField).FieldColumns[runtimeField.TableColumn];
            }
         }

         return captureField;
      }

      /// <summary>
      /// Gets the first capture field contained within the collection by the search id.
      /// </summary>
      /// <param name="id">The id of the capture field being searched for.</param>
      /// <returns>The capture field that is returned matching the search criteria.</returns>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "Reviewed.")]
      private CaptureField FindById(string id)
      {
         // Null ids skip the cache entirely and return null.
         CaptureField captureField = null;

         if (id != null)
         {
            this.PopulateFieldsCache();

            // Reads share the lock used for population so a lookup never sees the dictionary half
            // built.
            lock (this.initializationLock)
            {
               this.idToCaptureFieldDictionary.TryGetValue(id, out captureField);
            }
         }

         return captureField;
      }

      /// <summary>
      /// If the cache has not been populated yet, makes sure it is, thread-safe so multiple threads only
      /// populate the cache 1 time.
      /// </summary>
      private void PopulateFieldsCache()
      {
         // Double-checked lazy build: the cache is filled once from the current contents, so
         // groups or fields added afterwards are never found by id.
         if (this.idToCaptureFieldDictionary == null)
         {
            lock (this.initializationLock)
            {
               // check AGAIN to see if another thread beat us into the cache update
               if (this.idToCaptureFieldDictionary == null)
               {
                  // The field is assigned only after being created but before filling, which is
                  // why readers must also take the lock.
                  this.idToCaptureFieldDictionary = new Dictionary<string, CaptureField>();

                  // add all the capture fields to the collection for fast lookup later
                  foreach (var fieldGroup in this)
                  {
                     var fields = fieldGroup.Fields;
                     foreach (var field in fields)
                     {
                        // Indexer assignment means a duplicate id keeps the last field seen
                        // instead of throwing.
                        this.idToCaptureFieldDictionary[field.Identity.Id] = field;

                        // Don't ever want to look-up Table Fields directly
                        // so we get the column fields directly
                        if (field.FieldType == CaptureFieldType.Table)
                        {
                           // Columns are indexed beside their table so a column id finds the
                           // column itself.
                           foreach (var column in ((TableField)field).FieldColumns)
                           {
                              this.idToCaptureFieldDictionary[column.Identity.Id] = column;
                           }
                        }
                     }
                  }
               }
            }
         }
      }
   }
}
