/*
 * A serializable FormAction subtype with no members or overrides; both the constructor and the
 * deserializing callback call the empty Initialize.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class SetFocusAction : FormAction
    {
        #region Constructors

        public SetFocusAction()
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
