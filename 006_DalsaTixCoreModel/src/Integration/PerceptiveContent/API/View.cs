/*
 * Newtonsoft.Json shapes for views on the content server: the view list with each view's category
 * and columns, the parameters of a view run, and its results as rows of column id and value pairs.
 */
#pragma warning disable 1591
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    public class Views
    {
        [JsonProperty("views")]
        public List<View> ViewCollection { get; set; }
    }

    public class View
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("category")]
        public ViewCategory Category { get; set; }

        [JsonProperty("columns")]
        public List<ViewColumn> Columns { get; set; }
    }

    public class ViewColumn
    {
        [JsonProperty("columnId")]
        public string ColumnId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// What a view run is asked for: the VSL filter text and the columns to return.
    /// </summary>
    public class ViewParameters
    {
        /// <summary>
        /// ColumnSelectors starts as an empty list, so selectors can be added straight away;
        /// VslText stays null until it is set.
        /// </summary>
        public ViewParameters()
        {
            this.ColumnSelectors = new List<ViewColumnSelector>();
        }

        [JsonProperty("vslText")]
        public string VslText { get; set; }

        [JsonProperty("columnSelectors")]
        public List<ViewColumnSelector> ColumnSelectors { get; set; }
    }

    public class ViewColumnSelector
    {
        [JsonProperty("id")]
        public string Id { get; set; }
    }

    public class ViewResults
    {
        [JsonProperty("resultRows")]
        public List<ViewResultRow> ResultRows { get; set; }
    }

    public class ViewResultRow
    {
        [JsonProperty("fields")]
        public List<ViewResultField> Fields { get; set; }
    }

    /// <summary>
    /// Each field names its column by ColumnId next to its value, so values can be matched to
    /// columns by id.
    /// </summary>
    public class ViewResultField
    {
        [JsonProperty("columnId")]
        public string ColumnId { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
