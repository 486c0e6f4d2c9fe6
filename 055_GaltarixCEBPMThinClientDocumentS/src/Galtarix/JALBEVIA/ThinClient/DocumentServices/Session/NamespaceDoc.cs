namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    ///<summary>
    /// NamespaceDoc for the Session namespace.
    ///</summary>
    internal class NamespaceDoc // Workaround issue that causes all .CS files to be treated as hidden in some projects after generating documentation.
    {
    }
}
