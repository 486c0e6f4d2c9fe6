/*
 * Rebuilds a node's parameter XML into the newer parameter model: it deserializes the input, maps
 * the first four positional entries plus a fixed session-id parameter into five string "in"
 * parameters, and serializes the result. Input with fewer than four entries cannot be converted,
 * since indices 0 to 3 are read directly.
 */
namespace DalsaTix.Core.Upgrade
{
	public class ExchangeServerGetAttachmentsNodeConvertor
	{
		public string GetParameterMappingsXml(string parameterXml)
		{
			DalsaTix.Core.Model.DotNetController.parameters p = UpgradeConstants.DeserializeParameterXml(parameterXml);

			Model.DotNet.ParameterCollection parameterCollection = new Model.DotNet.ParameterCollection();

			// The session parameter takes no input; field, source and value all carry the same
			// system session-id name.
			parameterCollection.Add(AddParameter("in", typeof(System.String).ToString(), "sessionId", "SPP_SYSTEM_SESSION_ID", "SPP_SYSTEM_SESSION_ID", "SPP_SYSTEM_SESSION_ID"));

			parameterCollection.Add(AddParameter("in", typeof(System.String).ToString(), "emailUniqueId", p.param[0].value, p.param[0].source, p.param[0].field));

			parameterCollection.Add(AddParameter("in", typeof(System.String).ToString(), "targetLocation", p.param[1].value, p.param[1].source, p.param[1].field));

			// Only the value of entry 2 is kept; its source is forced to inline and its field
			// emptied.
			parameterCollection.Add(AddParameter("in", typeof(System.String).ToString(), "integrationSiteId", p.param[2].value, "inline", string.Empty));

			parameterCollection.Add(AddParameter("in", typeof(System.String).ToString(), "Agility.Sdk.Model.Server.StringCollection", p.param[3].value, p.param[3].source, p.param[3].field));

			return UpgradeConstants.SerializeParameters(parameterCollection);
		}

		/// <summary>
		/// Fills every property of a new parameter from the arguments, with Selection always false.
		/// </summary>
		protected Model.DotNet.Parameter AddParameter(string direction, string dataType, string name, string value, string source, string field)
		{
			var param = new Model.DotNet.Parameter();
			param.Direction = direction;
			param.DataType = dataType;
			param.Name = name;
			param.Field = field;
			param.Source = source;
			param.Value = value;
			param.Selection = false;
			return param;
		}
	}
}
