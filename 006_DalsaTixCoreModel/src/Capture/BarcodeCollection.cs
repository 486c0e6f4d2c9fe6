/*
 * Turns the barcodes of a collection into an indented JSON document grouped by page.
 * ToDataModelJson walks the barcodes in collection order. It opens a new JsonPage whenever the
 * page index changes and appends a JsonBarcode to the current page. The nested
 * JsonDocumentBarcodes, JsonPage and JsonBarcode objects exist only to give Newtonsoft.Json the
 * shape and property names of the output.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class BarcodeCollection : BaseCollection<Barcode>
    {
        internal string ToDataModelJson()
        {
            JsonDocumentBarcodes docBarcodes = new JsonDocumentBarcodes();
            JsonPage page = null;
            // A new page entry starts only when PageIndex differs from the previous barcode's, so
            // grouping relies on barcodes of one page being adjacent. For example, page indexes 0,
            // 0, 1, 0 give three page entries, and the last one holds a single barcode. An empty
            // collection yields an empty DocBarcodes array.
            foreach (Barcode barcode in this)
            {
                if ((page == null) || (page.PageIndex != barcode.PageIndex))
                {
                    // PageId comes from the first barcode of each run. Later barcodes in the same
                    // run are put on this page even if their PageId differs.
                    page = new JsonPage(barcode.PageId, barcode.PageIndex);
                    docBarcodes.DocBarcodes.Add(page);
                }
                page.Barcodes.Add(new JsonBarcode(barcode.BarcodeType, barcode.Value));
            }
            // TypeNameHandling.None keeps $type metadata out of the output, so the JSON holds only
            // the named properties.
            return JsonConvert.SerializeObject(docBarcodes, new JsonSerializerSettings { Formatting = Newtonsoft.Json.Formatting.Indented, TypeNameHandling = TypeNameHandling.None });
        }
    }

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    internal class JsonBarcode
    {
        public JsonBarcode(short barcodeType, string barcodeValue)
        {
            BarcodeType = barcodeType;
            BarcodeValue = barcodeValue;
        }

        [JsonProperty("BarcodeType")]
        [SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Used in JSON serialization")]
        public short BarcodeType { get; }

        [JsonProperty("BarcodeValue")]
        [SuppressMessage("Microsoft.Performance", "CA1811", Justification = "Used in JSON serialization")]
        public string BarcodeValue { get; }
    }

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    internal class JsonPage
    {
        public JsonPage(string pageId, int pageIndex)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
            ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
            PageId = pageId;
            PageIndex = pageIndex;
            // Created here because the property has no setter and ToDataModelJson adds to it
            // straight away.
            Barcodes = new System.Collections.Generic.List<JsonBarcode>();
        }

        [JsonProperty("PageId")]
        [SuppressMessage("Microsoft.Performance", "CA1811", Justification = "User in JSON serialization")]
        public string PageId { get; }

        [JsonProperty("PageIndex")]
        public int PageIndex { get; }

        [JsonProperty("Barcodes")]
        public System.Collections.Generic.List<JsonBarcode> Barcodes { get; }
    }

    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    internal class JsonDocumentBarcodes
    {
        public JsonDocumentBarcodes()
        {
            DocBarcodes = new System.Collections.Generic.List<JsonPage>();
        }

        [JsonProperty("DocBarcodes")]
        public System.Collections.Generic.List<JsonPage> DocBarcodes { get; }
    }
}
