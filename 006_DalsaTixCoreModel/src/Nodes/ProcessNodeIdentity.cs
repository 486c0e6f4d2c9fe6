using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// The Process Node Identity
    /// </summary>
    [DataContract]
    public class ProcessNodeIdentity
    {
        #region Properties


        /// <summary>
        /// The Identity of the process
        /// </summary>
        [DataMember]
        public string ProcessId
        {
            get;
            set;
        }

        /// <summary>
        /// The version of the process
        /// </summary>
        [DataMember]
        public double Version
        {
            get;
            set;
        }

        /// <summary>
		/// Gets or sets the node identifier.
        /// </summary>
        /// <value>The node identifier.</value>
        [DataMember]
		public short NodeId
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the name of the node.
		/// </summary>
		/// <value>The name of the node.</value>
		[DataMember]
		public string NodeName
		{
			get;
			set;
		}
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
			// InvariantCulture keeps the text stable across locales, for example Version 1.5
			// prints as "1.5", never "1,5".
			return string.Format(CultureInfo.InvariantCulture, "ProcessId:{0}, Version:{1}, NodeId:{2}, NodeName:{3}", this.ProcessId, this.Version, this.NodeId, this.NodeName);
        }

        #endregion Public Methods
    }
}
