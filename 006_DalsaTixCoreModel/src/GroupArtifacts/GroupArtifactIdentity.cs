using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.GroupArtifacts
{
    /// <summary>
    /// This class defines the GroupArtifactIdentity.
    /// </summary>
    [DataContract]
    public class GroupArtifactIdentity
    {
        #region Private Variables

        /// <summary>
        /// Field initializers and Initialize set the same empty defaults, so a new instance never
        /// holds nulls until a caller assigns one.
        /// </summary>
        private string name = string.Empty;
        private string groupArtifact = string.Empty;
        private string id = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        ///  Creates new instance of GroupArtifactIdentity class.
        /// </summary>
        public GroupArtifactIdentity()
        {
            // Fields are reset in one place so that construction and deserialization match.
            Initialize();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Name of the GroupArtifact.
        /// </summary>
        /// <value>The Name.</value>
        [DataMember]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the artifact.
        /// </summary>
        /// <value>
        /// The GroupArtifact.
        /// </value>
        [DataMember]
        public string GroupArtifact
        {
            get
            {
                return this.groupArtifact;
            }
            set
            {
                this.groupArtifact = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        /// <value>The ID of the group artifact.</value>
        [DataMember]
        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Invariant culture keeps the output stable, for example "Id:5, Name:Review,
            // GroupArtifact:".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, GroupArtifact:{2}", Id, Name, this.GroupArtifact);
        }
        #endregion

        #region Private Methods

        /// <summary>
        ///   Initializes the members of this instance.
        /// </summary>
        private void Initialize()
        {
            this.name = string.Empty;
            this.groupArtifact = string.Empty;
            this.id = string.Empty;
        }
        #endregion

        #region On Serialize/Deserialize Methods

        /// <summary>
        /// Initialize members on deserialize.
        /// </summary>
        /// <param name="context">
        /// The streaming context indicating the source or destination of the streamed artifact.
        /// </param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips the constructor, so this hook keeps members that are missing
            // from the payload as empty strings instead of null.
            Initialize();
        }
        #endregion
    }
}
