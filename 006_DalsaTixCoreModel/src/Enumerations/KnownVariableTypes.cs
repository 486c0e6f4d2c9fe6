namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Variable type codes of internal variables that forms never show; their values differ from
    /// all members of <see cref="VariableType"/>.
    /// </summary>
    public enum KnownVariableTypes
    {
        MimeInlineAttachment = 29101,
        InlineAttachment = 29102,
        InlineXml = 29103,
        CompoundWorkQueues = 29104,
        CompoundWorkQueueVariables = 29105,
    }
}
