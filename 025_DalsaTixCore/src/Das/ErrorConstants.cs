// ReSharper disable once CheckNamespace
namespace DalsaTix.Core.Das
{
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// The error codes that the DAS helper reports, as numbers.
    /// </summary>
    internal static class ErrorConstants
    {
        /// <summary>The connection string names no provider, DSN or database.</summary>
        public const int UnknownConnectionString = (int)ErrorCode.InvalidConnectionString;

        /// <summary>An element the DAS xml needs is missing.</summary>
        public const int XmlInvalidElement = (int)ErrorCode.DasXmlInvalid;
    }
}
