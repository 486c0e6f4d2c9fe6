/*
 * Describes the outcome of a batch edit: page indexes that were reordered or moved, whether the
 * document was removed, the resulting document and folder, and per-page modifications. Each
 * modification carries its image, annotations, renditions, OCR words and fields. The nested
 * PageModification and RenditionModification types are plain data contracts filled by the code
 * doing the edit. The parameterless constructor gives every list an empty value, so callers can
 * add to them straight away.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Runtime.Serialization;

using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
   [DataContract]
   public class BatchEditResult
   {
      /// <summary>
      /// Setters are protected internal or private, so the result is read-only outside this
      /// assembly and its subclasses. MovedPageIndexes and PageModifications can be filled only by
      /// adding to the lists the constructor creates.
      /// </summary>
      [DataMember(Name = "reorderedPageIndexes")]
      public List<int>  ReorderedPageIndexes  { get; protected internal set;}

      [DataMember(Name = "movedPageIndexes")]
      public List<int> MovedPageIndexes { get; private set;}

      [DataMember(Name = "isDocumentRemoved")]
      public bool IsDocumentRemoved { get; protected internal set;}

      [DataMember(Name = "document")]
      public Document Document { get; protected internal set;}

      [DataMember(Name = "folder")]
      public Folder Folder { get; protected internal set;}

      [DataMember(Name = "pageModifications")]
      public IList<PageModification> PageModifications {get; private set;}

      /// <summary>
      /// The folders below the result's folder whose content the edit changed, so their states are
      /// refreshed along with it.
      /// </summary>
      [DataMember(Name = "updateFolderIds")]
      public List<string> UpdateFolderIds { get; protected internal set;}

      /// <summary>
      /// DataContractSerializer does not run constructors, so a deserialized result has null for
      /// any list that is absent from the payload.
      /// </summary>
      public BatchEditResult()
      {
         ReorderedPageIndexes = new List<int>();
         MovedPageIndexes = new List<int>();
         PageModifications = new List<PageModification>();
         UpdateFolderIds = new List<string>();
         IsDocumentRemoved = false;
      }

      [DataContract]
      public class PageModification
      {
         [DataMember(Name = "id")]
         public string Id;

         [DataMember(Name = "index")]
         public int Index;

         [DataMember(Name = "imageId")]
         public string ImageId;

         [DataMember(Name = "thumbnailId")]
         public string ThumbnailId;

         /// <summary>
         /// Nullable so that a modification built with the parameterless constructor can leave size
         /// and rotation unset.
         /// </summary>
         [DataMember(Name = "size")]
         public Size? Size;

         [DataMember(Name = "rotationType")]
         public RotationType? RotationType;

         [DataMember(Name = "annotations")]
         public IList<StickyNote> Annotations { get; set;}

         [DataMember(Name = "rejected")]
         public bool Rejected;

         [DataMember(Name = "rejectNote")]
         public string RejectionReason;

         [DataMember(Name = "renditions")]
         public IList<RenditionModification> Renditions { get; set;}

         [DataMember(Name = "ocrWords")]
         public IList<Word> OcrWords { get; set;}

         [DataMember(Name = "fields")]
         public IList<Field> Fields { get; set;}

         /// <summary>
         /// Fields dropped from the page by the edit (e.g. a rotation that does not keep the OCR
         /// data); never null.
         /// </summary>
         [DataMember(Name = "removedFields")]
         public IList<Field> RemovedFields { get; set;} = new List<Field>();

         /// <summary>
         /// Not part of the serialized contract, so it is lost on a round trip.
         /// </summary>
         [IgnoreDataMember]
         public bool RequiresLicensing { get; set;}

         public PageModification() {}

         /// <summary>
         /// Leaves Rejected false and Renditions, OcrWords and Fields null.
         /// </summary>
         public PageModification(int index, string imageId, string thumbnailId, Size size, RotationType rotationType, IList<StickyNote> annotations)
         {
            Index = index;
            ImageId = imageId;
            ThumbnailId = thumbnailId;
            Size = size;
            RotationType = rotationType;
            Annotations = annotations;
         }

		 /// <summary>
		 /// Chains with an empty renditions list and null OCR words and fields.
		 /// </summary>
		 public PageModification(int index, string imageId, string thumbnailId, Size size, RotationType rotationType, IList<StickyNote> annotations, bool rejected, string rejectionReason) : this(index, imageId, thumbnailId, size, rotationType, annotations, rejected, rejectionReason, new List<RenditionModification>(), null, null)
		 {
		 }

          /// <summary>
          /// Runs the six-argument constructor first, then sets the rejection and the three lists
          /// as passed, any of which may be null.
          /// </summary>
          public PageModification(int index, string imageId, string thumbnailId, Size size, RotationType rotationType, IList<StickyNote> annotations, bool rejected, string rejectionReason, IList<RenditionModification> renditions, IList<Word> ocrWords, IList<Field> fields) : this(index, imageId, thumbnailId, size, rotationType, annotations)
          {
             Rejected = rejected;
             RejectionReason = rejectionReason;
             Renditions = renditions;
             OcrWords = ocrWords;
             Fields = fields;
          }
      }

      [DataContract]
      public class RenditionModification
      {
         [DataMember(Name = "name")]
         public string Name { get; private set;}

         [DataMember(Name = "dataId")]
         public string DataId { get; private set;}

         [DataMember(Name = "size")]
         public Size Size { get; private set;}

         /// <summary>
         /// Values are fixed at construction because the setters are private.
         /// DataContractSerializer can still populate the type without a parameterless constructor,
         /// since it does not call constructors.
         /// </summary>
         public RenditionModification(string name, string dataId, Size size)
         {
            Name = name;
            DataId = dataId;
            Size = size;
         }
      }
   }
}
