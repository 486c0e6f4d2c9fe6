/*
 * Carries a milestone's id and name as a data contract, with both fields starting as empty strings
 * rather than null. Initialize sets them and runs from the constructor and, through the
 * OnDeserializing hook, before each deserialization, since DataContractSerializer skips
 * constructors.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobMilestoneIdentity
    {
        #region Fields
        private string id = String.Empty;
        private string name = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Defult Constructor
        /// </summary>
        public JobMilestoneIdentity()
        {
            Initialize();
        }
        #endregion

        #region Properties

        [DataMember]
        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        [DataMember]
        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        #endregion

        #region Methods

        public override string ToString()
        {
            // The invariant culture keeps the output the same in every locale, for example "Id:7,
            // Name:Review".
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        }

        private void Initialize()
        {
            this.id = string.Empty;
            this.name = string.Empty;
        }

        /// <summary>
        /// Without this hook, members missing from the payload would stay null instead of empty.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
