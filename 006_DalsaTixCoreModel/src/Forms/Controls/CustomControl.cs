using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// Custom represents the Custom Control
    ///</summary>
    [DataContract]
    public class CustomControl : FormControl
    {
        /// <summary>
        /// Default Custom Control Constructor
        /// </summary>
        public CustomControl()
        {

            // Keeps new instances and deserialized ones on the same, currently empty, defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of CustomControl for the given form
        /// </summary>
        public CustomControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Custom)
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
