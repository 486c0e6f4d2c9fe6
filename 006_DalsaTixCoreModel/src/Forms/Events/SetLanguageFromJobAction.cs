using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Set the localization values for a form based on the job data.
    /// </summary>
    [DataContract()]
    public class SetLanguageFromJobAction : FormAction
    {
        #region Constructor
        /// <summary>
        ///  Default constructor.
        /// </summary>
        public SetLanguageFromJobAction()
        {
            // Initialize is empty, so no defaults are set here.
            this.Initialize();
        }
        #endregion

        #region IsServerSideEvent Method
        /// <summary>
        /// Returns if this event is server side.
        /// </summary>
        /// <returns> If this event is server side. </returns>
        public override bool IsServerSideEvent()
        {
            // True marks this action as one run on the server.
            return true;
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
