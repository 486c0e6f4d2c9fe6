namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The operation a data object form event asks of the data object: read its fields into the
    /// form variables, or update them from the form variables.
    /// </summary>
    public enum DataObjectOperationType : short
    {
        GetFormVariable,
        UpdateFormVariable,
    }
}
