/*
 * Holds the settings for calling a web service: credentials, endpoint address, and flags for WCF
 * and RESTful calls. It is marked both as a data contract and as Serializable. A data contract
 * serializer reads and writes the DataMember properties, while runtime serialization works on the
 * private fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Upgrade
{
    [DataContract]
    [Serializable]
    public class WebServiceSettingsEntity
    {
        private string userName;
		private string password;
		private string endPointURL;
		private bool wcfEnabled;
        private bool restfulWebService;
        /// <summary>
        /// User name and password start as empty strings, while the endpoint stays null and both
        /// flags start false.
        /// </summary>
        public WebServiceSettingsEntity()
		{
			this.userName = string.Empty;
			this.password = string.Empty;
		}
		[DataMember]
		[CLSCompliant(false)]
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}
		[DataMember]
		[CLSCompliant(false)]
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "URL",Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings",Justification = "we need to port Old code as it is, Hence no changes required.")]
		[DataMember]
		[CLSCompliant(false)]
		public string EndPointURL
		{
			get
			{
				return endPointURL;
			}
			set
			{
				endPointURL = value;
			}
		}
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "WCF",Justification = "we need to port Old code as it is, Hence no changes required.")]
		[DataMember]
		[CLSCompliant(false)]
		public bool WCFEnabled
		{
			get
			{
				return wcfEnabled;
			}
			set
			{
				wcfEnabled = value;
			}
		}
        [DataMember]
        [CLSCompliant(false)]
        public bool RestfulWebService
        {
            get
            {
                return restfulWebService;
            }
            set
            {
                restfulWebService= value;
            }
        }
    }
}
