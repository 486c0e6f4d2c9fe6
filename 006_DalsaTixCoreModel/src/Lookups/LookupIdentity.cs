using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Lookups
{
    /// <summary>
    /// Lookup identity entity.
    /// </summary>
    [DataContract]
    public class LookupIdentity
    {
        /// <summary>
        /// Gets or sets the Lookup Id.
        /// </summary>
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Lookup Name.
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Converts this object to a string.
        /// </summary>
        /// <returns>the string to return</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same on every server locale, for example "Id:7,
            // Name:Status".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }
    }
}
