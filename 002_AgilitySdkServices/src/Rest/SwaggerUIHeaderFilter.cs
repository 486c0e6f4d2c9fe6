using System.Collections.Generic;
using System.Web.Http.Description;
using Swashbuckle.Swagger;

namespace Agility.Sdk.Services.Rest
{
    /// <summary>
    /// Adds the Authorization header, which carries the session id or OAuth access token, to every
    /// operation of the Swagger document, so that it can be given when the APIs are tried out.
    /// </summary>
    public class SwaggerUIHeaderFilter : IOperationFilter
    {
        public void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription)
        {
            if (operation.parameters == null)
            {
                operation.parameters = new List<Parameter>();
            }

            operation.parameters.Add(new Parameter
            {
                name = "Authorization",
                @in = "header",
                description = "Session ID or OAuth access token",
                required = true,
                type = "string"
            });
        }
    }
}
