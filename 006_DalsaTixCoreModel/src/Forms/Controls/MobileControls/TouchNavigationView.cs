using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Stores information to create a navigation bar which will be attached to the 
    /// top of the sceen.
    /// </summary>
    [DataContract]
    public class TouchNavigationView
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TouchNavigationView class.
        /// </summary>
        public TouchNavigationView()
        {
            // The collection is created so a new view never has null ToolBars. The constructor is
            // not run on deserialization, so a missing member can still leave it null.
            ToolBars = new TouchToolBarCollection();
        }

        #endregion//Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets Toolbars.
        /// </summary>
        [DataMember]
        public TouchToolBarCollection ToolBars { get; set; }

        /// <summary>
        /// Gets or sets Enabled.
        /// </summary>
        [DataMember]
        public bool Enabled { get; set; }

        #endregion//Public Properties
    }
}
