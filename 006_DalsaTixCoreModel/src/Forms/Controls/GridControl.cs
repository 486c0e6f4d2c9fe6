using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// Grid represents the Grid Control
    ///</summary>
    [DataContract]
    public class GridControl : FormControl
    {
        /// <summary>
        /// Default Grid Control Constructor
        /// </summary>
        public GridControl()
        {

            // Keeps new instances and deserialized ones on the same, currently empty, defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of GridControl for the given form
        /// </summary>
        public GridControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Grid)
        {

        }

        private void Initialize()
        {

        }

        /// <summary>
        /// The serializer does not call constructors, so defaults must also be applied here.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
