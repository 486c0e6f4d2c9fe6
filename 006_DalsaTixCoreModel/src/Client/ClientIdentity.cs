/*
 * Describes who a client is and which platform it runs on, for data-contract serialization.
 * Initialize runs from the constructor and before deserialization, and gives both user identity
 * objects non-null empty values. ToString renders all four members on one invariant-culture line.
 */
namespace DalsaTix.Core.Model.Client
{
    #region namespaces

    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Users;

    #endregion

    [DataContract]
    public class ClientIdentity
    {
        public ClientIdentity()
        {
            this.Initialize();
        }

        #region Data Members

        [DataMember]
        public UserIdentity UserIdentity { get; set; }

        [DataMember]
        public UserIdentityWithPassword UserIdentityWithPassword { get; set; }

        [DataMember]
        public ClientPlatform ClientPlatform { get; set; }

        [DataMember]
        public bool CheckForSecureSession { get; set; }

        #endregion

        public override string ToString()
        {
            // Convert.ToString returns an empty string for a null member, so a cleared identity
            // prints as "UserIdentity:, ..." instead of throwing. The bool prints as True or
            // False, so the line might end "CheckForSecureSession:False".
            return string.Format(
                CultureInfo.InvariantCulture,
                "UserIdentity:{0}, UserIdentityWithPassword:{1}, ClientPlatform:{2}, CheckForSecureSession:{3}",
                Convert.ToString(this.UserIdentity, CultureInfo.InvariantCulture),
                Convert.ToString(this.UserIdentityWithPassword, CultureInfo.InvariantCulture),
                Convert.ToString(this.ClientPlatform, CultureInfo.InvariantCulture),
                this.CheckForSecureSession);
        }

        private void Initialize()
        {
            this.UserIdentity = new UserIdentity();
            this.UserIdentityWithPassword = new UserIdentityWithPassword();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
