namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides association type
    /// </summary>
    [DataContract]
    public enum SessionVariableAssociationType
    {
        /// <summary>
        /// Value representing form
        /// </summary>
        [EnumMember]
        [Description("Form")]
        Form,

        /// <summary>
        /// Value representing form template
        /// </summary>
        [EnumMember]
        [Description("Form Template")]
        FormTemplate,

        /// <summary>
        /// Value representing navigation
        /// </summary>
        [EnumMember]
        [Description("Navigation")]
        Navigation
    }
}
