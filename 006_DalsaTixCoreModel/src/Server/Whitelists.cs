using System.Runtime.Serialization;

using Agility.Common;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Whitelists is a representation of whitelist settings.
    /// </summary>
    [DataContract]
    public class Whitelists
    {
        /// <summary>
        /// AllowAll is true by default, so a new instance permits everything until it is turned
        /// off, and the lists start out empty.
        /// </summary>
        public Whitelists()
        {
            Urls = new StringCollection();
            ConnectionStrings = new StringCollection();
            AllowAll = true;
        }

        /// <summary>
        /// Gets or sets the Urls.
        /// </summary>
        [DataMember]
        public StringCollection Urls { get; set; }

        /// <summary>
        /// Gets or sets the connection strings.
        /// </summary>
        [DataMember]
        public StringCollection ConnectionStrings { get; set; }

        /// <summary>
        /// Gets or sets the public host url.
        /// </summary>
        [DataMember]
        public string PublicHostUrl { get; set; }

        /// <summary>
        /// Gets or sets whether the code editor can interact with everything.
        /// </summary>
        [DataMember]
        public bool AllowAll { get; set; }
    }
}
