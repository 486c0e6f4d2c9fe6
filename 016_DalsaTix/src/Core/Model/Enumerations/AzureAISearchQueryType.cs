/*
 * Search query modes numbered 0 to 4. Each member's Description attribute holds lower-case,
 * underscore-separated text, such as vector_simple_hybrid for VectorSimpleHybrid, readable through
 * reflection, while DataContract serialization writes the member name.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract]
    public enum AzureAISearchQueryType
    {
        [EnumMember]
        [Description("simple")]
        Simple = 0,
        [EnumMember]
        [Description("semantic")]
        Semantic = 1,
        [EnumMember]
        [Description("vector")]
        Vector = 2,
        [EnumMember]
        [Description("vector_simple_hybrid")]
        VectorSimpleHybrid = 3,
        [EnumMember]
        [Description("vector_semantic_hybrid")]
        VectorSemanticHybrid = 4,
    }
}
