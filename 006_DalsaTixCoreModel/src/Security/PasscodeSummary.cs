namespace DalsaTix.Core.Model.Security
{
    using System.Runtime.Serialization;
    using System;

    /// <summary>
    ///  This lets tell you about the passcode, when it was sent and to who.
    /// </summary>
    [DataContract]
    public class PasscodeSummary
    {
        #region Properties

        /// <summary>
        ///  Gets or sets the passcode.
        /// </summary>
        [DataMember]
        public string Passcode { get; set; }

        /// <summary>
        ///  When was the passcode sent?
        /// </summary>
        [DataMember]
        public Nullable<DateTime> PasscodeSentDateTime { get; set; }

        #endregion
    }
}
