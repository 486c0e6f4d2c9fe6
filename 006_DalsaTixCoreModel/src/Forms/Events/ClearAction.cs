/*
 * A serializable TableFormAction subtype that adds no members; construction and deserialization
 * both call the same empty Initialize method.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class ClearAction : TableFormAction
    {
        #region Constructors

        public ClearAction()
        {
            Initialize();
        }

        #endregion Constructors
        #region Private Methods

        private void Initialize()
        {

        }

        /// <summary>
        /// This is needed because the serializer does not run the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion Private Methods
    }
}
