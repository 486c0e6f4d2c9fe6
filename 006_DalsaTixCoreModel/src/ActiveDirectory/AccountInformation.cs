namespace DalsaTix.Core.Model.ActiveDirectory
{
    /// <summary>
    /// Brief class holding Account Information
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class AccountInformation
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public AccountInformation()
        {
        }

        /// <summary>
        /// Constructor setting the property values
        /// </summary>
        /// <param name="domain">The domain name of the account</param>
        /// <param name="name">the user name of the account</param>
        /// <param name="userType">the type of account. user or group</param>
        public AccountInformation(string domain, string name, string userType, string errorText)
        {
            // Every argument is stored as given with no checks, so nulls pass straight through.
            DomainName = domain;
            UserName = name;
            // The account type is kept as free text; this class does not enforce user or group.
            AccountType = userType;
            ErrorInfo = errorText;
        }

        /// <summary>
        /// The user name of the user or group
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// The domain name of the user or group
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string DomainName
        {
            get;
            set;
        }

        /// <summary>
        /// Property to specify if the account is a user or group
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string AccountType
        {
            get;
            set;
        }

        /// <summary>
        /// The error information if user/domain is invalid.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string ErrorInfo
        {
            get;
            set;
        }
    }
}
