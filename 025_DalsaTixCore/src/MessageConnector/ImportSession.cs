namespace DalsaTix.Core.MessageConnector
{
    using System.Xml.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Root of the XML import session that a message may carry: batches of folders, documents and
    /// pages with their index fields (the "Galtarix XML" import).
    /// </summary>
    [XmlRoot("ImportSession")]
    public class ImportSession
    {
        [XmlArray("Batches")]
        [XmlArrayItem("Batch")]
        public Batch[] Batches { get; set; }
    }

    /// <summary>A batch of the XML import session.</summary>
    public class Batch
    {
        [XmlAttribute]
        public string BatchClassName { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlArray("BatchFields")]
        [XmlArrayItem("BatchField")]
        public BatchField[] BatchFields { get; set; }

        [XmlArray("ExpectedBatchTotals")]
        [XmlArrayItem("ExpectedBatchTotal")]
        public ExpectedBatchTotal[] ExpectedBatchTotals { get; set; }

        [XmlArray("Folders")]
        [XmlArrayItem("Folder")]
        public Folder[] Folders { get; set; }

        [XmlArray("Documents")]
        [XmlArrayItem("Document")]
        public Document[] Documents { get; set; }

        [XmlArray("Pages")]
        [XmlArrayItem("Page")]
        public Page[] Pages { get; set; }
    }

    /// <summary>A named value given to a batch field.</summary>
    public class BatchField
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>A named expected total of a batch.</summary>
    public class ExpectedBatchTotal
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>A folder of the XML import session; folders nest.</summary>
    public class Folder
    {
        [XmlAttribute]
        public string FolderClassName { get; set; }

        [XmlArray("IndexFields")]
        [XmlArrayItem("IndexField")]
        public IndexField[] IndexFields { get; set; }

        [XmlArray("Folders")]
        [XmlArrayItem("Folder")]
        public Folder[] Folders { get; set; }

        [XmlArray("Documents")]
        [XmlArrayItem("Document")]
        public Document[] Documents { get; set; }
    }

    /// <summary>A document of the XML import session.</summary>
    public class Document
    {
        [XmlAttribute]
        public string FormTypeName { get; set; }

        [XmlArray("IndexFields")]
        [XmlArrayItem("IndexField")]
        public IndexField[] IndexFields { get; set; }

        [XmlArray("Tables")]
        [XmlArrayItem("Table")]
        public Table[] Tables { get; set; }

        [XmlArray("Pages")]
        [XmlArrayItem("Page")]
        public Page[] Pages { get; set; }
    }

    /// <summary>A page of the XML import session: the file it is imported from.</summary>
    public class Page
    {
        [XmlAttribute]
        public string ImportFileName { get; set; }
    }

    /// <summary>A named value given to a folder, document or table field.</summary>
    public class IndexField
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>A table field of a document, by rows.</summary>
    public class Table
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlArray("TableRows")]
        [XmlArrayItem("TableRow")]
        public TableRow[] TableRows { get; set; }
    }

    /// <summary>A row of a table field: one index field per column.</summary>
    public class TableRow
    {
        [XmlArray("IndexFields")]
        [XmlArrayItem("IndexField")]
        public IndexField[] IndexFields { get; set; }
    }

    /// <summary>
    /// Variable types of the process variables that receive the imported folders and documents.
    /// </summary>
    internal static class JobVariables
    {
        public const VariableType TransferDocument = VariableType.Document;

        public const VariableType TransferFolder = VariableType.Folder;
    }

    /// <summary>
    /// Variable types of the job variables that the XML import fills.
    /// </summary>
    internal static class JobVariableType
    {
        public const VariableType StringInIndexedFields = VariableType.StringInIndexedFields;

        public const VariableType VariableFolderName = VariableType.VariableFolderName;
    }
}
