/*
 * Names a service profile by a string id and a display name; the other profile classes hold it as
 * their Identity.
 */
namespace DalsaTix.Core.Model.Management
{
    #region Using Directives

    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class ServiceProfileIdentity
    {
        #region Constructors

        public ServiceProfileIdentity()
        {
            Initialize();
        }

        #endregion

        #region Methods and Properties

        /// <summary>
        /// A plain string, so no id format is enforced here and it may be null.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        private void Initialize()
        {
        }

        #endregion
    }
}
