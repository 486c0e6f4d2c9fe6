/*
 * Carries the settings of one binding: its name, security mode and authentication as free-form
 * strings, plus a typed authentication scheme and an HTTPS flag used for custom bindings.
 */
using System.Net;

namespace Galtarix.TaldeRo.Install.Common
{
    public class BindingEntity
    {
        private string bindingName = null;
        private string securityMode = null;
        private string authentication = null;

        public BindingEntity()
        {
            // Do nothing.
        }

        public string BindingName
        {
            get { return bindingName; }
            set { bindingName = value; }
        }

        public string SecurityMode
        {
            get { return securityMode; }
            set { securityMode = value; }
        }

        public string Authentication
        {
            get { return authentication; }
            set { authentication = value; }
        }
        /// <summary>
        /// AuthenticationSchemes is a flags enum, so several schemes can be combined; left unset it
        /// is 0, which is AuthenticationSchemes.None.
        /// </summary>
        public AuthenticationSchemes CustomBindingAuthenticationScheme { get; set; }

        public bool DoesCustomBindingUseHttpsTransport { get; set; }
    }
}
