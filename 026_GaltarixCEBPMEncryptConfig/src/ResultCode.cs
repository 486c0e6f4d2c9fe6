namespace Galtarix.CEBPM.EncryptConfig
{
    /// <summary>
    /// The result code what type of the results the application can return
    /// </summary>
    public enum ResultCode
    {
        /// <summary>
        /// Success result code
        /// </summary>
        Success,

        /// <summary>
        /// Information message
        /// </summary>
        Information,

        /// <summary>
        /// Application error message
        /// </summary>
        Error
    }
}
