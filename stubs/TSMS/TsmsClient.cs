// Stand-in for the search and matching server's .NET client (TSMS.Interface.Client / .Common), the remote
// fuzzy database client that 025's capture runtime calls; no registry serves it. Only the members the
// library calls. It reaches no server: connecting fails as it does when no search server answers.
namespace TSMS.Interface.Common
{
    /// <summary>How the words of a query are combined.</summary>
    public enum SearchMode
    {
        Phrase = 0,
        BooleanPhrase = 1,
    }

    /// <summary>How words are matched against the records.</summary>
    public enum MatchingType
    {
        Exact = 0,
        Fuzzy = 1,
    }

    /// <summary>Which map of the database a search runs on.</summary>
    public enum SearchMap
    {
        Disk = 0,
        Cache = 1,
    }
}

namespace TSMS.Interface.Client
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using TSMS.Interface.Common;

    /// <summary>A field filter of a search query.</summary>
    public class FilterItem
    {
        public string FieldName { get; set; }

        public string FilterText { get; set; }
    }

    /// <summary>A search query sent to the server.</summary>
    public class SearchQuery
    {
        private readonly List<string> words = new List<string>();

        public SearchMode SearchMode { get; set; }

        public uint MaximumResults { get; set; }

        public double MinimumThreshold { get; set; }

        public MatchingType MatchingType { get; set; }

        public SearchMap MapType { get; set; }

        public bool HighPriorityRequest { get; set; }

        public List<FilterItem> FilteringItems { get; set; }

        public IList<string> Words
        {
            get { return this.words; }
        }

        public void AddWord(string word)
        {
            this.words.Add(word);
        }
    }

    /// <summary>One record found by a search.</summary>
    public class ResultItem
    {
        public long RecordId { get; set; }

        public float Score { get; set; }
    }

    /// <summary>The records found by a search and the database revision it ran on.</summary>
    public class SearchResult
    {
        public SearchResult()
        {
            this.Results = new List<ResultItem>();
        }

        public List<ResultItem> Results { get; set; }

        public long RevisionNumber { get; set; }
    }

    /// <summary>A search/replace pair of a database.</summary>
    public class SubstitutionPair
    {
        public string SearchText { get; set; }

        public string ReplaceText { get; set; }
    }

    /// <summary>The properties of a database on the server.</summary>
    public class DatabaseProperties
    {
        public DatabaseProperties()
        {
            this.SubstitutionPairs = new List<SubstitutionPair>();
        }

        public string FieldDelimiter { get; set; }

        public string SubFieldDelimiter { get; set; }

        public bool IgnoreCase { get; set; }

        public string IgnoreCharacters { get; set; }

        public List<SubstitutionPair> SubstitutionPairs { get; set; }
    }

    /// <summary>A connection to the search server.</summary>
    public class ClientProxy
    {
        internal ClientProxy()
        {
        }

        public DatabaseProperties GetDatabaseProperties(string databaseName)
        {
            throw NotConnected();
        }

        public SearchResult Search(SearchQuery query, string databaseName)
        {
            throw NotConnected();
        }

        public IEnumerable<string> GetRecordSplitLine(long recordId, string databaseName, long revisionNumber)
        {
            throw NotConnected();
        }

        public void CloseProxy()
        {
        }

        internal static Exception NotConnected()
        {
            return new InvalidOperationException("The search and matching server client is not available.");
        }
    }

    /// <summary>Opens connections to the search server.</summary>
    public static class ConnectionHelper
    {
        /// <summary>Connects to the server at the host and port; no server can be reached here.</summary>
        public static ClientProxy Connect(string hostName, string serviceName, int port, NetworkCredential credentials)
        {
            if (string.IsNullOrEmpty(hostName))
            {
                throw new ArgumentNullException("hostName");
            }

            throw new System.ServiceModel.EndpointNotFoundException(
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "No search and matching server answers at {0}:{1}.", hostName, port));
        }
    }
}
