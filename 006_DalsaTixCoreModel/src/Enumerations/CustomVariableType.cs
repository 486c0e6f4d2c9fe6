namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Variable types of capture and form variables; callers cast them to <see cref="VariableType"/>.
    /// Byte, XML and currency are <see cref="VariableType"/>'s own types and take its codes; the others
    /// are types it does not list, so their values differ from all of its members.
    /// </summary>
    public enum CustomVariableType
    {
        ClassificationVariable = 29001,
        ByteType = (int)VariableType.Byte,
        SettingValue = 29003,
        XML = (int)VariableType.Xml,
        CodeBlock = 29005,
        RichText = 29006,
        Currency = (int)VariableType.Currency,
        CaptureDate = 29008,
    }
}
