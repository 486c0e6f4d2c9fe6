// Stand-in for the API assembly of the outside document converter product
// (Galtarix.DocumentConverter.Interfaces), which is not in the tree: the converter's interface and
// the types the document conversion service passes to it. The converter itself is loaded from
// tna_doc_conv.dll (see DocumentConverterEngine).
using System;
using System.Collections.Generic;

namespace Galtarix.DocumentConverter.Interfaces
{
    public enum ConvertTo
    {
        Pdf,
        Html
    }

    public enum ConvertEmailTo
    {
        Mimedoc
    }

    public enum BodyWithMessageHeader
    {
        WithHeader,
        WithoutHeader,
        Both
    }

    /// <summary>A file the converter wrote; disposing it deletes what is left of it.</summary>
    public interface IBlobFile : IDisposable
    {
        string FilePath { get; }

        string FileName { get; }
    }

    /// <summary>The document converter.</summary>
    public interface IDocumentConverter
    {
        bool Start(string installationFolder, string configuration, string license, string logFolder);

        void Shutdown(int timeout);

        IBlobFile Convert(ConvertTo convertTo, int maxWaitingTime, string xmlConversionRequest, string sourceFile, string originalFileName);

        IEnumerable<IBlobFile> ConvertEmail(ConvertEmailTo convertTo, int maxWaitingTime, string sourceFile, string password, bool attachmentsOnly, BodyWithMessageHeader withHeader);

        IBlobFile[] Unpack(string sourceFile);

        IBlobFile Combine(ConvertTo convertTo, int maxWaitingTime, string xmlConversionRequest, string[] sourceFiles);
    }

    /// <summary>Thrown by <see cref="IDocumentConverter.Unpack"/> for a PDF that holds no files.</summary>
    [Serializable]
    public class NotPDFPortfolioException : Exception
    {
        public NotPDFPortfolioException(string message) : base(message)
        {
        }
    }
}
