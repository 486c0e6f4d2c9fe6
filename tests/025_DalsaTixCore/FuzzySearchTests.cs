/*
 * Checks that FuzzySearchStringHelper.UpdateSearchWords rewrites a query's words in place, using
 * the database's delimiters, removed characters, case folding and substitution pairs.
 */
using System.Collections.Generic;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model.Forms.Events;
using Xunit;

namespace Tests.Core
{
    public class FuzzySearchTests
    {
        [Fact]
        public void SearchWordsAreSplitCleanedFoldedAndSubstituted()
        {
            var database = new FuzzyDatabase
            {
                DelimiterCharacters = ",",
                SubfieldDelimiterCharacters = " ",
                RemovedCharacters = "-",
                IgnoreCase = true,
                SubstitutionPairs = new List<SubstitutionPair> { new SubstitutionPair("BERLIN", "BER") },
            };
            var query = new SearchQuery { SearchWords = new[] { "Müller-Straße Berlin,berlin" } };

            new FuzzySearchStringHelper().UpdateSearchWords(database, query);

            // The comma splits entries, the space splits subfields and '-' is dropped. The umlaut
            // and ß fold to ue and ss. Both spellings of Berlin become BER and appear only once.
            Assert.Equal(new[] { "muellerstrasse", "BER" }, query.SearchWords);
        }
    }
}
