namespace DalsaTix.Core.Model.Capture.Import
{
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// This represents the ImportConnectionIdentity class.
    /// Returned/consumed by the ImportConnectionIdentity service.
    /// </summary>
    [DataContract]
    public class ImportConnectionIdentity
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ImportConnectionIdentity()
        {
        }
        #endregion

        #region Data Contract Properties

        /// <summary>
        /// Gets/sets the Id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets/sets the Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        #endregion

        /// <summary>
        /// Overriden ToString method
        /// </summary>
        /// <returns>Id and then name as a string</returns>
        public override string ToString()
        {
            // Uses the invariant culture so the text is the same on every server locale, for
            // example "Id:7, Name:Inbox".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }
    }
}
