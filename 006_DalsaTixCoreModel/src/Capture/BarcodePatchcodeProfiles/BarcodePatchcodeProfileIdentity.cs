namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// This represents BarcodePatchcodeProfileIdentity
    /// </summary>
    [DataContract]
    public class BarcodePatchcodeProfileIdentity
    {
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        #region overrides

        /// <summary>
        /// Return As String
        /// </summary>
        /// <returns>ProfileIdentity Values</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same on every server locale. A null Id or Name
            // formats as an empty value.
            return string.Format(
                CultureInfo.InvariantCulture,
                "Id:{0}, Name:{1}",
                Id,
                Name);
        }

        #endregion
    }
}
