/*
 * Defines three serializable user identity shapes: a two-field identity, an identity with a
 * password, and a fuller identity with logon flags and an authentication provider. Each class
 * keeps private fields behind plain properties and sets its defaults in an Initialize method.
 * Initialize is called from both the constructor and an OnDeserializing hook, because the data
 * contract serializer does not run constructors. UserIdentityWithPassword turns into UserIdentity
 * through ConvertToUserIdentity, which drops the password. The ToString overrides format with the
 * invariant culture, so their output does not vary by locale.
 */
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Users
{
    [DataContract]
    public class UserIdentity2
    {
        private string userId;
        private LogOnProtocol logOnProtocol;
        public UserIdentity2()
        {
            Initialize();
        }
        [DataMember]
        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        [DataMember]
        public LogOnProtocol LogOnProtocol
        {
            get { return logOnProtocol; }
            set { logOnProtocol = value; }
        }

        /// <summary>
        /// Formats as, for example, "UserId:abc, LogOnProtocol:Push", with the enum written as its
        /// name under the invariant culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "UserId:{0}, LogOnProtocol:{1}", UserId,
                Convert.ToString(LogOnProtocol, CultureInfo.InvariantCulture));
        }

        private void Initialize()
        {
            this.userId = string.Empty;
            this.logOnProtocol = LogOnProtocol.Push;
        }
        /// <summary>
        /// Runs before any member is read, so a payload missing UserId or LogOnProtocol leaves an
        /// empty string and Push rather than null and the enum default.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }

    [DataContract]
    public class UserIdentityWithPassword
    {
        private string userId;
        private LogOnProtocol logOnProtocol;
        private bool unconditionalLogOn;
        private bool validUser;
        private string password;

        public UserIdentityWithPassword()
        {
            Initialize();
        }
        [DataMember]
        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        [DataMember]
        public LogOnProtocol LogOnProtocol
        {
            get { return logOnProtocol; }
            set { logOnProtocol = value; }
        }
        [DataMember]
        public bool UnconditionalLogOn
        {
            get { return unconditionalLogOn; }
            set { unconditionalLogOn = value; }
        }
        [DataMember]
        public bool ValidUser
        {
            get { return validUser; }
            set { validUser = value; }
        }
        [DataMember]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        /// <summary>
        /// This method is used to convert to the user identity with out password
        /// </summary>
        public UserIdentity ConvertToUserIdentity()
        {
            // Copies the four shared fields. Password is not carried over, and
            // AuthenticationProvider is not set, so it keeps the new object's field default.
            UserIdentity userIdentity = new UserIdentity()
            {
                UserId = this.userId,
                LogOnProtocol = this.logOnProtocol,
                UnconditionalLogOn = this.unconditionalLogOn,
                ValidUser = this.validUser
            };
            return userIdentity;

        }

        /// <summary>
        /// New and deserialized instances start as a valid user without unconditional logon, with
        /// an empty id and password, so a payload lacking ValidUser still reads true.
        /// </summary>
        private void Initialize()
        {
            this.userId = string.Empty;
            this.logOnProtocol = LogOnProtocol.Push;
            this.unconditionalLogOn = false;
            this.validUser = true;
            this.password = string.Empty;
        }
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }

    [DataContract]
    public class UserIdentity
    {
        private string userId;
        private LogOnProtocol logOnProtocol;
        private bool unconditionalLogOn;
        private bool validUser;
        private AuthenticationProviderIdentity authenticationProvider;

        public UserIdentity()
        {
            Initialize();
        }
        [DataMember]
        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        [DataMember]
        public LogOnProtocol LogOnProtocol
        {
            get { return logOnProtocol; }
            set { logOnProtocol = value; }
        }
        [DataMember]
        public bool UnconditionalLogOn
        {
            get { return unconditionalLogOn; }
            set { unconditionalLogOn = value; }
        }
        [DataMember]
        public bool ValidUser
        {
            get { return validUser; }
            set { validUser = value; }
        }
        [DataMember]
        public AuthenticationProviderIdentity AuthenticationProvider
        {
            get { return authenticationProvider; }
            set { authenticationProvider = value; }
        }

        public override string ToString()
        {
            // Gives, for example, "UserId:abc, LogOnProtocol:Push, AuthenticationProvider:,
            // UnconditionalLogOn:False, ValidUser:True"; a null AuthenticationProvider becomes an
            // empty string through Convert.ToString.
            return string.Format(CultureInfo.InvariantCulture, "UserId:{0}, LogOnProtocol:{1}, AuthenticationProvider:{2}, UnconditionalLogOn:{3}, ValidUser:{4}",
                this.UserId,
                Convert.ToString(this.LogOnProtocol, CultureInfo.InvariantCulture),
                Convert.ToString(this.AuthenticationProvider, CultureInfo.InvariantCulture),
            this.UnconditionalLogOn, this.ValidUser);
        }

        /// <summary>
        /// Unlike the other fields, authenticationProvider gets no default here and stays at its
        /// field default after construction or deserialization.
        /// </summary>
        private void Initialize()
        {
            this.userId = string.Empty;
            this.logOnProtocol = LogOnProtocol.Push;
            this.unconditionalLogOn = false;
            this.validUser = true;
        }
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
