namespace Agility.Sdk.Model.Rest.Capture
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model;

    /// <summary>
    /// The words of a page's full-text OCR.
    /// </summary>
    [CollectionDataContract(Name = "WordCollection")]
    public class WordCollection : BaseCollection<Word>
    {
        /// <summary>
        /// Appends the REST form of each SDK word.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.WordCollection sdkWords)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkWords", sdkWords);
            foreach (var sdkWord in sdkWords)
            {
                var word = new Word();
                word.ConvertToRestSdk(sdkWord);
                this.Add(word);
            }
        }
    }
}
