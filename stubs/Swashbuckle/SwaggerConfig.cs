// Stands in for the Swagger document generator and UI of Swashbuckle for ASP.NET Web API 2
// (Swashbuckle.Core), which no registry serves. EnableSwagger serves a Swagger 2.0 document of
// the Web API actions (their routes, parameters and SwaggerResponse attributes, with the
// configured filters applied) at swagger/docs/{apiVersion}; the UI's scripts and pages can't be
// had, so its settings are only kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using Newtonsoft.Json;
using Swashbuckle.Swagger;
using Swashbuckle.Swagger.Annotations;

namespace Swashbuckle.Swagger
{
    public class Info
    {
        public string version { get; set; }
        public string title { get; set; }
        public string description { get; set; }
    }

    public class Parameter
    {
        public string name { get; set; }
        public string @in { get; set; }
        public string description { get; set; }
        public bool required { get; set; }
        public string type { get; set; }
        public Schema schema { get; set; }
    }

    public class Response
    {
        public string description { get; set; }
        public Schema schema { get; set; }
    }

    public class Schema
    {
        [JsonProperty("$ref")]
        public string @ref { get; set; }
        public string title { get; set; }
        public string type { get; set; }
        public IDictionary<string, Schema> properties { get; set; }
    }

    public class Operation
    {
        public IList<string> tags { get; set; }
        public string operationId { get; set; }
        public string summary { get; set; }
        public IList<Parameter> parameters { get; set; }
        public IDictionary<string, Response> responses { get; set; }
    }

    public class SwaggerDocument
    {
        public string swagger { get; set; }
        public Info info { get; set; }
        public IDictionary<string, IDictionary<string, Operation>> paths { get; set; }
        public IDictionary<string, Schema> definitions { get; set; }
    }

    public class SchemaRegistry
    {
        private readonly bool useFullTypeNames;
        private readonly IList<ISchemaFilter> filters;

        internal SchemaRegistry(bool useFullTypeNames, IList<ISchemaFilter> filters)
        {
            this.useFullTypeNames = useFullTypeNames;
            this.filters = filters;
            Definitions = new SortedDictionary<string, Schema>();
        }

        public IDictionary<string, Schema> Definitions { get; private set; }

        /// <summary>A reference to the schema of the type, which is added to the definitions once.</summary>
        public Schema GetOrRegister(Type type)
        {
            if (type.IsPrimitive || type == typeof(string) || type == typeof(object) || type == typeof(decimal) || type == typeof(DateTime))
            {
                // Every primitive other than bool, and also decimal, maps to "number", and
                // DateTime maps to "string" with no format, where Swashbuckle gives "integer" with
                // int32 or int64 formats and date-time for DateTime.
                return new Schema { type = type == typeof(string) || type == typeof(DateTime) ? "string" : type == typeof(bool) ? "boolean" : type == typeof(object) ? "object" : "number" };
            }

            string id = useFullTypeNames ? type.FullName : type.Name;
            if (!Definitions.ContainsKey(id))
            {
                var schema = new Schema { type = "object", properties = new SortedDictionary<string, Schema>() };
                Definitions[id] = schema;
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Each property's type is its short CLR name, for example "Int32" or "List`1",
                    // rather than a JSON schema type or a $ref as in Swashbuckle, and property
                    // types are not registered in turn.
                    schema.properties[property.Name] = new Schema { type = property.PropertyType.Name };
                }

                foreach (ISchemaFilter filter in filters)
                {
                    filter.Apply(schema, this, type);
                }
            }

            return new Schema { @ref = "#/definitions/" + id };
        }
    }

    public interface IOperationFilter
    {
        void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription);
    }

    public interface ISchemaFilter
    {
        void Apply(Schema schema, SchemaRegistry schemaRegistry, Type type);
    }

    public interface IDocumentFilter
    {
        void Apply(SwaggerDocument swaggerDoc, SchemaRegistry schemaRegistry, IApiExplorer apiExplorer);
    }
}

namespace Swashbuckle.Application
{
    public class InfoBuilder
    {
        private readonly Info info;

        internal InfoBuilder(Info info)
        {
            this.info = info;
        }

        public InfoBuilder Description(string description)
        {
            info.description = description;
            return this;
        }
    }

    public class SwaggerDocsConfig
    {
        internal readonly Info Info = new Info();
        internal readonly List<IOperationFilter> OperationFilters = new List<IOperationFilter>();
        internal readonly List<ISchemaFilter> SchemaFilters = new List<ISchemaFilter>();
        internal readonly List<IDocumentFilter> DocumentFilters = new List<IDocumentFilter>();
        /// <summary>
        /// These paths are only kept and nothing reads them, so summaries come only from the API
        /// explorer's Documentation, unlike Swashbuckle, which fills them from the XML files.
        /// </summary>
        internal readonly List<string> XmlCommentPaths = new List<string>();
        internal bool IgnoreObsolete;
        internal bool FullTypeNames;
        internal IComparer<string> GroupComparer = StringComparer.Ordinal;

        public InfoBuilder SingleApiVersion(string version, string title)
        {
            Info.version = version;
            Info.title = title;
            return new InfoBuilder(Info);
        }

        public void IncludeXmlComments(string filePath) { XmlCommentPaths.Add(filePath); }

        public void OperationFilter<TFilter>() where TFilter : IOperationFilter, new() { OperationFilters.Add(new TFilter()); }

        public void SchemaFilter<TFilter>() where TFilter : ISchemaFilter, new() { SchemaFilters.Add(new TFilter()); }

        public void DocumentFilter<TFilter>() where TFilter : IDocumentFilter, new() { DocumentFilters.Add(new TFilter()); }

        public void IgnoreObsoleteActions() { IgnoreObsolete = true; }

        public void OrderActionGroupsBy(IComparer<string> comparer) { GroupComparer = comparer; }

        public void UseFullTypeNameInSchemaIds() { FullTypeNames = true; }

        /// <summary>The document of the actions that the API explorer describes.</summary>
        internal SwaggerDocument CreateDocument(IApiExplorer apiExplorer)
        {
            var registry = new SchemaRegistry(FullTypeNames, SchemaFilters);
            var paths = new SortedDictionary<string, IDictionary<string, Operation>>();
            var descriptions = apiExplorer.ApiDescriptions
                .Where(d => !(IgnoreObsolete && d.ActionDescriptor.GetCustomAttributes<ObsoleteAttribute>().Any()))
                .OrderBy(d => d.ActionDescriptor.ControllerDescriptor.ControllerName, GroupComparer);
            foreach (ApiDescription description in descriptions)
            {
                string path = "/" + description.RelativePath.Split('?')[0];
                IDictionary<string, Operation> operations;
                if (!paths.TryGetValue(path, out operations))
                {
                    operations = paths[path] = new SortedDictionary<string, Operation>();
                }

                // Every parameter, including path and query ones, gets a schema and no type, where
                // Swashbuckle gives non-body parameters a type. No default 200 response is added
                // when an action has no SwaggerResponse attribute.
                var operation = new Operation
                {
                    tags = new List<string> { description.ActionDescriptor.ControllerDescriptor.ControllerName },
                    operationId = description.ActionDescriptor.ControllerDescriptor.ControllerName + "_" + description.ActionDescriptor.ActionName,
                    summary = description.Documentation,
                    parameters = description.ParameterDescriptions.Select(p => new Parameter
                    {
                        name = p.Name,
                        @in = p.Source == ApiParameterSource.FromBody ? "body" : description.RelativePath.Contains("{" + p.Name + "}") ? "path" : "query",
                        description = p.Documentation,
                        required = !p.ParameterDescriptor.IsOptional,
                        schema = p.ParameterDescriptor.ParameterType == null ? null : registry.GetOrRegister(p.ParameterDescriptor.ParameterType),
                    }).ToList(),
                    responses = new SortedDictionary<string, Response>(),
                };
                foreach (SwaggerResponseAttribute response in description.ActionDescriptor.GetCustomAttributes<SwaggerResponseAttribute>())
                {
                    operation.responses[response.StatusCode.ToString()] = new Response { description = response.Description, schema = response.Type == null ? null : registry.GetOrRegister(response.Type) };
                }

                foreach (IOperationFilter filter in OperationFilters)
                {
                    filter.Apply(operation, registry, description);
                }

                operations[description.HttpMethod.Method.ToLowerInvariant()] = operation;
            }

            var document = new SwaggerDocument { swagger = "2.0", info = Info, paths = paths, definitions = registry.Definitions };
            foreach (IDocumentFilter filter in DocumentFilters)
            {
                filter.Apply(document, registry, apiExplorer);
            }

            return document;
        }
    }

    public class SwaggerUiConfig
    {
        internal readonly List<KeyValuePair<Assembly, string>> JavaScripts = new List<KeyValuePair<Assembly, string>>();
        internal bool ValidatorDisabled;
        internal string Title;

        public void InjectJavaScript(Assembly resourceAssembly, string resourceName) { JavaScripts.Add(new KeyValuePair<Assembly, string>(resourceAssembly, resourceName)); }

        public void DisableValidator() { ValidatorDisabled = true; }

        public void DocumentTitle(string title) { Title = title; }
    }

    public class SwaggerEnabledConfiguration
    {
        /// <summary>
        /// The UI settings are built and then dropped, and no route is mapped, so nothing is served
        /// at swagger/ui, unlike Swashbuckle.
        /// </summary>
        public SwaggerEnabledConfiguration EnableSwaggerUi(Action<SwaggerUiConfig> configure)
        {
            var uiConfig = new SwaggerUiConfig();
            if (configure != null)
            {
                configure(uiConfig);
            }

            return this;
        }
    }

    public static class HttpConfigurationExtensions
    {
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure)
        {
            var docsConfig = new SwaggerDocsConfig();
            if (configure != null)
            {
                configure(docsConfig);
            }

            httpConfig.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null, new SwaggerDocsHandler(httpConfig, docsConfig));
            return new SwaggerEnabledConfiguration();
        }
    }

    internal class SwaggerDocsHandler : HttpMessageHandler
    {
        private readonly HttpConfiguration httpConfig;
        private readonly SwaggerDocsConfig docsConfig;

        public SwaggerDocsHandler(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig)
        {
            this.httpConfig = httpConfig;
            this.docsConfig = docsConfig;
        }

        /// <summary>
        /// The apiVersion route value is ignored, so any version gets the document, which is built
        /// anew on each request, where Swashbuckle answers an unknown version with 404.
        /// </summary>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            SwaggerDocument document = docsConfig.CreateDocument(httpConfig.Services.GetApiExplorer());
            string json = JsonConvert.SerializeObject(document, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(json, Encoding.UTF8, "application/json") });
        }
    }
}
