using System.Runtime.Serialization;

using DalsaTix.Core.Model.Forms.Controls;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a column for a touch form.
    /// </summary>
    [DataContract]
    public class TouchFormColumn : FormColumn
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TouchFormColumn class.
        /// </summary>
        public TouchFormColumn()
            : base()
        {

        }



        #endregion
    }
}
