namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Kind of customer asset a form references (ASSET_TYPE column, which holds AssetType numbers:
    /// the stylesheet of a site's theme is a StyleSheet asset).
    /// </summary>
    [DataContract]
    public enum CustomerAssetType
    {
        [EnumMember]
        Asset = 0,

        [EnumMember]
        Interface = (int)AssetType.StyleSheet,
    }
}
