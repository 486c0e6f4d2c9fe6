using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.MessageFlows
{
    /// <summary>
    /// This class defines the identity of the MessageFlow.
    /// </summary>
    [DataContract]
    public class MessageFlowIdentity
    {
        #region Private Variables

        /// <summary>
        /// Both fields start as null because this class has no initializer. ToString then shows
        /// empty text for them.
        /// </summary>
        private string name;
        private string id;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        /// <value>Name</value>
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
        /// Gets or sets the ID
        /// </summary>
        /// <value>The ID of the message flow.</value>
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
            // Invariant culture keeps the output the same on every machine, for example "Id:3,
            // Name:Order".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        }
        #endregion
    }
}
