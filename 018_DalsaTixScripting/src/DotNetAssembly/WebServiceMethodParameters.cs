namespace DalsaTix.Scripting.DotNetAssembly
{
    #region Using Namespace
    using System;
    using System.Diagnostics.CodeAnalysis;
    #endregion

    /// <summary>
    /// Wrapper class to transport Webservice method variables
    /// </summary>
    [Serializable]
    [System.Security.SecuritySafeCritical]
    public class WebServiceMethodParameters
    {
        /// <summary>
        /// Gets or Sets the OAuth server
        /// </summary>
        public string OAuthServer { get; set; }

        /// <summary>
        /// Gets or Sets the endpoint URL
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is required as it is")]
        public string EndpointURL { get; set; }

        /// <summary>
        /// Gets or Sets a value indicating whether the job is suspended on error
        /// </summary>
        public bool SuspendJobOnError { get; set; }

        /// <summary>
        /// Gets or Sets the error code parameter entity
        /// </summary>
        public object ErrorCodeParameterEntity { get; set; }

        /// <summary>
        /// Gets or Sets the custom headers
        /// </summary>
        public object CustomHeaders { get; set; }
    }
}
