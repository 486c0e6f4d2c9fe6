using System.Diagnostics.CodeAnalysis;


namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// A collection of Import form execution results
    /// </summary>
    public class FormsImportWarningsInfoCollection : BaseCollection<FormsImportWarningsInfo>
    {
    }
}
