using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;
using System.Globalization;


namespace DalsaTix.Core.Model.Forms
{
    #region FormVariableIdentity
    /// <summary>
    /// Name starts null and Initialize adds nothing.
    /// </summary>
    [DataContract]
    public class FormVariableIdentity
    {
        /// <summary>
        /// Initializes a new instance of the FormVariableIdentity class.
        /// </summary>
        public FormVariableIdentity()
        {
            Initialize();
        }
        #region Properties
        /// <summary>
        /// Gets or sets the Name for the Variable.
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }
        #endregion
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same for every thread culture. A null name
            // gives "Name:".
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}", this.Name);
        }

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
            // Runs before members are read, so a Name in the payload replaces any default set by
            // Initialize.
            Initialize();
        }
    }
    #endregion
}
