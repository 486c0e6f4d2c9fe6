/*
 * Builds the REST collection from a gateway collection, creating one REST DocumentFields2 per
 * source item in source order and delegating each item's field, OCR, classification and page
 * copying to DocumentFields2.ConvertToRestSdk.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
namespace Agility.Sdk.Model.Rest.Capture
{

    /// <summary>
    /// A collection of documentsFields2 (runtimeFields, ReturnedDocumentFields and PageTextOCRs)
    /// </summary>
    [CollectionDataContractAttribute(Name = "DocumentFields2Collection")]
    public class DocumentFields2Collection : BaseCollection<DocumentFields2>
    {
        /// <summary>
        /// Convert from Sdk To Rest 
        /// </summary>
        /// <param name="sdkDocumentFields"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.DocumentFields2Collection sdkDocumentFields)
        {
            ArgumentValidator.ValidateForNotNull("sdkDocumentFields", sdkDocumentFields);

            foreach (Agility.Sdk.Model.Capture.DocumentFields2 documentFields2 in sdkDocumentFields)
            {
                // A new instance per item keeps each document's constructor-created
                // sub-collections separate, since the item conversion adds into them rather than
                // replacing them.
                DocumentFields2 documentFields = new DocumentFields2();
                documentFields.ConvertToRestSdk(documentFields2);
                // Entries are appended without clearing, so converting into a non-empty collection
                // keeps earlier entries; an empty source adds nothing.
                this.Add(documentFields);
            }
        }
    }
}
