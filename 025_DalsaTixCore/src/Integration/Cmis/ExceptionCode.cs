namespace DalsaTix.Core.Integration.Cmis
{
    /// <summary>
    /// The HResult values of the faults a CMIS service call raises that the CMIS integration turns
    /// into its own errors.
    /// </summary>
    public enum ExceptionCode
    {
        /// <summary>
        /// The HResult (COR_E_SYSTEM) of the fault a CMIS query answers with when its statement has
        /// an invalid number of arguments.
        /// </summary>
        InvalidNoOfArguments = unchecked((int)0x80131501),
    }
}
