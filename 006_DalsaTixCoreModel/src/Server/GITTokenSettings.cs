using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Git access token settings
    /// </summary>
    [DataContract]
    public class GITTokenSettings
    {

        /// <summary>
        /// Access Token
        /// </summary>
        [DataMember]
        public string AccessToken { get; set; }

        /// <summary>
        /// Access Token Expiry Date
        /// </summary>
        [DataMember]
        public DateTime? AccessTokenExpiryDate { get; set; }

        /// <summary>
        /// Refresh Token
        /// </summary>
        [DataMember]
        public string RefreshToken { get; set; }

    }
}
