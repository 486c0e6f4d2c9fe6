using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Performs Kapow API call and autofills fields on a form.
    /// </summary>
    [DataContract()]
    public class KapowAction : FormAction
    {
        #region Constructor
        /// <summary>
        ///  Default constructor.
        /// </summary>
        public KapowAction()
        {
            // Initialize is empty, so this and OnDeserializing add nothing beyond FormAction's own
            // setup.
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
            // Kept in step with the constructor, since deserialization does not call it.
            Initialize();
        }
        #endregion
    }
}
