namespace DalsaTix.Core.Capture
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using RestSharp;
    using System.Collections;
    using System.Data;

    public interface IRestQueryExecutor
    {
        /// <summary>
        /// Skip and take are nullable, so callers may omit paging; filtering comes from the JSON
        /// filter, the where group and the access policy.
        /// </summary>
        DataSet ExecuteCoreQuery(string queryType, int? skip, int? take, JObject filter, WhereGroup whereGroup, AccessPolicy policy);

    }

    /// <summary>
    /// Column names with rows kept as an untyped list, for tabular data exchanged as JSON.
    /// </summary>
    public class JSONData
    {
        public string[] columns { get; set; }
        public ArrayList rows { get; set; }
    }

    /// <summary>
    /// A group of where conditions that narrows the rows of a REST core query.
    /// </summary>
    public class WhereGroup
    {
    }

    /// <summary>
    /// The access policy whose rules limit the rows a REST core query may return.
    /// </summary>
    public class AccessPolicy
    {
    }
}
