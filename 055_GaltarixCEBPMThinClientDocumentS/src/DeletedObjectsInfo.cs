using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
   /// <summary>
   /// The ids of the documents and folders that a delete removed, so that callers can audit them.
   /// </summary>
   [DataContract]
   public class DeletedObjectsInfo
   {
      public DeletedObjectsInfo()
      {
         DocumentIds = new List<string>();
         FolderIds = new List<string>();
      }

      [DataMember(Name = "documentIds")]
      public List<string> DocumentIds { get; set; }

      [DataMember(Name = "folderIds")]
      public List<string> FolderIds { get; set; }
   }
}
