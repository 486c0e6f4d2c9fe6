using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Pools
{
    /// <summary>
    /// Class Identifies the Pool
    /// </summary>
    [DataContract]
    public class PoolIdentity
    {
        #region Private Variables

        private short poolType;
        private string name = string.Empty;
        private string id = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PoolIdentity"/> class.
        /// </summary>
        public PoolIdentity()
        {
            // Fields are reset in one place so that construction and deserialization start from
            // the same defaults.
            Initialize();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        /// <value>The ID of the pool.</value>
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

        /// <summary>
        /// Gets or sets the Pool name.
        /// </summary>
        /// <value>Pool name</value>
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
        /// Gets or sets the poolType.
        /// </summary>
        /// <value>Pool type</value>
        [DataMember]
        public short PoolType
        {
            get
            {
                return this.poolType;
            }
            set
            {
                this.poolType = value;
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
            // Invariant culture keeps this text the same on every machine, for example "Id:7,
            // Name:Sales, PoolType:2".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, PoolType:{2}", Id, Name, PoolType);
        }
        #endregion

        #region Private Methods

        /// <summary>
        ///   Initializes the members of this instance.
        /// </summary>
        private void Initialize()
        {
            // Empty strings rather than null let ToString and XML writers use Id and Name without
            // null checks on a fresh instance.
            this.id = string.Empty;
            this.name = string.Empty;
            this.poolType = 0;
        }
        #endregion

        #region On Serialize/Deserialize Methods

        /// <summary>
        /// Init members on deserialize.
        /// </summary>
        /// <param name="context">
        /// The streaming context indicating the source or destination of the streamed artifact.
        /// </param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this hook restores the
            // defaults. Members missing from the payload then stay empty or 0 instead of null.
            Initialize();
        }
        #endregion
    }
}
