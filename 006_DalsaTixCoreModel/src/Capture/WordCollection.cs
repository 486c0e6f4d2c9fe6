/*
 * Collects Word models for serialization, and PopulateWords appends a wrapped Word for each
 * thin-client word, in list order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class WordCollection : BaseCollection<Word>
    {
        public void PopulateWords(List<Galtarix.CEBPM.ThinClient.DocumentServices.Word> words)
        {
            // Null input is ignored, and earlier entries remain.
            if (words != null)
            {
                foreach (var word in words)
                {
                    Add(new Word(word));
                }
            }
        }
    }
}
