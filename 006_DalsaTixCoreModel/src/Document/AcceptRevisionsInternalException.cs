namespace DalsaTix.Core.Model.Document
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Internal exception while accepting revisions
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "porting as it is")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "porting as it is")]
    public class AcceptRevisionsInternalException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the AcceptRevisionsInternalException
        /// </summary>
        /// <param name="message">message</param>
        public AcceptRevisionsInternalException(string message)
            : base(message)
        {
        }
    }
}
