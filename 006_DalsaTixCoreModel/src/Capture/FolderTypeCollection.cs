/*
 * Holds folder types, reads and writes them as XML, and merges collections without repeating an
 * Id. ConvertFromXml parses each foldertype node's dataxml value into a FolderType through
 * XmlConverter, clears its lock state and appends it to the existing items. ConvertToXml wraps
 * each item's own XML in a foldertypelist element. AddUniqueRange passes every item through
 * AddUniqueFolderType, and ConvertToFolderTypeIdentityCollection maps the items to their
 * identities in collection order.
 */
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Model.Capture
{
   [CollectionDataContract]
   public class FolderTypeCollection : BaseCollection<FolderType>, IXmlConvertible
   {
      #region Public Methods

      public object ConvertFromXml(XmlData xmlData, object converterFilter)
      {
         ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

         var folderTypes = xmlData.XmlNode.Select("foldertype");
         while(folderTypes.MoveNext() == true)
         {
            var folderType = new FolderType();
            folderType = (FolderType)XmlConverter.ConvertFromXml(folderTypes.Current.SelectSingleNode("dataxml").Value, typeof(FolderType));

            // Lock owner and module stored in the XML are cleared, so every folder type read here
            // starts out unlocked.
            folderType.LockedBy = null;
            folderType.LockedByModule = TransConfModule.None;
            this.Add(folderType);
         }

		 // Returns this collection.
		 return this;
      }

      public XmlData ConvertToXml(XmlData existingXmlData, object options)
      {
         ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
         ArgumentValidator.ValidateForNotNull("options", options);

         // Each item's XML is appended as inner XML of a new foldertypelist element. The resulting
         // outer XML replaces existingXmlData.Xml and that same instance is returned; with no
         // items it is an empty foldertypelist element.
         var xmlDataCollection = existingXmlData.Document.CreateElement("foldertypelist");
         foreach(var dt in this)
         {
            xmlDataCollection.InnerXml += dt.ConvertToXml(existingXmlData, options).Xml;
         }

         existingXmlData.Xml = xmlDataCollection.OuterXml;
         return existingXmlData;
      }

      public void AddUniqueFolderType(FolderType folderType)
      {
         // Linear search by Identity.Id; the first item with an equal Id blocks the add, so the
         // collection keeps whichever copy arrived first. folderType and its Identity must not be
         // null.
         FolderType existingFolderType = this.Find(tempFolderType => tempFolderType.Identity.Id == folderType.Identity.Id);

         if (existingFolderType == null)
         {
            this.Add(folderType);
         }
      }

      public void AddUniqueRange(FolderTypeCollection folderTypes)
      {
         // A null or empty source adds nothing.
         if (folderTypes != null && folderTypes.Count > 0)
         {
            foreach (FolderType folderType in folderTypes)
            {
               this.AddUniqueFolderType(folderType);
            }
         }
      }

      public FolderTypeIdentityCollection ConvertToFolderTypeIdentityCollection()
      {
         var folderTypeIdentityCollection = new FolderTypeIdentityCollection();
         foreach (FolderType folderType in this)
         {
            folderTypeIdentityCollection.Add(folderType.Identity);
         }

         return folderTypeIdentityCollection;
      }
      #endregion Public Methods
   }
}
