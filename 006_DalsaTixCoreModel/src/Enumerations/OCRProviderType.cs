/*
 * OCR provider identifiers with explicit values 0 to 5, so reordering the members keeps their
 * numbers.
 */
namespace DalsaTix.Core.Model.Enumerations
{    
    public enum OCRProviderType
    {
        OmniPage = 0,
        AzureAI = 1,
        Clarity = 2,
        TungstenAI = 3,
        TaldeRo = 4,
        Vreader = 5,
    }
}
