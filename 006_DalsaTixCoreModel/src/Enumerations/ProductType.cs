using System.Runtime.Serialization;
using System.ComponentModel;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Represents the products by name using this enum enables unti testing to be aware of name changes before the code is compiled and helps to reduce errors in the code
    /// </summary>
    [DataContract]
    public enum ProductType
    {
        /// <summary>
        /// Represents the Agility product KTM
        /// </summary>
        [Description("Integration Server")]
        [EnumMember]
        IntegrationServer = 0,

        /// <summary>
        /// Represents the product Agility Transformation Designer
        /// </summary>
        [Description("Transformation Designer")]
        [EnumMember]
        TransformationDesigner = 1,

        /// <summary>
        /// Represents the product TaldeRo
        /// </summary>
        [Description("TaldeRo")]
        [EnumMember]
        TaldeRo = 2
    }
}
