using System.Diagnostics.CodeAnalysis;


namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// A collection of FormType identity items
    /// </summary>
    public class FormTypeIdentityCollection : BaseCollection<FormTypeIdentity>
    {
    }
}
