using System;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Forms
{
    #region class : InitializationVar
    /// <summary>
    /// This class represents the Form Initialization Variable
    /// </summary>
    [DataContract]
    public class InitializationVar
    {
        /// <summary>
        /// Initializes a new instance of the InitializationVar class.
        /// </summary>
        public InitializationVar()
        {
            // Defaults placed in Initialize apply both here and on deserialization. At present it
            // sets nothing, so VarId and VarSource start null.
            this.Initialize();
        }
        /// <summary>
        /// Gets or sets the Form Variable  identifier.
        /// </summary>
        [DataMember]
        public string VarId { get; set; }

        /// <summary>
        /// Gets or sets the Form Variable  Source.
        /// </summary>
        [DataMember]
        public string VarSource { get; set; }

        /// <summary>
        /// Initializes the object.
        /// </summary>
        private void Initialize()
        {
          //Default code to initialize the object
        }

        /// <summary>
        /// Called on deserialization.
        /// Initializes Object.
        /// </summary>
        /// <param name="context">Streaming Context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, so payload values win over anything Initialize sets.
            Initialize();
        }
    }
    #endregion
}
