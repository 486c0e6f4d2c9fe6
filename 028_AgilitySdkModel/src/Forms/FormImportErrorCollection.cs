namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Common;

    /// <summary>
    /// Represents a collection of errors that occurred during forms import.
    /// </summary>
    [CollectionDataContract(Name = "FormImportErrorCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormImportErrorCollection : BaseCollection<FormImportError, DalsaTix.Core.Model.Forms.FormImportError>
    {
         #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FormImportErrorCollection"/> class.
        /// </summary>
        public FormImportErrorCollection()
        {
        }
        #endregion
    }
}
