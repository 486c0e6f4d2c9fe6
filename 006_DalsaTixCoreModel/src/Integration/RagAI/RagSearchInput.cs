using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// RAG Search Input.
    /// </summary>
    [DataContract]
    public class RagSearchInput
    {
        /// <summary>
        /// Gets or sets Settings.
        /// </summary>
        [DataMember]
        public RagSearchSettings Settings { get; set; }

        /// <summary>
        /// Gets or sets the query text.
        /// </summary>
        [DataMember]
        public string QueryText { get; set; }

        /// <summary>
        /// Gets or sets the query rule.
        /// </summary>
        [DataMember]
        public Rule Query { get; set; }

        /// <summary>
        /// Gets or sets the input variables.
        /// </summary>
        [DataMember]
        public VariableCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the output should be based on the AddSearchResultFields configuration.
        /// </summary>
        [DataMember]
        public bool ReturnSearchResultJson { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the output should be based on the Response Profile configuration.
        /// </summary>
        [DataMember]
        public bool UseResponseProfile { get; set; }

        /// <summary>
        /// Gets or sets ResponseProfile.
        /// </summary>
        [DataMember]
        public string ResponseProfile { get; set; }

        /// <summary>
        /// Gets or sets the MCP server IDs.
        /// </summary>
        [DataMember]
        public StringCollection MCPServerIDs { get; set; }
    }
}
