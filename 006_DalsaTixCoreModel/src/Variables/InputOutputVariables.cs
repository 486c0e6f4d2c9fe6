using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Contains a container for input and/or output variables.
    /// </summary>
    [DataContract]
    public class InputOutputVariables
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputOutputVariables"/> class.
        /// </summary>
        public InputOutputVariables()
        {
            // Both containers exist as soon as the object is built, and again after
            // deserialization through the callback.
            Initialize();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the input variables collection.
        /// </summary>
        /// <value>The input variables collection.</value>
        [DataMember]
        public VariableCollection InputVariables
        {
            // The setter accepts null, so the containers are non-null only until a caller or
            // payload assigns null.
            get { return inputVariables; }
            set { inputVariables = value; }
        }

        /// <summary>
        /// Gets or sets the output variables collection.
        /// </summary>
        /// <value>The output variables collection.</value>
        [DataMember]
        public VariableCollection OutputVariables
        {
            get { return outputVariables; }
            set { outputVariables = value; }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Initializes the input and output variable containers.
        /// </summary>
        private void Initialize()
        {
            // Writes the backing fields directly; the collections start empty.
            inputVariables = new VariableCollection();
            outputVariables = new VariableCollection();
        }

        /// <summary>
        /// Called when this object is deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips the constructor, so the containers are created here
            // before the payload members are applied.
            Initialize();
        }
        #endregion

        #region Private members
        /// <summary>
        /// Input variables container.
        /// </summary>
        VariableCollection inputVariables;

        /// <summary>
        /// Output variables container.
        /// </summary>
        VariableCollection outputVariables;
        #endregion
    }
}
