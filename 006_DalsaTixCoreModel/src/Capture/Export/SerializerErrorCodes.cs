namespace DalsaTix.Core.Model.Capture.Export
{
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// Errors of the export serializer, as the error codes they are reported with.
    /// </summary>
    public enum SerializerErrorCodes
    {
        /// <summary>
        /// A session is written after it was closed.
        /// </summary>
        WritingClosedSession = (int)ErrorCode.SerializationError,

        /// <summary>
        /// A value of a type the serializer cannot write.
        /// </summary>
        ClassIsNotSerializable = (int)ErrorCode.InvalidSerializationType
    }
}
