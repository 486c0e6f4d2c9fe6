using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Defines an action to call a RESTful Service
    /// </summary>
    [DataContract()]
    public class RestfulServiceAction : FormAction
    {
        #region Constructor
        /// <summary>
        ///  Default constructor.
        /// </summary>
        public RestfulServiceAction()
        {
            // Initialize is empty, so Id and Name start null.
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

        /// <summary>
        /// Id that points to a definition that keeps track and handles the needed configurations for the RESTful call.
        /// </summary>
        [DataMember()]
        public string Id { get; set; }

        /// <summary>
        /// The name of the task that this action is being used in.
        /// </summary>
        [DataMember()]
        public string Name { get; set; }
    }
}
