namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// KTA types of a robot property value that are not variable types. The KTA type codes follow
    /// the VARIANT type codes (see VariableType), where 1 is the SQL-style null.
    /// </summary>
    public enum KtaSqlDataTypes
    {
        KtaSqlNull = 1,
    }
}
