using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents a collection of errors encountered while importing a form.
    /// </summary>
    /// <remarks>Created 2006-02-15</remarks>
    [CollectionDataContract]
    public class FormImportErrorCollection : BaseCollection<FormImportError>
    {
        /// <summary>
        /// Initializes a new instance of the FormImportErrorCollection class.
        /// </summary>
        /// <remarks>
        /// Created 2006-02-15
        /// </remarks>
        public FormImportErrorCollection()
        { }
    }
}
