using System;
using Galtarix.DORDALIX.DataModel.Common.Process;

namespace Galtarix.DORDALIX.Destinations.Coversheet
{
    public class Coversheet
    {
        public string CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public ExportPackage Package { get; set; }
    }

}

namespace Galtarix.DORDALIX.Destinations.Coversheet
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using Galtarix.Common.DataStorage;
    using Galtarix.DORDALIX.DataStorage;
    using ZXing;
    using ZXing.Common;

    /// <summary>
    /// A coversheet made: its ID and the size of its barcode image.
    /// </summary>
    public class CoversheetInfo
    {
        public string coversheetID { get; set; }
        public Size barcodeImageSise { get; set; }
    }

    /// <summary>
    /// Makes coversheets: a barcode (Code 128) of a new coversheet ID, stored as a PNG blob under
    /// Coversheets on the server, to be printed and scanned in front of the pages.
    /// </summary>
    public class CoversheetCreator
    {
        private const int BarcodeWidth = 600;
        private const int BarcodeHeight = 150;

        public CoversheetInfo CreateCoversheet(Coversheet coversheet)
        {
            var id = System.Guid.NewGuid().ToString("N");
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = BarcodeWidth, Height = BarcodeHeight, PureBarcode = false },
            };
            using (var barcode = writer.Write(id))
            using (var handle = BlobStoreFactory.CreateBlobStore().StoreBlob(BlobLocation.Server, BlobResource(id)))
            {
                barcode.Save(handle.Stream, ImageFormat.Png);
                return new CoversheetInfo { coversheetID = id, barcodeImageSise = barcode.Size };
            }
        }

        /// <summary>
        /// The barcode image of a coversheet.
        /// </summary>
        public static Stream ReadCoversheetBlob(string coversheetID)
        {
            var blobStore = BlobStoreFactory.CreateBlobStore();
            var handle = blobStore.ReadBlob(blobStore.CreateBlobIdentifier(BlobLocation.Server, BlobType.WriteOnce, BlobResource(coversheetID)).BlobIdentifier);
            handle.OwnsStream = false;
            handle.Dispose();
            return handle.Stream;
        }

        private static string BlobResource(string coversheetID)
        {
            return Path.Combine("Coversheets", Path.GetFileName(coversheetID) + ".png");
        }
    }
}
