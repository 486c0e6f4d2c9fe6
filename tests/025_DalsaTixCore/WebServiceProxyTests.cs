/*
 * Generates web service proxies through DotNetController from settings XML and an OpenAPI spec
 * written to a temp file and passed as a file URI. It also validates a spec parsed with NSwag
 * through OpenAPIIntegrator.
 */
using System;
using System.IO;
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core;
using DalsaTix.Core.OpenAPI;
using NSwag;
using Xunit;

namespace Tests.Core
{
    public class WebServiceProxyTests
    {
        /// <summary>
        /// Credentials are empty and WCF and REST are turned off, so only the OpenAPI elements
        /// passed in as extra take effect.
        /// </summary>
        private static string Settings(string extra)
        {
            return "<WebServiceSettingsEntity><UserName></UserName><Password></Password><WcfEnabled>false</WcfEnabled><RestfulWebService>false</RestfulWebService>"
                + extra + "</WebServiceSettingsEntity>";
        }

        /// <summary>
        /// Each call writes a new file under a fresh name; the files are left in the temp folder.
        /// </summary>
        private static string Inline(string content, string extension)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(path, content);
            return new Uri(path).AbsoluteUri;
        }

        [Fact]
        public void AnOpenApiAddressThatAnswersWithAPageInsteadOfJsonIsAUserError()
        {
            string settings = Settings("<OpenAPIEnabled>true</OpenAPIEnabled><OpenAPIServiceSettings><DefinitionType>JSON</DefinitionType><MethodNameGenerationMode>UseOperationID</MethodNameGenerationMode></OpenAPIServiceSettings>");

            // The body is HTML, not JSON, even though the file ends in .json.
            var error = Assert.Throws<UserException>(() => new DotNetController().GenerateWebServiceProxy("Pets", Path.GetTempPath(), Inline("<html><body>Not found</body></html>", ".json"), settings));

            // The error code marks a user error rather than a crash.
            Assert.Equal(ErrorCode.ProxyGenerationFailedbecauseNoValidResponse, error.ErrorCode);
        }

        [Fact]
        public void AProxyAssemblyIsGeneratedFromALocalOpenApiSpec()
        {
            string settings = Settings("<OpenAPIEnabled>true</OpenAPIEnabled><OpenAPIServiceSettings><DefinitionType>JSON</DefinitionType><MethodNameGenerationMode>UseOperationID</MethodNameGenerationMode></OpenAPIServiceSettings>");
            string spec = @"{ ""openapi"": ""3.0.0"", ""info"": { ""title"": ""Pets"", ""version"": ""1"" }, ""paths"": { ""/pets"": { ""get"": { ""operationId"": ""ListPets"",
                ""responses"": { ""200"": { ""description"": ""ok"", ""content"": { ""application/json"": { ""schema"": { ""type"": ""array"", ""items"": { ""type"": ""string"" } } } } } } } } } }";
            // A new empty folder, so the single dll counted below can only be this proxy.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

            var result = new DotNetController().GenerateWebServiceProxy("Pets", folder, Inline(spec, ".json"), settings);

            // The compiler results are expected to render as an empty string for this spec.
            Assert.Equal(string.Empty, result.CompilerResults.ToString());
            Assert.Single(Directory.GetFiles(folder, "*.dll"));
        }

        [Fact]
        public void AGetWithoutAResponseSchemaIsFlaggedAndWildcardStatusCodesAreNormalised()
        {
            // /pets has a 200 response with no content; /pets/{id} answers with the wildcard 2XX
            // and a string schema.
            OpenApiDocument document = OpenApiDocument.FromJsonAsync(@"{ ""openapi"": ""3.0.0"", ""info"": { ""title"": ""Pets"", ""version"": ""1"" }, ""paths"": {
                ""/pets"": { ""get"": { ""operationId"": ""ListPets"", ""responses"": { ""200"": { ""description"": ""ok"" } } } },
                ""/pets/{id}"": { ""get"": { ""operationId"": ""GetPet"", ""parameters"": [ { ""name"": ""id"", ""in"": ""path"", ""required"": true, ""schema"": { ""type"": ""string"" } } ],
                    ""responses"": { ""2XX"": { ""description"": ""ok"", ""content"": { ""application/json"": { ""schema"": { ""type"": ""string"" } } } } } } } } }").GetAwaiter().GetResult();

            OpenAPISpecValidator result = new OpenAPIIntegrator().ValidateAPISpec(document);

            Assert.True(result.IsSchemaAbsentForGetApis);
            // Only the GET with no response schema is listed.
            Assert.Equal(new[] { "/pets" }, result.NoSchemaApis.Cast<string>().ToArray());
            // Validation rewrites the wildcard status 2XX in the document itself, so it reads back
            // as 200.
            Assert.Equal(new[] { "200" }, document.Paths["/pets/{id}"]["get"].Responses.Keys.ToArray());
        }
    }
}
