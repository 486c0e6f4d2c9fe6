using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Document
{
   /// <summary>
   /// A data transfer object used to return the result of creating a document
   /// </summary>
   [DataContract]
   public class CreateDocumentResult
   {
      /// <summary>
      /// Gets or sets the Html output (used when MS Word document produced).
      /// </summary>
      [DataMember]
      public string HtmlOutput
      {
         // Filled only when a Word document is produced; other formats may leave it null.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the document Id.
      /// </summary>
      [DataMember]
      public string DocumentId
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the document content.
      /// </summary>
      [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Ok")]
      [DataMember]
      public byte[] Document
      {
         // Holds the raw bytes of the generated file; the array is returned as is, so changes made
         // by a caller show through.
         get;
         set;
      }
   }
}
