/*
 * Wraps a JSON schema string as a single-function collection describing structured output. A null
 * or empty schema gives an empty collection. Otherwise one function named OutputFunction carries
 * the parsed schema as its parameters, and schema text that is not valid JSON makes JObject.Parse
 * throw.
 */
using DalsaTix.Core.Model.Integration.GenerativeAI;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Integration.GenerativeAI
{
    public class FunctionBuilder
    {
        #region Public Methods

        public AIFunctionCollection Build(string jsonSchema)
        {
            AIFunctionCollection aiFunctionCollection = new AIFunctionCollection();

            if (!string.IsNullOrEmpty(jsonSchema))
            {
                AIFunction aiFunction = new AIFunction
                {
                    Name = "OutputFunction",
                    Description = "Output function with JSON schema",
                    Parameters = JObject.Parse(jsonSchema)
                };

                aiFunctionCollection.Add(aiFunction);
            }

            return aiFunctionCollection;
        }

        #endregion Public Methods
    }
}
