namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity.Native
{
    /// <summary>   
    /// <a href="https://msdn.microsoft.com/library/windows/desktop/ms681381%28v=vs.85%29.aspx">See MSDN for more information</a>
    /// </summary>
    public static class SystemErrorCodes
    {
        /// <summary>
        /// Indicated in the CreateProcessWithTokenW failure error value 
        /// <a href="https://msdn.microsoft.com/library/windows/desktop/ms681383%28v=vs.85%29.aspx">See MSDN for more information</a>
        /// </summary>
        public const int ERROR_LOGON_TYPE_NOT_GRANTED = 1385;

    }
}
