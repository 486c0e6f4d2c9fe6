using System;
using Swashbuckle.Swagger;

namespace Agility.Sdk.Services.Rest
{
    /// <summary>
    /// Schemas are identified by full type names; their title shows the model's own name.
    /// </summary>
    public class ApplyModelNameFilter : ISchemaFilter
    {
        public void Apply(Schema schema, SchemaRegistry schemaRegistry, Type type)
        {
            schema.title = type.Name;
        }
    }
}
