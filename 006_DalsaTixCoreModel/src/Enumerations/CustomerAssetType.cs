namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Kind of customer asset a form references (ASSET_TYPE column).
    /// </summary>
    [DataContract]
    public enum CustomerAssetType
    {
        [EnumMember]
        Asset = 0,

        [EnumMember]
        Interface = 1,
    }
}
