using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    /// <summary>
    /// Searches a DAX entity through Web service.
    /// </summary>
    [DataContract()]
    public class SearchDaxEntityAction : FormAction
    {
        #region Constructor
        /// <summary>
        ///  Default constructor.
        /// </summary>
        public SearchDaxEntityAction()
        {
            // Initialize is empty, so no defaults are set here or on deserialization.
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
