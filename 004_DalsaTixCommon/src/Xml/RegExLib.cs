namespace DalsaTix.Common.Xml
{
    /// <summary>
    /// Regular expressions used on XML text.
    /// </summary>
    public static class RegExLib
    {
        /// <summary>
        /// The control characters XML 1.0 cannot hold: NUL (X'00'), SO (X'0E') to US (X'1F')
        /// and DEL (X'7F').
        /// </summary>
        public const string RemoveUnsupportedSpecialCharactersInXml = @"[\x00\x0E-\x1F\x7F]";
    }
}
