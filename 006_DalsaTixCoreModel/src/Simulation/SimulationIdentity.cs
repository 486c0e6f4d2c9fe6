using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Simulation
{
    #region Class SimulationIdentity

    /// <summary>
    /// SimulationIdentity is a data contract containing the basic process simulation details.
    /// </summary>
    [DataContract]
    public class SimulationIdentity
    {
        #region Private Data

        /// <summary>
        /// Id and Name stay null until set, since neither a constructor nor a deserialization
        /// callback gives them a value.
        /// </summary>
        private string id;
        private string name;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        #endregion
    }

    #endregion
}
