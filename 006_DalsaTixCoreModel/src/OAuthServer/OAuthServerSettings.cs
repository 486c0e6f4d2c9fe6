/*
 * OAuth client configuration: client credentials, grant type, extra query and post parameters,
 * custom headers, token-request options and resource-owner credentials for the password grant.
 * Several credentials have a companion ...Secret string, and a non-empty ClientSecretSecret or
 * ResourceOwnerNameSecret switches the matching UseExternal property on. No validation or token
 * logic runs here.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Integration.Model;

namespace DalsaTix.Core.Model.OAuthServer
{
    [DataContract]
    public class OAuthServerSettings
    {
        /// <summary>
        /// Both Include flags start true, and the parameter collections and assertion settings
        /// start empty; CustomHeaders and TokenProcess are left null.
        /// </summary>
        public OAuthServerSettings()
        {
            this.AssertionSettings = new OAuthAssertionSettings();
            this.PostParameters = new NameValuePairCollection();
            this.QueryParameters = new NameValuePairCollection();
            this.IncludeRedirectUrlInTokenRequest = true;
            this.IncludeScopeInTokenRequest = true;
        }

        [DataMember]
        public string ClientId { get; set; }

        [DataMember]
        public string ClientSecret { get; set; }

        /// <summary>
        /// Optional on the wire; when it is absent it stays null because DataContractSerializer
        /// skips the constructor, which leaves UseExternalClientSecret false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ClientSecretSecret { get; set; }
        
        [DataMember]
        public bool ClientSecretChanged { get; set; }

        [DataMember]
        public OAuthGrantType GrantType { get; set; }

        [DataMember]
        public NameValuePairCollection QueryParameters { get; set; }

        [DataMember]
        public NameValuePairCollection PostParameters { get; set; }

        [DataMember]
        public bool SupportsRefreshToken { get; set; }

        [DataMember]
        public OAuthAuthenticationMethodType AuthenticationMethodType { get; set; }

        [DataMember]
        public OAuthAssertionSettings AssertionSettings { get; set; }

        [DataMember]
        public ProcessIdentity TokenProcess { get; set; }

        [DataMember]
        public string AuthorizationCodeUrl { get; set; }

        [DataMember]
        public string RedirectUrl { get; set; }

        [DataMember]
        public bool UseState { get; set; }

        [DataMember]
        public bool UsePKCE { get; set; }

        [DataMember]
        public long RefreshTokenValidityDurationInMin { get; set; }

        /// <summary>
        /// Int16 caps this value and TimeoutPeriodInMin at 32767.
        /// </summary>
        [DataMember]
        public Int16 MaxRetryAttempts { get; set; }

        [DataMember]
        public Int16 TimeoutPeriodInMin { get; set; }

        [DataMember]
        public string ResourceOwnerName { get; set; }

        [DataMember(IsRequired = false)]
        public string ResourceOwnerNameSecret { get; set; }

        [DataMember]
        public string ResourceOwnerPassword { get; set; }

        [DataMember(IsRequired = false)]
        public string ResourceOwnerPasswordSecret { get; set; }

        [DataMember]
        public string AccessScope { get; set; }

        [DataMember]
        public bool IncludeScopeInTokenRequest { get; set; }

        [DataMember]
        public bool IncludeRedirectUrlInTokenRequest { get; set; }
        [DataMember]
        public bool UseUrlSafeBase64Encoding { get; set; }
        [DataMember]
        public HttpHeaderCollection CustomHeaders { get; set; }

        public bool UseExternalClientSecret
        {
            get
            {
                // Null or "" gives false; any other string, even " ", gives true, since
                // IsNullOrEmpty does not treat whitespace as empty.
                return string.IsNullOrEmpty(this.ClientSecretSecret) ? false : true;
            }
        }

        /// <summary>
        /// Reads only ResourceOwnerNameSecret; ResourceOwnerPasswordSecret has no effect on this
        /// result.
        /// </summary>
        public bool UseExternalROPCCredentials // Resource Owner + Password Credentials grant (ROPC) 
        {
            get
            {
                return string.IsNullOrEmpty(this.ResourceOwnerNameSecret) ? false : true;
            }
        }
    }
}
