namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Members are implicit; keep their order stable across clients.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DocumentConversionOperatorType
    {
        [System.Runtime.Serialization.EnumMember]
        GreaterThan,

        [System.Runtime.Serialization.EnumMember]
        LessThan,
        EQUALS,
        // Other names of the members above, which callers use.
        Greater = GreaterThan,
        LT = LessThan,
        Less = LessThan
    }
}
