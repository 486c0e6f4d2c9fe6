using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents the HTML for a touch table.
    /// </summary>
    [DataContract]
    [KnownType(typeof(TouchListItemTemplateBasic))]
    public abstract partial class TouchListItemTemplate
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TouchListItemTemplate class.
        /// </summary>
        public TouchListItemTemplate()
        {
        }
        #endregion//Constructors               

        #region Methods
        /// <summary>
        /// Generates a new control id for this control, and any child controls,
        /// existing in the internal form query string.
        /// </summary>
        /// <param name="form">The form being serialized.</param>
        public abstract void GenerateUniqueControlIds(Forms.Form form);
        #endregion //Methods
    }
}
