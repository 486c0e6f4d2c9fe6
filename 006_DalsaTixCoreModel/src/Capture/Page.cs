/*
 * Builds the serializable capture model of one scanned page from a document-services page. It
 * copies scalar properties and wraps each annotation, barcode and word in this model's own types.
 * It picks a patch code from the barcodes and parses key-value predictions from a JSON string.
 * EncryptProperties then rewrites ImageId in place for a session before the page is sent on.
 */
using System;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Security;
using Galtarix.CEBPM.DataLayer.Api;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class Page
    {
        #region C'tor(s)

        public Page()
        {
            Initialize();
        }

        public Page(Galtarix.CEBPM.ThinClient.DocumentServices.Page page)
        {
            // The page is checked before Initialize or any member read, so nothing on this
            // instance has been set yet at this point.
            ArgumentValidator.ValidateForNotNull("page", page);

            Initialize();

            Id = page.Id;
            ImageId = page.ImageId;

            foreach (var note in page.Annotations)
            {
                // Annotations is created lazily, only when the first item arrives. A source page
                // with zero annotations leaves it null rather than empty, and the barcode and word
                // loops below follow the same rule.
                if (Annotations == null)
                {
                    Annotations = new CaptureAnnotationCollection();
                }

                var annotation = new CaptureAnnotation(note);
                Annotations.Add(annotation);
            }

            foreach (var bc in page.Barcodes)
            {

                if (Barcodes == null)
                {
                    Barcodes = new BarcodeCollection();
                }

                var barcode = new Barcode(bc);
                Barcodes.Add(barcode);

            }

            // Scans the source barcodes in order and takes the first whose Type is BCT_PATCHT.
            // With no such barcode, or a null Barcodes list, the result is null and the else
            // branch applies.
            var patchCode = page.Barcodes?.FirstOrDefault(b => b.Type == BarcodeType.BCT_PATCHT
            || b.Type == BarcodeType.BCT_PATCHT);
            if (patchCode != null)
            {
                // Only the barcode's Value is passed to ConvertPatchCode, so the resulting patch
                // code depends on that string alone.
                PatchCode = Galtarix.CEBPM.ThinClient.DocumentServices.PatchCode.ConvertPatchCode(patchCode.Value);
            }
            else
            {
                // Restates the default Initialize already set, so PatchCode ends as None whenever
                // no patch barcode is found.
                PatchCode = CapturePatchCodeType.None;
            }


            foreach (var word in page.Words)
            {

                if (Words == null)
                {
                    Words = new WordCollection();
                }

                var w = new Word(word);
                Words.Add(w);

            }

            FileName = page.FileName;
            Front = page.Front;
            HorizontalResolution = page.HorizontalResolution;
            ImprintedText = page.ImprintedText;
            MimeType = page.MimeType;
            Rejected = page.Rejected;
            RejectionNote = page.RejectionNote;
            // Rotation is cast to short, keeping only its underlying numeric value in
            // RotationType.
            RotationType = (short)page.Rotation;
            SheetId = page.SheetId;
            Size = page.Size;
            VerticalResolution = page.VerticalResolution;
            VirtualReScanProcessed = page.VrsProcessed;
            
            // Null and empty strings are both skipped, so KeyValuePredictions stays null unless
            // there is JSON text to parse.
            if (!string.IsNullOrEmpty(page.KeyValuePredictions))
            {
                // Json.NET deserializes the text into the collection type. Malformed JSON surfaces
                // as an exception from this constructor, and no half-built page is returned.
                KeyValuePredictions = JsonConvert.DeserializeObject<KeyValuePredictionCollection>(page.KeyValuePredictions);
            }
        }

        #endregion

        [DataMember]
        public CaptureAnnotationCollection Annotations { get; set; }

        [DataMember]
        public BarcodeCollection Barcodes { get; set; }

        [DataMember]
        public CapturePatchCodeType PatchCode { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public bool Front { get; set; }

        [DataMember]
        public float HorizontalResolution { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string ImageId { get; set; }

        [DataMember]
        public string ImprintedText { get; set; }

        [DataMember]
        public string MimeType { get; set; }

        [DataMember]
        public bool Rejected { get; set; }

        [DataMember]
        public string RejectionNote { get; set; }

        [DataMember]
        public short RotationType { get; set; }

        [DataMember]
        public string SheetId { get; set; }

        [DataMember]
        public Size Size { get; set; }

        [DataMember]
        public float VerticalResolution { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Re", Justification = "required")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ReScan", Justification = "required")]
        public bool VirtualReScanProcessed { get; set; }

        [DataMember]
        public WordCollection Words { get; set; }

        [DataMember]
        public KeyValuePredictionCollection KeyValuePredictions { get; set; }

        /// <summary>
        /// Mutates this page and returns the same instance, so calls can be chained. Only ImageId
        /// is changed, and it is replaced by the result of SymmetricEncryptionHelper.Encrypt keyed
        /// by sessionId. A null or empty ImageId is left as is.
        /// </summary>
        public Page EncryptProperties(string sessionId)
        {
            if (!string.IsNullOrEmpty(this.ImageId))
            {
                this.ImageId = SymmetricEncryptionHelper.Encrypt(this.ImageId, sessionId);
            }

            return this;
        }

        #region Initialization

        private void Initialize()
        {
            // This default also applies on deserialization, so a payload without PatchCode yields
            // None rather than the enum's zero value.
            PatchCode = CapturePatchCodeType.None;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
