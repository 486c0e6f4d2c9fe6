using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// RefreshPageRenditionAction - Updates the preview page based on the current form state.
    /// </summary>
    [DataContract()]
    public class RefreshPageRenditionAction : FormAction
    {
        #region Constructor
        /// <summary>
        ///  Default constructor.
        /// </summary>
        public RefreshPageRenditionAction()
        {
            // Initialize is empty and IsServerSideEvent is not overridden, so FormAction's default
            // applies.
            this.Initialize();
        }
        #endregion

        #region Method to Initialize object

        /// <summary>
        /// Default initialization on constructor
        /// </summary>
        private void Initialize()
        {
        }
        #endregion

        #region OnDeserializing  
        /// <summary>
        /// OnDeserializing (for versioning)
        /// </summary>
        /// <param name="context"> The context. </param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Mirrors the constructor, which deserialization does not run.
            Initialize();
        }
        #endregion
    }
}
