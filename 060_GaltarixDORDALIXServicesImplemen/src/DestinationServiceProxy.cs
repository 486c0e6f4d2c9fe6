/*
 * Implements IDestinationService on the client side by forwarding each call to the remote
 * destination service through one WcfClient, built from the endpoint configuration name
 * "DestinationServiceHTTP" and the parent site's scheme, host and port. Every service method opens
 * a channel from that shared client and returns the remote result unchanged. Dispose releases the
 * client and sets it to null, so no service method may be called afterwards.
 */
using System;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.Wcf;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.WCF;
using Galtarix.DORDALIX.DataModel.WCF.Devices;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Utils;

namespace Galtarix.DORDALIX.Services.Implementation
{
    public class DestinationServiceProxy : IDestinationService, IDisposable
    {
        #region Private fields:
        private WcfClient<IDestinationService> _proxy;
        private IGaltarixLogger logger = GaltarixLogger.GetLoggerFor(typeof(DestinationServiceProxy));
        #endregion Private fields

        #region Constructors:
        public DestinationServiceProxy(Uri parentSite, bool usedShortcutToInvokeProxy)
        {
            // Only the scheme, host and port of parentSite reach the client, so any path or query
            // in that Uri is dropped.
            _proxy = new WcfClient<IDestinationService>("DestinationServiceHTTP", 
                parentSite.Scheme, parentSite.Host, parentSite.Port);
        }
        #endregion Constructors

        #region IDestinationSerivce: 
        public ButtonConfigurationResponse GetButtonConfiguration(ButtonConfigurationRequest request)
        {
            // A channel is opened on every call, and the request and response pass through without
            // checks or changes.
            var channel = _proxy.OpenChannel();
            return channel.GetButtonConfiguration(request);
        }

        public ButtonConfigurationResponse GetButtonConfigurationOnValueChange(ButtonOnValueChangeRequest request)
        {
            var channel = _proxy.OpenChannel();
            return channel.GetButtonConfigurationOnValueChange(request);
        }
        public ButtonConfigurationResponse ValidateBeforeSubmit(ButtonOnValueChangeRequest request)
        {
            var channel = _proxy.OpenChannel();
            return channel.ValidateBeforeSubmit(request);
        }

        public FieldValidationResponse ValidateField(FieldValidationRequest request)
        {
            var channel = _proxy.OpenChannel();
            return channel.ValidateField(request);
        }

        public void Dispose()
        {
            // The null check and the reset to null make a second Dispose call do nothing.
            if (_proxy != null)
            {
                _proxy.Dispose();
                _proxy = null;
            }
        }

        public bool Ping()
        {
            var channel = _proxy.OpenChannel();
            return channel.Ping();
        }

        public bool LoginEnabled()
        {
            var channel = _proxy.OpenChannel();
            return channel.LoginEnabled();
        }

        #endregion IDestinationSerivce:
    }
}
