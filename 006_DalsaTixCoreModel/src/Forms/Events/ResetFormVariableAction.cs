/*
 * A serializable FormAction subtype that adds no data or overrides; the constructor and the
 * OnDeserializing callback both run the empty Initialize, since the serializer skips constructors.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class ResetFormVariableAction : FormAction
    {
        #region Constructors

        public ResetFormVariableAction()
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
