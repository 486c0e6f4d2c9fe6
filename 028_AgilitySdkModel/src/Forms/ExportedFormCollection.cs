namespace Agility.Sdk.Model.Forms
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Common;

    /// <summary>
    /// Represents a collection of exported capture forms.
    /// </summary>
    [CollectionDataContract(Name = "ExportedFormCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedFormCollection : BaseCollection<ExportedForm, DalsaTix.Core.Model.Forms.ExportedForm>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportedFormCollection"/> class.
        /// </summary>
        public ExportedFormCollection()
        {
        }
        #endregion
    }
}
