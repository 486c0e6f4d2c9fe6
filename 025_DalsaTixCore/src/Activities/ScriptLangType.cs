namespace DalsaTix.Core.Activities
{
    /// <summary>
    /// The script language of a script activity, as the script controller reads it (0 is C#, 1 is VB).
    /// </summary>
    public enum ScriptLangType : short
    {
        /// <summary>
        /// C# script.
        /// </summary>
        CSharp = 0,

        /// <summary>
        /// VB.NET script.
        /// </summary>
        VbNet = 1,
    }
}
