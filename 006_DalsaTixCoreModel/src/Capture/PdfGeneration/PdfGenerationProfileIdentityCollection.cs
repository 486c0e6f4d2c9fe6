/*
 * Collection of PDF generation profile identities with merge helpers that add an identity only
 * when none already in the collection has the same Id. AddUniqueData merges a whole collection
 * after passing the argument to ArgumentValidator.ValidateForNotNull. AddUnique adds one identity
 * and does no argument check.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;


namespace DalsaTix.Core.Model.Capture.PdfGeneration
{
    /// <summary>
    /// PdfGenerationProfileIdentityCollection
    /// </summary>
    [CollectionDataContract]
    public class PdfGenerationProfileIdentityCollection : BaseCollection<PdfGenerationProfileIdentity>
    {
        /// <summary>
        /// AddUniqueData
        /// </summary>
        /// <param name="pdfGenerationProfileIdentityCollection">pdfGenerationProfileIdentityCollection</param>
        public void AddUniqueData(PdfGenerationProfileIdentityCollection pdfGenerationProfileIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("pdfGenerationProfileIdentityCollection", pdfGenerationProfileIdentityCollection);

            foreach (PdfGenerationProfileIdentity pdfGenerationProfileIdentity in pdfGenerationProfileIdentityCollection)
            {
                PdfGenerationProfileIdentity matchPdfGenerationProfileIdentity = this.Find(delegate(PdfGenerationProfileIdentity ep)
                {
                    // Id is a String compared with ==, which is ordinal and case-sensitive, so
                    // "ab" and "AB" count as different. PdfGenerationProfileCollection.Find, by
                    // contrast, ignores case.
                    return ep.Id == pdfGenerationProfileIdentity.Id;

                });

                // Adding inside the loop means duplicates within the input are dropped as well.
                // For example, the input X, X merged into an empty collection adds one X.
                if (matchPdfGenerationProfileIdentity == null)
                {
                    this.Add(pdfGenerationProfileIdentity);
                }
            }
        }

        /// <summary>
        /// AddUnique
        /// </summary>
        /// <param name="pdfGenerationProfileIdentity">pdfGenerationProfileIdentity</param>
        public void AddUnique(PdfGenerationProfileIdentity pdfGenerationProfileIdentity)
        {
            PdfGenerationProfileIdentity matchPdfGenerationProfileIdentity = this.Find(delegate(PdfGenerationProfileIdentity x)
            {
                // This uses the same case-sensitive Id match as AddUniqueData, so both methods
                // agree on what counts as a duplicate.
                return x.Id == pdfGenerationProfileIdentity.Id;
            });

            if (matchPdfGenerationProfileIdentity == null)
            {
                this.Add(pdfGenerationProfileIdentity);
            }
        }
    }
}
