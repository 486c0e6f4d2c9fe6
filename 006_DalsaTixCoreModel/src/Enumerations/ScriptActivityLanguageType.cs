namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    ///     Provides script activity language type
    /// </summary>
    [DataContract]
    public enum ScriptActivityLanguageType
    {
        /// <summary>
        ///     Value representing csharp type
        /// </summary>
        [EnumMember]
        CSharp,

        /// <summary>
        ///     Value representing vbnet type
        /// </summary>
        [EnumMember]
        VBNet,

        /// <summary>
        ///     Value representing vbscript type
        /// </summary>
        [EnumMember]
        VBScript,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        Dotnetexpress,
        [EnumMember]
        EcmaScript,
        // The engine's own VBScript dialect (the core's scripting wrapper, 025).
        [EnumMember]
        Boo = 6,
    }
}
