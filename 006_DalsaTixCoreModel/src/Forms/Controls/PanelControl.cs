using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// Panel represents the Panel Control
    ///</summary>
    [DataContract]
    public class PanelControl : FormControl
    {
        /// <summary>
        /// Default Panel Control Constructor
        /// </summary>
        public PanelControl()
        {

            // Keeps new instances and deserialized ones on the same, currently empty, defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of PanelControl for the given form
        /// </summary>
        public PanelControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Panel)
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
