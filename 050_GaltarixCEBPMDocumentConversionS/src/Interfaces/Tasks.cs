using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DocumentConversionService.Interfaces
{
    /// <summary>What a document is converted to.</summary>
    [DataContract]
    public enum ConvertTo
    {
        [EnumMember]
        Pdf,

        [EnumMember]
        Html
    }

    /// <summary>Whether the body of an e-mail is given with its message header.</summary>
    [DataContract]
    public enum MessageHeader
    {
        [EnumMember]
        WithHeader,

        [EnumMember]
        WithoutHeader
    }

    /// <summary>Converts one file, found in the shared folder, into <see cref="OutputFolder"/>.</summary>
    [DataContract]
    public class ConvertDocumentTask
    {
        [DataMember]
        public ConvertTo ConvertTo { get; set; }

        /// <summary>Longest time the converter may take, in milliseconds.</summary>
        [DataMember]
        public int MaxWaitingTime { get; set; }

        [DataMember]
        public string XmlConversionRequest { get; set; }

        [DataMember]
        public string SourceFilename { get; set; }

        [DataMember]
        public string OriginalFilename { get; set; }

        [DataMember]
        public string OutputFolder { get; set; }
    }

    /// <summary>Unpacks one file into <see cref="OutputFolder"/>.</summary>
    [DataContract]
    public class ExtractArchiveTask
    {
        [DataMember]
        public string SourceFilename { get; set; }

        [DataMember]
        public string OutputFolder { get; set; }

        [DataMember]
        public MessageHeader MessageHeader { get; set; }

        /// <summary>True when the file is a zip archive and not a PDF portfolio.</summary>
        [DataMember]
        public bool IsZip { get; set; }
    }

    /// <summary>Joins the PDF files of <see cref="InputFolder"/> into one in <see cref="OutputFolder"/>.</summary>
    [DataContract]
    public class ConcatPdfsTask
    {
        [DataMember]
        public string InputFolder { get; set; }

        [DataMember]
        public string[] SourceFilenames { get; set; }

        [DataMember]
        public string OutputFolder { get; set; }

        [DataMember]
        public int MaxWaitingTime { get; set; }

        [DataMember]
        public string XmlConversionRequest { get; set; }
    }

    /// <summary>The name of the one file a task wrote.</summary>
    [DataContract]
    public class SingleFileResult
    {
        [DataMember]
        public string ResultFilename { get; set; }
    }

    /// <summary>One file unpacked from an archive.</summary>
    [DataContract]
    public class FileResult
    {
        /// <summary>Name of the file in the output folder.</summary>
        [DataMember]
        public string FileName { get; set; }

        /// <summary>Name of the file inside the archive.</summary>
        [DataMember]
        public string InternalFileName { get; set; }
    }

    /// <summary>The files unpacked from an archive.</summary>
    [DataContract]
    public class MultiFileResult
    {
        [DataMember]
        public FileResult[] FileResults { get; set; }

        /// <summary>True when the PDF given to unpack is not a portfolio.</summary>
        [DataMember]
        public bool NotPdfPortfolio { get; set; }
    }

    /// <summary>The fault the service returns for a failed task.</summary>
    [DataContract]
    public class DocumentConversionServiceFault
    {
        public DocumentConversionServiceFault(System.Exception exception)
        {
            Message = exception.Message;
        }

        [DataMember]
        public string Message { get; set; }
    }
}
