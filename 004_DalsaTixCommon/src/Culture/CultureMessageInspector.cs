/*
 * Message inspector used on both sides of a call. On the client it stamps each outgoing request
 * with a culture header. On the service it sets the thread's culture and UI culture from
 * LocalisationHelper before the operation runs. The reply hooks do nothing.
 */
namespace DalsaTix.Common.Culture
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Dispatcher;
    using System.Threading;
    using DalsaTix.Integration.Common.Utilities;

    public class CultureMessageInspector : IClientMessageInspector, IDispatchMessageInspector
    {
        private const string HeaderKey = "culture";

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "ok")]
        public object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            if (request != null)
            {
                // The header is named culture, has an empty namespace and carries the culture's
                // Name, such as en-US; a null request passes through without a header.
                request.Headers.Add(MessageHeader.CreateHeader(HeaderKey, string.Empty, LocalisationHelper.GetCurrentCulture().Name));
            }

            return null;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "culture", Justification = "It is required for debugging purpose")]
        public object AfterReceiveRequest(ref Message request, System.ServiceModel.IClientChannel channel, InstanceContext instanceContext)
        {
            Thread.CurrentThread.CurrentCulture = LocalisationHelper.GetCurrentCulture();
            Thread.CurrentThread.CurrentUICulture = LocalisationHelper.GetCurrentCulture();

            // Returning null means no correlation state reaches BeforeSendReply.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState) { }

        public void BeforeSendReply(ref Message reply, object correlationState) { }
    }
}
