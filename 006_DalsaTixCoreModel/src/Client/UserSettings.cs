namespace DalsaTix.Core.Model.Client
{
    using System.Runtime.Serialization;

    /// <summary>
    /// UserSettings for returning to the client (TA Management) the current values for the user.
    /// </summary>
    [DataContract]
    public class UserSettings
    {
        /// <summary>
        /// Gets or sets CurrentPersona.
        /// </summary> 
        /// <value>The current persona.</value>
        [DataMember]
        public PersonaInfo CurrentPersona { get; set; }
    }
}
