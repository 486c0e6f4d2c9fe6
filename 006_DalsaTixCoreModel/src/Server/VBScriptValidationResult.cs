namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    #region VBScriptValidationResult class

    /// <summary>
    /// Represents the result of validating a VBScript
    /// </summary>
    [DataContract]
    public class VBScriptValidationResult 
    {
        #region Public properties

        /// <summary>
        /// Gets/sets the script error message
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets/sets the success of typechecking
        /// </summary>
        [DataMember]
        public bool Succeeded { get; set; }

        /// <summary>
        /// Gets/sets the line number of the typecheking error
        /// </summary>
        [DataMember]
        public int LineNumber { get; set; }

        /// <summary>
        /// Gets/sets the char position of the typecheking error
        /// </summary>
        [DataMember]
        public int CharPosition { get; set; }

        #endregion
    }

    #endregion
}
