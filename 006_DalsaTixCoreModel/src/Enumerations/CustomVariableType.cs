namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Variable types of capture and form variables that <see cref="VariableType"/> does not list;
    /// callers cast them to <see cref="VariableType"/>, so their values differ from all of its members.
    /// </summary>
    public enum CustomVariableType
    {
        ClassificationVariable = 29001,
        ByteType = 29002,
        SettingValue = 29003,
        XML = 29004,
        CodeBlock = 29005,
        RichText = 29006,
        Currency = 29007,
        CaptureDate = 29008,
    }
}
