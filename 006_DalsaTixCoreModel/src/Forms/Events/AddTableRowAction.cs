/*
 * A serializable table action type that adds no state of its own beyond what TableFormAction
 * provides.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class AddTableRowAction : TableFormAction
    {
        #region Constructors

        public AddTableRowAction()
        {
            Initialize();
        }

        #endregion Constructors
        #region Private Methods

        private void Initialize()
        {

        }

        /// <summary>
        /// This runs before members are read, because the serializer skips constructors, so
        /// Initialize stays the one setup path.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion Private Methods
    }
}
