/*
 * Lists the kinds of item that can be associated, as data-contract enum members numbered
 * implicitly from 0 in declaration order.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AssociatedItemType.
    /// </summary>
    [DataContract]
    public enum AssociatedItemType
    {
        /// <summary>
        /// Skin.
        /// </summary>
        [EnumMember]
        Skin,

        /// <summary>
        /// DocumentTypeVariant.
        /// </summary>
        [EnumMember]
        DocumentTypeVariant,

        /// <summary>
        /// ClassificationGroup.
        /// </summary>
        [EnumMember]
        ClassificationGroup,
        /// <summary>
        /// ClassificationData takes 3, ClfXml 4 and Variant 5 from their position.
        /// </summary>
        [EnumMember]
        ClassificationData,
        [EnumMember]
        ClfXml,
        [EnumMember]
        Variant,
    }
}
