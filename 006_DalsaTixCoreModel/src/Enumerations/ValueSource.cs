using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Where is the source of the value (NotSet / DalsaTix.Core.Model.Enumerations.ValueSource.NotSet)
    /// </summary>
    [DataContract]
    public enum ValueSource
    {
        /// <summary>
        /// ParameterValue not set yet. (NotSet / DalsaTix.Core.Model.Enumerations.ValueSource.NotSet)
        /// </summary>
        [EnumMember]
        NotSet,
        /// <summary>
        /// ParameterValue is set from hardcoded value in Task Definition. (Inline / DalsaTix.Core.Model.Enumerations.ValueSource.Inline)
        /// </summary>
        [EnumMember]
        Inline,
        /// <summary>
        /// ParameterValue is set from Form (xpath) (Form / DalsaTix.Core.Model.Enumerations.ValueSource.Form)
        /// </summary>
        [EnumMember]
        Form,
        /// <summary>
        /// ParameterValue is set from a variable in a Form (FormVariable / DalsaTix.Core.Model.Enumerations.ValueSource.FormVariable)
        /// </summary>
        [EnumMember]
        FormVariable,
        /// <summary>
        /// ParameterValue is set from a site variable ( SiteVariable /  DalsaTix.Core.Model.Enumerations.ValueSource.SiteVariable)
        /// </summary>
        [EnumMember]
        SiteVariable,
        [EnumMember] Control = Form,
        [EnumMember] Given = Inline,
        [EnumMember] String = 7,
        [EnumMember]
        Field = Inline,
        [EnumMember]
        Variable = 9,

        /// <summary>
        /// SessionVariable (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        SessionVariable = 10,
    };
}
