/*
 * A serializable action that derives directly from FormAction rather than TableFormAction and adds
 * no members; construction and deserialization share the empty Initialize.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class UpdateTableRowAction : FormAction
    {
        #region Constructors

        public UpdateTableRowAction()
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
