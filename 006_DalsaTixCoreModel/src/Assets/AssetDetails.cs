/*
 * Wraps an asset for a WCF message contract. The session id, locale, overwrite flag and Asset
 * metadata travel as message headers, while the content stream is the message body. Disposing the
 * wrapper closes that stream.
 */
namespace DalsaTix.Core.Model.Assets
{
    #region namespaces

    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    #endregion

    [MessageContract]
    public class AssetDetails : IDisposable
    {
        public AssetDetails()
        {
            Initialize();
        }

        #region Message Contract Headers

        [MessageHeader]
        public string SessionId { get; set; }

        /// <summary>
        /// As the only body member, the stream is the message body itself, so every other value has
        /// to travel in a header.
        /// </summary>
        [MessageBodyMember]
        public Stream AssetDataStream { get; set; }

        [MessageHeader]
        public Asset Asset { get; set; }

        [MessageHeader]
        public bool OverwriteAsset { get; set; }

        #endregion

        [MessageHeader]
        public string Locale { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Closing the stream and then clearing the reference turns a second Dispose call into
            // a no-op.
            if (disposing && this.AssetDataStream != null)
            {
                AssetDataStream.Close();
                this.AssetDataStream = null;
            }			
        }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
