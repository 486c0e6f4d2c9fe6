using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.Events;


namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// This class is to help create search string for fuzzy search on a database table
    /// </summary>
    public class FuzzySearchStringHelper
    {
        /// <summary>
        /// Update search words for fuzzy search according to fuzzy database configuraion (and ignoring removed characters...)
        /// </summary>
        /// <param name="fuzzyDatabase">fuzzy database</param>
        /// <param name="query">query</param>
        public void UpdateSearchWords(FuzzyDatabase fuzzyDatabase, SearchQuery query)
        {
            if (fuzzyDatabase != null && query != null && query.SearchWords != null)
            {
                StringCollection finalSearchWords = new StringCollection();

                //split word with delimiter and subfield delimiter
                string delimiter = string.Empty;
                // Field delimiters and subfield delimiters are joined into one set, so both split
                // words the same way.
                delimiter = fuzzyDatabase.DelimiterCharacters ?? string.Empty;
                delimiter = delimiter + (fuzzyDatabase.SubfieldDelimiterCharacters ?? string.Empty);
                if (!string.IsNullOrEmpty(delimiter))
                {
                    char[] delimiterCharArray = delimiter.ToCharArray();
                    foreach (var searchWord in query.SearchWords)
                    {
                        SplitSearchTextIntoSearchWords(searchWord, delimiterCharArray, finalSearchWords);
                    }
                }
                else
                {
                    finalSearchWords.AddUniqueRange(query.SearchWords);
                }
                
                //remove removed characters
                if (fuzzyDatabase.RemovedCharacters != null && fuzzyDatabase.RemovedCharacters.Length > 0)
                {
                    // Words left empty or whitespace-only after removal are dropped.
                    finalSearchWords = RemoveIgnorableCharsFromSearchWords(finalSearchWords, fuzzyDatabase.RemovedCharacters);
                }

                //concert search words to lower case
                if (fuzzyDatabase.IgnoreCase)
                {
                    finalSearchWords = ConvertSearchWordsToLowerCase(finalSearchWords);
                }

                //substitute some chars with underlying chars
                finalSearchWords = SubstituteCharsInSearchWords(finalSearchWords);
                
                //substitute from original text in substitution pair to replace text in substitution pair
                finalSearchWords = SubstituteSubstitutionPairsInSearchWords(finalSearchWords, fuzzyDatabase.SubstitutionPairs, fuzzyDatabase.IgnoreCase);

                query.SearchWords = finalSearchWords.ToArray();
            }
        }

        #region private methods
        /// <summary>
        /// Substitute interchangeable chars with non-accentuation chars
        /// </summary>
        /// <param name="finalSearchWords">search words before substitution</param>
        /// <returns>search words after substitution</returns>
        private StringCollection SubstituteCharsInSearchWords(StringCollection finalSearchWords)
        {
            StringCollection substitutedSearchWords = new StringCollection();
            foreach (var searchWord in finalSearchWords)
            {
                StringBuilder sb = new StringBuilder(searchWord);
                sb.Replace("ö", "oe");
                sb.Replace("Ö", "oe");
                sb.Replace("ä", "ae");
                sb.Replace("Ä", "ae");
                sb.Replace("ü", "ue");
                sb.Replace("Ü", "ue");
                sb.Replace("ß", "ss");

                sb.Replace("é", "e");
                sb.Replace("É", "e");
                sb.Replace("è", "e");
                sb.Replace("È", "e");
                sb.Replace("ê", "e");
                sb.Replace("Ê", "e");

                sb.Replace("í", "i");
                sb.Replace("Í", "i");
                sb.Replace("ì", "i");
                sb.Replace("Ì", "i");
                sb.Replace("î", "i");
                sb.Replace("Î", "i");

                sb.Replace("ú", "u");
                sb.Replace("Ú", "u");
                sb.Replace("ù", "u");
                sb.Replace("Ù", "u");
                sb.Replace("û", "u");
                sb.Replace("Û", "u");

                sb.Replace("ó", "o");
                sb.Replace("Ó", "o");
                sb.Replace("ò", "o");
                sb.Replace("Ò", "o");
                sb.Replace("ô", "o");
                sb.Replace("Ô", "o");

                sb.Replace("à", "a");
                sb.Replace("À", "a");
                sb.Replace("á", "a");
                sb.Replace("Á", "a");
                sb.Replace("â", "a");
                sb.Replace("Â", "a");

                sb.Replace("ñ", "n");
                sb.Replace("Ñ", "n");

                sb.Replace("ç", "c");
                sb.Replace("Ç", "c");

                sb.Replace("c̄", "c");
                sb.Replace("C̄", "c");

                sb.Replace("š", "s");
                sb.Replace("Š", "s");

                sb.Replace("ž", "z");
                sb.Replace("Ž", "z");

                // Folding can merge words, for example "Müller" and "Mueller", and only one copy
                // is kept.
                substitutedSearchWords.AddUniqueString(sb.ToString());
            }
            return substitutedSearchWords;
        }

        /// <summary>
        /// Substitute substitution pair, from original search words to replace words
        /// </summary>
        /// <param name="searchWords">search words before substitution</param>
        /// <param name="substitutionPairs">substitution pair</param>
        /// <param name="ignoreCase">ignore case or not</param>
        /// <returns>search words after substitution</returns>
        private StringCollection SubstituteSubstitutionPairsInSearchWords(StringCollection searchWords, List<SubstitutionPair> substitutionPairs, bool ignoreCase)
        {
            StringCollection result = new StringCollection();
            foreach (string searchWord in searchWords)
            {
                // The first matching pair wins, and the word is replaced entirely, never partly.
                // This step may bring back duplicates, since Add does not skip existing words.
                SubstitutionPair substitutionPair = substitutionPairs.FirstOrDefault(x => string.Compare(x.SearchText, searchWord, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0);

                if (substitutionPair != null)
                {
                   result.Add(substitutionPair.ReplaceText);
                }
                else
                {
                    result.Add(searchWord);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Remove ignorable characters from search words
        /// </summary>
        /// <param name="finalSearchWords">Original search words</param>
        /// <param name="removedCharacters">Removed characters </param>
        /// <returns>search words after ignorable chars removed</returns>
        private StringCollection RemoveIgnorableCharsFromSearchWords(StringCollection finalSearchWords, string removedCharacters)
        {
            StringCollection result = new StringCollection();
            foreach (var searchWord in finalSearchWords)
            {
                var resultSearchWord = RemoveIgnorableCharFromSearchWord(searchWord, removedCharacters);

                if (!string.IsNullOrWhiteSpace(resultSearchWord))
                {
                    result.AddUniqueString(resultSearchWord);
                }
            }

            return result;
        }

        /// <summary>
        /// Remove ignorable characters from search word
        /// </summary>
        /// <param name="searchWord">search words before remove</param>
        /// <param name="removedCharacters">ignorable chars</param>
        /// <returns>search word after remove</returns>
        private string RemoveIgnorableCharFromSearchWord(string searchWord, string removedCharacters)
        {
            // The characters are escaped before being placed in a regex character class, so characters
            // such as "]", "\\", "^" or "-" are matched literally.
            string escapedCharacters = Regex.Escape(removedCharacters).Replace("]", @"\]").Replace("-", @"\-");
            return Regex.Replace(searchWord, "[" + escapedCharacters + "]", string.Empty);
        }

        /// <summary>
        /// Convert search wds to lower case
        /// </summary>
        /// <param name="finalSearchWords">serach words before convertion</param>
        /// <returns>converted serach words</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower Invariant is required")]
        private StringCollection ConvertSearchWordsToLowerCase(StringCollection finalSearchWords)
        {
            StringCollection strCollection = new StringCollection();
            foreach (var searchWord in finalSearchWords)
            {
                var resultSearchWord = searchWord;
                if (!string.IsNullOrWhiteSpace(resultSearchWord))
                {
                    // Invariant lower-casing keeps the result independent of the server culture;
                    // blank words are dropped.
                    strCollection.AddUniqueString(resultSearchWord.ToLowerInvariant());
                }
            }

            return strCollection;
        }

        /// <summary>
        /// Split search text into search words using delimiters
        /// </summary>
        /// <param name="searchText">search text to split</param>
        /// <param name="delimiter">delimiter</param>
        /// <param name="finalSearchWords">search words after split</param>
        private void SplitSearchTextIntoSearchWords(string searchText, char[] delimiter, StringCollection finalSearchWords)
        {
            // Null or empty texts add nothing.
            if (searchText != null && searchText.Length > 0)
            {
                finalSearchWords.AddUniqueRange(searchText.Split(delimiter));
            }
        }
        #endregion private methods
    }
}
