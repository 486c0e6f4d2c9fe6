using DalsaTix.Core.Model.Constants;
using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    [DataContract]
    public class FindDocumentsInput
    {
        /// <summary>
        /// Initializes a new instance of the FindDocumentsInput class.
        /// </summary>
        public FindDocumentsInput()
        {
            Fields = new IntegrationDataCollection();
        }

        /// <summary>
        /// Gets or sets the view identity where the documents are queried from.
        /// </summary>
        [DataMember]
        public ViewIdentity ViewIdentity { get; set; }

        /// <summary>
        /// Gets or sets the document type identifier/name where the documents are queried from.
        /// </summary>
        [DataMember]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the query.
        /// </summary>
        [DataMember]
        public string Query { get; set; }

        /// <summary>
        /// Gets or sets the fields containing metadata information to filter.
        /// </summary>
        [DataMember]
        public IntegrationDataCollection Fields { get; set; }

        /// <summary>
        /// Converts viewparameters to Perceptive content specific query
        /// </summary>
        public void ViewParametersToPerceptiveContentModel()
        {
            // Null, empty or whitespace queries are left unchanged and no fields are examined.
            if (!string.IsNullOrWhiteSpace(Query))
            {
                // A null or empty Fields collection skips the bracket rewrite but the prefix strip
                // still runs.
                if (Fields != null && Fields.Count > 0)
                {
                    foreach (var item in Fields)
                    {
                        // Only fields that appear in the query and are in the non-custom property
                        // list are rewritten; other fields keep the prefix until the general strip
                        // below.
                        if (Query.Contains(item.Name) && PerceptiveContentConstants.PerceptiveNonCustomProperties().Contains(item.Name))
                        {
                            // Turns a token such as "perceptivecontent:{{name}}" into "[name]";
                            // the text must contain "}}" or LastIndexOf returns -1 and Substring
                            // throws.
                            var finalString = item.Name.Replace("perceptivecontent:{{", string.Empty);
                            var val = finalString.LastIndexOf("}}", System.StringComparison.OrdinalIgnoreCase);
                            finalString = finalString.Substring(0, val);
                            finalString = "[" + finalString + "]";
                            // Replaces every occurrence of the token, so a field repeated in the
                            // query is rewritten each time.
                            Query = Query.Replace(item.Name, finalString);
                        }
                    }
                }

                //It can be possibleto provide the string before the drawer
                Query = Query.Replace("perceptivecontent:", string.Empty);
                // Null characters become spaces so they cannot reach the repository query.
                Query = Query.Replace("\u0000", " ");
                // Rewrites "<>" to "!=", and must run after the tokens are replaced so text inside
                // them is already gone.
                Query = Query.Replace("<>", "!=");
            }
        }
    }
}
