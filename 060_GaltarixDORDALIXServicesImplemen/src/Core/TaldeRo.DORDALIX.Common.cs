namespace Galtarix.TaldeRo.DORDALIX.Common
{
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.Common.Utils.Xml;

    /// <summary>
    /// The document services of the TaldeRo data store, as the device services use them.
    /// </summary>
    public static class DocumentServicesHelper
    {
        /// <summary>
        /// An atomic document service over the configured data store; the caller disposes it.
        /// </summary>
        public static IDocumentServicesAtomic GetDocumentServiceAtomic()
        {
            return DocumentServicesFactory.GetAtomicService(Galtarix.CEBPM.ThinClient.DocumentServices.Configuration.ConfigurationManager.GetInstance());
        }

        /// <summary>
        /// The stored image's identifier as XML (the data contract form), kept with the page.
        /// </summary>
        public static string ToXml(this ImageIdentifier imageIdentifier)
        {
            return XmlSerializerUtil.ToXmlDataContract(imageIdentifier);
        }
    }
}
