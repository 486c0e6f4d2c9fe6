using DalsaTix.Core.Model.Integration.OCR;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Encapsulated Repository Interface to encapsulate persistence mechanism
    /// </summary>
    public interface IOCRRepository
    {
        /// <summary>
        /// Adds the OCR provider.
        /// </summary>
        /// <param name="OCRProvider">The oCR provider.</param>
        void AddOCRProvider(OCRProvider OCRProvider);

        /// <summary>
        /// Updates the OCR provider.
        /// </summary>
        /// <param name="OCRProvider">The oCR provider.</param>
        void UpdateOCRProvider(OCRProvider OCRProvider);

        /// <summary>
        /// Deletes the OCR provider.
        /// </summary>
        /// <param name="providerIdentity">The provider identity.</param>
        void DeleteOCRProvider(OCRProviderIdentity providerIdentity);

        /// <summary>
        /// Gets the OCR provider.
        /// </summary>
        /// <param name="providerIdentity">The provider identity.</param>
        /// <returns></returns>
        OCRProvider GetOCRProvider(OCRProviderIdentity providerIdentity);

        /// <summary>
        /// Gets the OCR providers.
        /// </summary>
        /// <returns></returns>
        OCRProviderCollection GetOCRProviders();
    }
}
