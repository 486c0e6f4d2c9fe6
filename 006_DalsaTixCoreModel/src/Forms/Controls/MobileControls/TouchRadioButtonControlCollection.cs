using System.Runtime.Serialization;

using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a collection of TouchRadioButtonControls.
    /// </summary>
    [CollectionDataContract]
    public class TouchRadioButtonControlCollection : RadioButtonControlCollection
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TouchRadioButtonControlCollection class.
        /// </summary>
        public TouchRadioButtonControlCollection()
            : base()
        {
        }
        #endregion

    }
}
