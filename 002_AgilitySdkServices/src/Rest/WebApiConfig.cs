/*
 * Sets up an ASP.NET Web API HttpConfiguration at startup, covering Swagger document generation
 * and UI, controller discovery, routes and JSON-only formatting. Register does all of this in one
 * pass, and the Swagger UI script it injects depends on deployment-mode checks. IsController
 * filters the types handed to the replaced controller type resolver. DescendingAlphabeticComparer
 * sets the order of action groups in the Swagger document.
 */
using DalsaTix.Common.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http.Formatting;
using System.Web.Http;
using Swashbuckle.Application;
using Agility.Common.Validation;

namespace Agility.Sdk.Services.Rest
{
    /// <summary>
    /// Configures the WebApi.
    /// </summary>
    public sealed class WebApiConfig
    {
        /// <summary>
        /// The class holds only static members, so the private constructor keeps it from being
        /// instantiated.
        /// </summary>
        private WebApiConfig() { }

        /// <summary>
        /// Registers the specified <see cref="HttpConfiguration"/>.
        /// </summary>
        /// <param name="config">The <see cref="HttpConfiguration"/>.</param>
        public static void Register(HttpConfiguration config)
        {
            // A null configuration is skipped silently: nothing is registered and no exception is
            // thrown.
            if (config != null)
            {
                //Configure Swagger UI
                config.EnableSwagger((c) =>
                {
                    string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                    // The name comes from the running assembly, so an assembly named Foo resolves
                    // to the base directory plus bin\Foo.XML.
                    string curAssemblyXmlDocumentationFileName =
                        $@"bin\{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name}.XML";
                    string curAssemblyXmlDocumentationFilePath = System.IO.Path.Combine(baseDir,
                        curAssemblyXmlDocumentationFileName);

                    c.SingleApiVersion("v1", "Examplesoft TaldeRo REST API")
                     .Description("To try out the APIs, the Authorization header should be specified with a Session ID or an OAuth access token. Obtain the access token from the token endpoint URL, &lt;TaldeRo&gt;/oauth/token, using the client credentials grant. Get the client credentials from the “TaldeRo OAuth clients” page in the TaldeRo Designer.");
                    c.IncludeXmlComments(curAssemblyXmlDocumentationFilePath);
                    // A second XML file is included so that model types from another assembly also
                    // carry descriptions in the schema.
                    c.IncludeXmlComments(baseDir + @"\bin\Agility.Sdk.Model.xml");
                    c.OperationFilter<SwaggerUIHeaderFilter>();
                    c.SchemaFilter<ApplyModelNameFilter>();
                    c.IgnoreObsoleteActions();
                    c.DocumentFilter<OperationsOrderingFilter>();
                    // Groups are listed in reverse alphabetical order, so a "Users" group appears
                    // before a "Jobs" group.
                    c.OrderActionGroupsBy(new DescendingAlphabeticComparer());
                    c.UseFullTypeNameInSchemaIds();
                })
                .EnableSwaggerUi(c =>
                {
                    // The checks run in order, so cloud OCR mode wins over Azure, and exactly one
                    // of the three scripts is injected.
                    if (ApplicationSettings.IsInCloudOCRMode)
                    {
                        c.InjectJavaScript(typeof(WebApiConfig).Assembly, "Agility.Sdk.Services.OCR.OCRSwagger.js");
                    }
                    else if (ConfigSettings.IsAzure())
                    {
                        c.InjectJavaScript(typeof(WebApiConfig).Assembly, "Agility.Sdk.Services.Rest.TenantSwagger.js");
                    }
                    else
                    {
                        c.InjectJavaScript(typeof(WebApiConfig).Assembly, "Agility.Sdk.Services.Rest.KTASwagger.js");
                    }
                    // Turns off the UI's call to the external Swagger spec validator service.
                    c.DisableValidator();
                    c.DocumentTitle("Examplesoft TaldeRo REST API");
                });

                // The library also holds types that can't be loaded under Mono (their fields are WPF
                // types); they are no controllers.
                config.Services.Replace(typeof(System.Web.Http.Dispatcher.IHttpControllerTypeResolver), new System.Web.Http.Dispatcher.DefaultHttpControllerTypeResolver(IsController));

                // Web API routes
                config.MapHttpAttributeRoutes();

                // Both segments are optional, so LicenseClient, LicenseClient/5 and
                // LicenseClient/5/name all reach the same controller.
                config.Routes.MapHttpRoute("LicenseClientApi", "Services/Sdk/LicenseClient/{licenseId}/{name}",
                    new { controller = "LicenseClient", licenseId = RouteParameter.Optional, name = RouteParameter.Optional });

                config.Routes.MapHttpRoute("TenantApi", "services/sdk/tenants/",
                    new { controller = "Tenant" });

                config.Routes.MapHttpRoute("UserApi", "Services/Sdk/v1/users/",
                    new { controller = "User" });

                config.Routes.MapHttpRoute("JobApi", "Services/Sdk/v1/jobs/",
                    new { controller = "Job" });

                config.Routes.MapHttpRoute("ActivityApi", "Services/sdk/v1/activties",
                    new { controller = "Activities" });

                config.Routes.MapHttpRoute("AgilityApi", "rest/FederatedLogin/{id}",
                    new { id = RouteParameter.Optional });

                var jsonFormatter = new JsonMediaTypeFormatter();
                // Clearing removes the formatter's other default media types, leaving only
                // application/json.
                jsonFormatter.SupportedMediaTypes.Clear();
                System.Net.Http.Headers.MediaTypeHeaderValue jsonHeader = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                jsonFormatter.SupportedMediaTypes.Add(jsonHeader);

                // The default XML and form formatters are dropped, so request bodies are read only
                // as application/json and responses are always JSON whatever the Accept header
                // says.
                config.Formatters.Clear();
                config.Formatters.Add(jsonFormatter);
            }
        }        

        private static bool IsController(Type type)
        {
            try
            {
                // The name must be longer than the suffix, so a type named exactly "Controller" is
                // rejected. The suffix match ignores case, so "UserCONTROLLER" passes.
                return type != null && type.IsClass && type.IsVisible && !type.IsAbstract && typeof(System.Web.Http.Controllers.IHttpController).IsAssignableFrom(type)
                    && type.Name.Length > "Controller".Length && type.Name.EndsWith("Controller", StringComparison.OrdinalIgnoreCase);
            }
            catch (TypeLoadException)
            {
                // Reading members of a type that cannot load throws here, and such a type is
                // treated as a non-controller so discovery carries on.
                return false;
            }
        }
    }

    /// <summary>
    /// Sorts alphabetically in descending order.
    /// </summary>
    public class DescendingAlphabeticComparer : IComparer<string>
    {
        /// <summary>
        /// Compares two strings so that they sort in descending order.
        /// </summary>
        /// <param name="x">The string to compare to y.</param>
        /// <param name="y">The string to compare to x.</param>
        /// <returns>The result of comparing y to x.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.CompareTo(System.String)", Justification = "will see later")]
        public int Compare(string x, string y)
        {
            // Only y goes to the validator. A null x reaches CompareTo, which returns a positive
            // value, so null sorts after every y.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("y", y);
            // Swapping the operands reverses the order: Compare("Jobs", "Users") runs
            // "Users".CompareTo("Jobs"), which is positive, so "Jobs" sorts after "Users". The
            // comparison is culture-sensitive.
            return y.CompareTo(x);
        }
    }
}
