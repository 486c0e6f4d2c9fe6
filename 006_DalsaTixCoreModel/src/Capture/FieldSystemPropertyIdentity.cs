using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class FieldSystemPropertyIdentity
    {
        #region Constructor
        public FieldSystemPropertyIdentity()
        {
            Initialize();
        }
        #endregion
        #region Data Members
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Uses the invariant culture so the text does not depend on the server locale. For
        /// example, Id "7" and Name "Width" give "Id:7, Name:Width". With the defaults the result
        /// is "Id:, Name:".
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        #endregion
        #region Private Functions
        /// <summary>
        ///     Initializes class to meet the initial default state.
        /// </summary>
        private void Initialize()
        {
            // Both start as empty strings, so ToString never formats null.
            Id = string.Empty;
            Name = string.Empty;
        }
        #endregion
        #region On Desrializing
        /// <summary>
        ///     Handle operations about to be excuted during the deserializing.
        /// </summary>
        /// <param name="context">The <seealso cref="StreamingContext" /> details to be used.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Resets before members are read, so an absent Id or Name reads back as an empty
            // string.
            Initialize();
        }
        #endregion
    }
}
