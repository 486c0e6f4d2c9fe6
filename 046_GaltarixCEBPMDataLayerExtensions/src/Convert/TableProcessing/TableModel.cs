/*
 * Plain data classes describing extracted tables, mapped to the same names for XmlSerializer and
 * Newtonsoft.Json. A tables root holds tables; each table has columns, rows, bounding boxes and
 * header cells, and rows hold cells with coordinates and text. Lists sit inside container classes,
 * so the XML nests one element per list, such as cols wrapping its col items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.TableProcessing
{
    [XmlRoot("tables")]
    public class Tables
    {
        /// <summary>
        /// XmlElement on a list writes each item as a repeated table element directly under tables,
        /// with no extra wrapper element.
        /// </summary>
        [XmlElement("table")]
        [JsonProperty("table")]
        public List<Table> TableList { get; set; }
    }

    public class Table
    {
        [XmlElement("cols")]
        [JsonProperty("cols")]
        public Cols Cols { get; set; }

        [XmlElement("rows")]
        [JsonProperty("rows")]
        public Rows Rows { get; set; }

        [XmlElement("bboxes")]
        [JsonProperty("bboxes")]
        public Bboxes Bboxes { get; set; }

        [XmlElement("headercells")]
        [JsonProperty("headercells")]
        public HeaderCells HeaderCells { get; set; }
    }

    public class Cols
    {
        [XmlElement("col")]
        [JsonProperty("col")]
        public List<Col> ColList { get; set; }
    }

    public class Col
    {
        [XmlAttribute("name")]
        [JsonProperty("name")]
        public string Name { get; set; }

        [XmlElement("bboxes")]
        [JsonProperty("bboxes")]
        public Bboxes Bboxes { get; set; }
    }

    public class Bboxes
    {
        /// <summary>
        /// Starts as an empty list; the other list properties in these classes start as null.
        /// </summary>
        [XmlElement("bbox")]
        [JsonProperty("bbox")]
        public List<Bbox> BboxList { get; set; } = new List<Bbox>();
    }

    public class Bbox
    {
        /// <summary>
        /// Coordinates are integers, and a missing attribute leaves its value at zero.
        /// </summary>
        [XmlAttribute("page")]
        [JsonProperty("page")]
        public int Page { get; set; }

        [XmlAttribute("left")]
        [JsonProperty("left")]
        public int Left { get; set; }

        [XmlAttribute("top")]
        [JsonProperty("top")]
        public int Top { get; set; }

        [XmlAttribute("width")]
        [JsonProperty("width")]
        public int Width { get; set; }

        [XmlAttribute("height")]
        [JsonProperty("height")]
        public int Height { get; set; }
    }

    public class Rows
    {
        [XmlElement("row")]
        [JsonProperty("row")]
        public List<Row> RowList { get; set; }
    }

    public class Row
    {
        /// <summary>
        /// An int attribute, so a non-numeric id in the XML makes deserialization fail.
        /// </summary>
        [XmlAttribute("id")]
        [JsonProperty("id")]
        public int Id { get; set; }

        [XmlElement("cells")]
        [JsonProperty("cells")]
        public Cells Cells { get; set; }

        [XmlElement("bboxes")]
        [JsonProperty("bboxes")]
        public Bboxes Bboxes { get; set; }
    }

    public class Cells
    {
        [XmlElement("cell")]
        [JsonProperty("cell")]
        public List<Cell> CellList { get; set; }
    }

    public class Cell
    {
        [XmlAttribute("left")]
        [JsonProperty("left")]
        public int Left { get; set; }

        [XmlAttribute("top")]
        [JsonProperty("top")]
        public int Top { get; set; }

        [XmlAttribute("width")]
        [JsonProperty("width")]
        public int Width { get; set; }

        [XmlAttribute("height")]
        [JsonProperty("height")]
        public int Height { get; set; }

        /// <summary>
        /// Cells name the page pageidx while Bbox uses page; each name must match the data as
        /// written.
        /// </summary>
        [XmlAttribute("pageidx")]
        [JsonProperty("pageidx")]
        public int Pageidx { get; set; }

        /// <summary>
        /// The serialized name keeps its underscore, while the C# name drops it.
        /// </summary>
        [XmlAttribute("line_en")]
        [JsonProperty("line_en")]
        public int LineEn { get; set; }

        [XmlAttribute("rowidx")]
        [JsonProperty("rowidx")]
        public int Rowidx { get; set; }

        /// <summary>
        /// Text is an XML attribute rather than element content.
        /// </summary>
        [XmlAttribute("text")]
        [JsonProperty("text")]
        public string Text { get; set; }
    }

    public class HeaderCells
    {
        [XmlElement("headercell")]
        [JsonProperty("headercell")]
        public List<HeaderCell> HeaderCellList { get; set; }
    }

    public class HeaderCell
    {
        [XmlElement("bboxes")]
        [JsonProperty("bboxes")]
        public Bboxes Bboxes { get; set; } = new Bboxes();
    }
}
