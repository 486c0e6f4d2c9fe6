namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// What the statements put before a parameter name.
    /// </summary>
    internal static class SqlConstants
    {
        public const string ParameterPrefix = "@";
    }
}
