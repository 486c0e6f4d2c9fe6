/*
 * A serializable FormAction subtype carrying no data or overrides; the constructor and the
 * pre-deserialization callback both call the empty Initialize.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class EndConditionAction : FormAction
    {
        #region Constructors

        public EndConditionAction()
        {
            Initialize();
        }

        #endregion Constructors
        #region Private Methods

        private void Initialize()
        {

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion Private Methods
    }
}
