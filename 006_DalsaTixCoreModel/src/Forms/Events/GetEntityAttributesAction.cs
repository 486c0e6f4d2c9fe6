/*
 * A serializable FormAction subtype with no members of its own that reports itself as server-side;
 * the constructor and the deserializing callback both run the empty Initialize.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class GetEntityAttributesAction : FormAction
    {
        #region Constructors

        public GetEntityAttributesAction()
        {
            Initialize();
        }

        #endregion Constructors

        public override bool IsServerSideEvent()
        {
            return true;
        }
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
