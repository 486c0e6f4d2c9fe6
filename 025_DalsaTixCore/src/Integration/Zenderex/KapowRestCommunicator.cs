/*
 * Talks to a QuickRPA REST API on a Kapow server to list projects and robots, read robot
 * signatures and run robots. The Kapow-typed operations hand off to the communicator that
 * KapowCommunicatorFactory creates for the REST type. Each QuickRPA method first rejects sites
 * with an OAuth server configured and adds a trailing slash to the site's base URL. It then sends
 * a GET through GetQuickRPARequest, which builds the request with a Basic Authorization header.
 * The JSON reply is mapped into collections by BuildObject and BuildArray, or into data models.
 * Running a robot is a POST to schedule it, then a GET of its result that repeats once a second
 * until the server reports a final status.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Integration.Factories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Kapow;
using DalsaTix.Core.Model.Interfaces.Integration;
using DalsaTix.Core.Model.QuickRPA;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Common.Xml;
using DalsaTix.Scripting.DotNetAssembly;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Integration.Zenderex
{
    /// <summary>
    ///     Exposes a Kapow REST communicator class which allows both UI and services to device methods for Kapow
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public class KapowRestCommunicator : KapowCommunicatorBase, IKapowCommunicator
    {
        /// <summary>
        /// Returns whether the site definition is a valid Kapow Site
        /// </summary>
        /// <param name="site">The Integration Site</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public virtual bool IsValidSite(IntegrationSite site)
        {
            // The result comes entirely from the factory-created REST communicator; this method
            // adds no checks of its own.
            return KapowCommunicatorFactory.CreateCommunicator(KapowCommunicationType.REST).IsValidSite(site);
        }

        /// <summary>
        /// Gets the projects in a Kapow server instance
        /// </summary>
        /// <param name="site">The Integration Site</param>
        /// <returns>List of Projects</returns>
        public virtual KapowProjectIdentityCollection GetProjects(IntegrationSite site)
        {
            // Hands the whole call to the REST communicator from the factory, so this class does
            // not parse the project list for Kapow sites.
            return KapowCommunicatorFactory.CreateCommunicator(KapowCommunicationType.REST).GetProjects(site);
        }

        /// <summary>
        /// Gets the projects in a Kapow server instance
        /// </summary>
        /// <param name="site">The Integration Site</param>
        /// <returns>List of Projects</returns>
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings",
            Justification = "2nd string is just a relative path, not a complete URL")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "projects", Justification = "ok"
        )]
        public virtual RPAProjectIdentityCollection GetQuickRPAProjects(IntegrationSite site)
        {
            // The null check and the OAuth check run before the try block, so their exceptions
            // reach the caller without going through ExceptionHandler.ProcessException.
            ArgumentValidator.ValidateForNotNull(nameof(site), site);
            if (UsesOAuth(site)) throw ExceptionHandler.CreateUserException(ErrorCode.QuickRpaOAuthRequired);
            RPAProjectIdentityCollection projects = new RPAProjectIdentityCollection();

            JToken jsonResult = null;
            try
            {
                if (!site.WebServiceUrl.EndsWith("/", StringComparison.CurrentCulture))
                {
                    site.WebServiceUrl += "/";
                }

                // AbsoluteUri gives the normalized, escaped form of the combined address, which
                // GetQuickRPARequest parses again into a Uri.
                string url = new Uri(site.WebServiceUrl + "api/QuickRPA/Projects").AbsoluteUri;
                NetworkCredential credential = GetManagementConsoleCredentials(site);
                string jsonResponse;
                using (HttpWebResponse response =
                    GetQuickRPARequest(credential, url, HttpVerb.GET, null).GetResponse() as HttpWebResponse)
                {
                    jsonResponse = new StreamReader(response.GetResponseStream()).ReadToEnd();
                }

                // The reply is parsed as a generic JToken because the server may return either an
                // object or an array at the top level.
                jsonResult = JsonConverter.ConvertFromJson<JToken>(jsonResponse, false, false, false);
                // The object and array branches cannot both match. Any other token type, such as a
                // bare string or null, leaves the empty collection created above as the result.
                if (jsonResult.Type == JTokenType.Object)
                {
                    // convert JToken to JObject
                    JObject jsonObject = jsonResult.Value<JObject>();
                    object projectObject = new RPAProjectIdentityCollection();
                    BuildObject(ref projectObject, jsonObject);
                    projects = (RPAProjectIdentityCollection)projectObject;
                }

                // An array is walked element by element. Only object or nested array elements add
                // projects, so a plain array of strings yields no entries.
                if (jsonResult.Type == JTokenType.Array)
                {
                    // convert JToken to JArray
                    JArray jsonArray = jsonResult.Value<JArray>();
                    object projectArray = new RPAProjectIdentityCollection();
                    BuildArray(ref projectArray, jsonArray);
                    projects = (RPAProjectIdentityCollection)projectArray;
                }
            }
            catch (System.Exception ex)
            {
                // ProcessException handles the error first, then the bare throw rethrows the
                // original exception with its stack trace intact.
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return projects;
        }

        /// <summary>
        /// Gets the robots in a Kapow server instance's project
        /// </summary>
        /// <param name="site">The Integration Site</param>
        /// <param name="projectIdentity">The Kapow project</param>
        /// <returns>List of Robots</returns>
        public virtual KapowRobotIdentityCollection GetRobots(IntegrationSite site,
            KapowProjectIdentity projectIdentity)
        {
            // Both the project identity and the site go unchanged to the factory's REST
            // communicator.
            return KapowCommunicatorFactory.CreateCommunicator(KapowCommunicationType.REST).GetRobots(site,
                projectIdentity);
        }

        /// <summary>
        /// Gets the robots in a Kapow server instance's project
        /// </summary>
        /// <param name="site">The Integration Site</param>
        /// <param name="projectIdentity">The Kapow project</param>
        /// <param name="inputTypeName">
        /// An optional parameter to specify an input type name.
        /// If specified, this will return only robots that take the input type in question.
        /// </param>
        /// <returns>List of Robot Summaries</returns>
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings",
            Justification = "2nd string is just a relative path, not a complete URL")]
        public virtual RPARobotSummaryCollection GetQuickRpaRobots(IntegrationSite site,
            RPAProjectIdentity projectIdentity, string inputTypeName)
        {
            ArgumentValidator.ValidateForNotNull(nameof(site), site);
            ArgumentValidator.ValidateForNotNull(nameof(projectIdentity), projectIdentity);
            if (UsesOAuth(site)) throw ExceptionHandler.CreateUserException(ErrorCode.QuickRpaOAuthRequired);

            RPARobotSummaryCollection robots = new RPARobotSummaryCollection();

            JToken jsonResult = null;
            try
            {
                // Same trailing-slash step as in the project listing, so the project name is
                // joined after "api/QuickRPA/Projects/".
                if (!site.WebServiceUrl.EndsWith("/", StringComparison.CurrentCulture))
                {
                    site.WebServiceUrl += "/";
                }

                // The project name is put into the path before AbsoluteUri, so Uri normalization
                // applies to it.
                string url = new Uri(site.WebServiceUrl + "api/QuickRPA/Projects/" + projectIdentity.Name).AbsoluteUri;
                // A null or empty input type name adds no filter. Otherwise the name is appended
                // after normalization and goes into the query text as given, for example
                // "…/Projects/P1?inputTypeName=Order".
                if (!string.IsNullOrEmpty(inputTypeName))
                {
                    url = url + "?inputTypeName=" + inputTypeName;
                }

                NetworkCredential credential = GetManagementConsoleCredentials(site);
                string jsonResponse;
                using (HttpWebResponse response =
                    GetQuickRPARequest(credential, url, HttpVerb.GET, null).GetResponse() as HttpWebResponse)
                {
                    jsonResponse = new StreamReader(response.GetResponseStream()).ReadToEnd();
                }

                // A robot entry is expected as an object that carries robotName and iconData.
                // BuildObject reads those two from the object that holds the first scalar property
                // it meets.
                jsonResult = JsonConverter.ConvertFromJson<JToken>(jsonResponse, false, false, false);
                if (jsonResult.Type == JTokenType.Object)
                {
                    // convert JToken to JObject
                    JObject jsonObject = jsonResult.Value<JObject>();
                    RPARobotSummaryCollection robotCollection = new RPARobotSummaryCollection();
                    object robotObject = robotCollection;
                    BuildObject(ref robotObject, jsonObject);
                    robots = (RPARobotSummaryCollection)robotObject;
                }

                // For a reply such as
                // [{"robotName":"R1","iconData":"…"},{"robotName":"R2","iconData":"…"}], each
                // object adds one summary, giving R1 and R2.
                if (jsonResult.Type == JTokenType.Array)
                {
                    // convert JToken to JArray
                    JArray jsonArray = jsonResult.Value<JArray>();
                    RPARobotSummaryCollection robotCollection = new RPARobotSummaryCollection();
                    object robotObject = robotCollection;
                    BuildArray(ref robotObject, jsonArray);
                    robots = (RPARobotSummaryCollection)robotObject;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return robots;
        }

        /// <summary>
        /// Gets the signature of the robot
        /// </summary>
        /// <param name="site">The Integration Site</param>
        /// <param name="projectIdentity">The Kapow project</param>
        /// <param name="robotIdentity">The Kapow robot</param>
        /// <returns>The Robot Signature</returns>
        public KapowRobotSignature GetRobotSignature(IntegrationSite site, KapowProjectIdentity projectIdentity,
            KapowRobotIdentity robotIdentity)
        {
            // Delegates to the factory's REST communicator. Unlike the QuickRPA variant, it does
            // no OAuth check here.
            return KapowCommunicatorFactory.CreateCommunicator(KapowCommunicationType.REST).GetRobotSignature(site,
                projectIdentity, robotIdentity);
        }

        /// <summary>
        /// Gets the signature of the robot
        /// </summary>
        /// <param name="site">The Integration Site</param>
        /// <param name="projectIdentity">The Kapow project</param>
        /// <param name="robotIdentity">The Kapow robot</param>
        /// <param name="processInputDataObject">The input data type of process data object to be sent to the robot</param>
        /// <param name="multipleItemsReturned">A flag specifying whether the output should enabled for multiple items to be returned</param>
        /// <returns>The Robot Signature</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "inputDataModelJson",
            Justification = "ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "acme", Justification = "ok")]
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings",
            Justification = "2nd string is just a relative path, not a complete URL")]
        public RPARobotSignature GetQuickRpaRobotSignature(IntegrationSite site, RPAProjectIdentity projectIdentity,
            RPARobotIdentity robotIdentity, ProcessDataObjectItem processInputDataObject, bool multipleItemsReturned)
        {
            // The signature object is created before validation. If the server reply has no input
            // or output definition, it is returned with those models left unset.
            RPARobotSignature signature = new RPARobotSignature();

            JToken jsonResult = null;

            ArgumentValidator.ValidateForNotNull(nameof(site), site);
            ArgumentValidator.ValidateForNotNull(nameof(projectIdentity), projectIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(robotIdentity), robotIdentity);
            if (UsesOAuth(site)) throw ExceptionHandler.CreateUserException(ErrorCode.QuickRpaOAuthRequired);

            try
            {
                if (!site.WebServiceUrl.EndsWith("/", StringComparison.CurrentCulture))
                {
                    site.WebServiceUrl += "/";
                }

                // The query starts with multipleItemsInput, and its value is appended next
                // depending on the requested input data filter.
                string url = new Uri(site.WebServiceUrl + "api/QuickRPA/robotSignature?multipleItemsInput=")
                    .AbsoluteUri;
                // Only SummariesOnly sends false; every other ProcessDataObjectItem value sends
                // true.
                if (processInputDataObject == ProcessDataObjectItem.SummariesOnly)
                {
                    url += "false&";
                }
                else
                {
                    url += "true&";
                }

                // bool.ToString gives "True" or "False", so it is lower-cased to match the other
                // flag. For example the URL ends
                // "multipleItemsInput=true&multipleItemsReturned=false&projectName=P1&robotName=R1".
                // The names are appended after the Uri normalization.
                url += "multipleItemsReturned=" + multipleItemsReturned.ToString().ToLowerInvariant()
                                                + "&projectName=" + projectIdentity.Name + "&robotName=" +
                                                robotIdentity.Name;

                NetworkCredential credential = GetManagementConsoleCredentials(site);
                string serviceJsonResult;
                using (HttpWebResponse response =
                    GetQuickRPARequest(credential, url, HttpVerb.GET, null).GetResponse() as HttpWebResponse)
                {
                    serviceJsonResult = new StreamReader(response.GetResponseStream()).ReadToEnd();
                }

                // The reply fields are inputTypeName, inputTypeDefinition, outputTypeName,
                // outputTypeDefinition and description. The two definitions are turned back into
                // JSON text so the DataModelBuilder can treat them as sample JSON.
                DataModelBuilder dataModelBuilder = new DataModelBuilder();
                jsonResult = JsonConverter.ConvertFromJson<JToken>(serviceJsonResult, false, false, false);
                string inputTypeName = Convert.ToString(jsonResult.SelectToken("inputTypeName"),
                    CultureInfo.InvariantCulture);
                string inputDataModelJson = JsonConverter.ConvertToJson(jsonResult.SelectToken("inputTypeDefinition"),
                    false, false, false);
                string outputTypeName = Convert.ToString(jsonResult.SelectToken("outputTypeName"),
                    CultureInfo.InvariantCulture);
                string outputDataModelJson = JsonConverter.ConvertToJson(jsonResult.SelectToken("outputTypeDefinition"),
                    false, false, false);

                signature.Description =
                    Convert.ToString(jsonResult.SelectToken("description"), CultureInfo.InvariantCulture);
                // A definition that serializes to the text null (compared case-insensitively)
                // means no model for that side, so InputDataModel is left unassigned.
                if (!string.Equals(inputDataModelJson, "null", StringComparison.OrdinalIgnoreCase))
                {
                    signature.InputDataModel = dataModelBuilder.CreateFromSampleJSON(inputDataModelJson);
                    // A fresh identifier is the Guid in "N" format, which is 32 hex digits without
                    // hyphens, upper-cased. Each call therefore gives new model ids even for the
                    // same robot.
                    signature.InputDataModel.Identity.Id = Guid.NewGuid().ToString("N").ToUpperInvariant();
                    signature.InputDataModel.Identity.Name = inputTypeName;
                    signature.InputDataModel.Description = "Input Local Data Model";
                }

                if (!string.Equals(outputDataModelJson, "null", StringComparison.OrdinalIgnoreCase))
                {
                    // The output model is built the same way as the input model, named from
                    // outputTypeName.
                    signature.OutputDataModel = dataModelBuilder.CreateFromSampleJSON(outputDataModelJson);
                    signature.OutputDataModel.Identity.Id = Guid.NewGuid().ToString("N").ToUpperInvariant();
                    signature.OutputDataModel.Identity.Name = outputTypeName;
                    signature.OutputDataModel.Description = "Output Local Data Model";
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return signature;
        }

        /// <summary>
        /// Executes a robot on a Kapow server instance with a set of input parameters
        /// </summary>
        /// <param name="site">The Integration Site</param>
        /// <param name="robotIdentity">The Kapow robot</param>
        /// <param name="robotInputCollection">The robot input parameters, as defined by its signature</param>
        /// <returns>The robot output parameters as specified by its signature</returns>
        public KapowRobotOutputCollection ExecuteRobot(IntegrationSite site, KapowRobotIdentity robotIdentity,
            KapowRobotInputCollection robotInputCollection)
        {
            // Hands the site, robot and inputs unchanged to the factory's REST communicator.
            return KapowCommunicatorFactory.CreateCommunicator(KapowCommunicationType.REST).ExecuteRobot(site,
                robotIdentity, robotInputCollection);
        }

        /// <summary>
        /// Executes a robot on a Kapow server instance with a set of input parameters
        /// for the RPA Node
        /// </summary>
        /// <param name="robotSettings">The site, project, robot and input settings of the robot to run</param>
        /// <returns>The robot output value</returns>
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings",
            Justification = "2nd string is just a relative path, not a complete URL")]
        public string ExecuteRPANode(RPARobotSettings robotSettings)
        {
            ArgumentValidator.ValidateForNotNull(nameof(robotSettings), robotSettings);

            // Returns an empty string only if no result is read. Otherwise it is the outputValue
            // text from the final status reply.
            string outputValue = string.Empty;
            string scheduledId = string.Empty;
            RPARobotResult robotResult = new RPARobotResult();
            try
            {
                //Unlock Site
                IntegrationReader reader = new IntegrationReader();

                IntegrationSite integrationLockedSite = new IntegrationSite();
                // The site is reloaded by its identity so the settings and URL used here come from
                // storage, not from the caller.
                integrationLockedSite = reader.GetIntegrationSite(robotSettings.SiteIdentity);
                if (UsesOAuth(integrationLockedSite)) throw ExceptionHandler.CreateUserException(ErrorCode.QuickRpaOAuthRequired);

                // Credentials are fetched from external storage only when both the
                // "UserNameSecret" and "PasswordSecret" settings exist. The settings at positions
                // 9 and 10 must also have values, and the setting at position 0 must be empty, so
                // values already present are not overwritten.
                if (integrationLockedSite.IntegrationSiteSettings.Find(x => x.Name == "UserNameSecret") != null)
                {
                    if (integrationLockedSite.IntegrationSiteSettings.Find(x => x.Name == "PasswordSecret") != null &&
                        !string.IsNullOrEmpty(integrationLockedSite.IntegrationSiteSettings[9].Value) &&
                        !string.IsNullOrEmpty(integrationLockedSite.IntegrationSiteSettings[10].Value) &&
                        string.IsNullOrEmpty(integrationLockedSite.IntegrationSiteSettings[0].Value))
                    {
                        // The settings at positions 9 and 10 are passed to the secure storage
                        // helper. The first returned value goes to position 0 and the second to
                        // position 2, before credentials are built below.
                        StringCollection credentialsFromFileOrCloudVault =
                            new RetrieveSecureStorageHelper().GetTwoValuesFromExternalStorage(
                                integrationLockedSite.IntegrationSiteSettings[9].Value.ToString(),
                                integrationLockedSite.IntegrationSiteSettings[10].Value.ToString()
                            );
                        integrationLockedSite.IntegrationSiteSettings[0].Value =
                            credentialsFromFileOrCloudVault[0];
                        integrationLockedSite.IntegrationSiteSettings[2].Value =
                            credentialsFromFileOrCloudVault[1];
                    }
                }

                // The base URL is given a trailing slash before the scheduling path is appended,
                // as in the other QuickRPA calls.
                if (!integrationLockedSite.WebServiceUrl.EndsWith("/", StringComparison.CurrentCulture))
                {
                    integrationLockedSite.WebServiceUrl += "/";
                }

                // Scheduling is a POST, the only call here that sends a body. GetQuickRPARequest
                // serializes robotSettings into that body.
                string url = new Uri(integrationLockedSite.WebServiceUrl + "api/QuickRPA/ScheduleRobotForExecution")
                    .AbsoluteUri;
                // The credential is built after the secure storage step, so it sees any values
                // written into the settings there. The same credential is reused for the polling
                // requests.
                NetworkCredential credential = GetManagementConsoleCredentials(integrationLockedSite);
                string jsonResponse;

                using (HttpWebResponse response =
                    GetQuickRPARequest(credential, url, HttpVerb.POST, robotSettings).GetResponse() as
                        HttpWebResponse)
                {
                    jsonResponse = new StreamReader(response.GetResponseStream()).ReadToEnd();
                }

                JToken jsonResult = JsonConverter.ConvertFromJson<JToken>(jsonResponse, false, false, false);
                // The scheduledId from the scheduling reply identifies the run in the result URL
                // below. A reply without it fails here and goes to the catch block.
                scheduledId = jsonResult.SelectToken("scheduledId").ToString();

                if (!integrationLockedSite.WebServiceUrl.EndsWith("/", StringComparison.CurrentCulture))
                {
                    integrationLockedSite.WebServiceUrl += "/";
                }

                // For example, scheduledId "42" gives
                // "…/api/QuickRPA/GetRobotResult/42?multipleItemsReturned=" followed by the
                // settings value.
                string webServiceUrl = new Uri(integrationLockedSite.WebServiceUrl + "api/QuickRPA/GetRobotResult/" +
                                               scheduledId + "?multipleItemsReturned=" +
                                               robotSettings.MultipleItemsReturned)
                    .AbsoluteUri;

                // Blocks on the polling task until a final status is reported. The robot result
                // object collects the status and output.
                outputValue = GetRobotResults(robotResult, webServiceUrl, credential).Result;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ProcessException(ex);
                throw;
            }

            return outputValue;
        }

        /// <summary>
        /// Executes a robot on a Kapow server instance with a set of input parameters
        /// </summary>
        /// <param name="site">The Integration Site</param>
        /// <param name="robotIdentity">The Kapow robot</param>
        /// <param name="robotInputCollection">The robot input parameters, as defined by its signature</param>
        /// <param name="queueTimeout">Queue Timeout</param>
        /// <param name="queuePriority">Queue Priority</param>
        /// <param name="kapowRobotSignature">The Output of that Get Signature (For i.e)</param>
        /// <param name="assemblyOutputHandler">The assembly handler for the output</param>
        /// <param name="robotHandler">The robot handler</param>
        /// <param name="controllerHandler">The controller handler</param>
        /// <param name="methodParameters">The method being called</param>
        /// <returns>The robot output parameters as specified by its signature</returns>
        public KapowRobotOutputCollection ExecuteRobot3(IntegrationSite site, KapowRobotIdentity robotIdentity,
            KapowRobotInputCollection robotInputCollection, int queueTimeout, int queuePriority,
            KapowRobotSignature kapowRobotSignature, object assemblyOutputHandler, object robotHandler,
            object controllerHandler, AssemblyMethodParameters methodParameters)
        {
            ArgumentValidator.ValidateForNotNull(nameof(site), site);
            ArgumentValidator.ValidateForNotNull(nameof(robotIdentity), robotIdentity);
            ArgumentValidator.ValidateForNotNull(nameof(robotInputCollection), robotInputCollection);
            ArgumentValidator.ValidateForNotNull(nameof(kapowRobotSignature), kapowRobotSignature);
            ArgumentValidator.ValidateForNotNull(nameof(assemblyOutputHandler), assemblyOutputHandler);
            ArgumentValidator.ValidateForNotNull(nameof(robotHandler), robotHandler);
            ArgumentValidator.ValidateForNotNull(nameof(controllerHandler), controllerHandler);
            ArgumentValidator.ValidateForNotNull(nameof(methodParameters), methodParameters);
            throw new NotImplementedException();
        }

        #region private methods

#pragma warning disable RS0030
        /// <summary>
        /// Builds an HttpWebRequest with JSON content and accept headers and Basic authentication.
        /// For a POST with robot settings it also writes the scheduling body. A body, if any, is
        /// already written to the request stream when this returns, so callers only call
        /// GetResponse.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#",
            Justification = "ok")]
        private HttpWebRequest GetQuickRPARequest(NetworkCredential networkCredential, string requestUrl,
            HttpVerb httpVerb, RPARobotSettings robotSettings)
        {
            // The credential is required because its user name and password are always used for
            // the Authorization header.
            ArgumentValidator.ValidateForNotNull(nameof(networkCredential), networkCredential);
            HttpWebRequest request;
            string jsonBody = string.Empty;

            request = WebRequest.Create(new Uri(requestUrl)) as HttpWebRequest;
            // The verb's enum name becomes the HTTP method, so HttpVerb.GET gives "GET" and
            // HttpVerb.POST gives "POST".
            request.Method = Enum.GetName(typeof(HttpVerb), httpVerb).ToUpperInvariant();
            request.ContentType = "application/json; charset=utf-8";
            request.Accept = "application/json";

            request.Credentials = networkCredential;
            // The header value is "Basic " plus Base64 of ASCII "user:password". For example user
            // "a" and password "b" give "a:b", which encodes to "YTpi".
            byte[] userPassBytes = Encoding.ASCII.GetBytes(networkCredential.UserName + ":" + networkCredential.Password);
            request.Headers.Add("Authorization",
                string.Format(CultureInfo.InvariantCulture, "Basic {0}", Convert.ToBase64String(userPassBytes)));
            // A GET never carries a body, and a POST carries one only when settings are supplied.
            // Every call in this class passes null settings with GET.
            if (httpVerb == HttpVerb.POST && robotSettings != null)
            {
                // An empty input becomes "{}" so that "inputValue" still holds a JSON object. This
                // default is written back onto the caller's settings object.
                if (string.IsNullOrEmpty(robotSettings.InputDataObjectJson))
                {
                    robotSettings.InputDataObjectJson = "{}";
                }

                string processInputItems;
                // SummariesOnly is sent as the description of ProcessDataObjectItem.All. Any other
                // filter sends its own enum description.
                if (robotSettings.InputDataFilter == ProcessDataObjectItem.SummariesOnly)
                {
                    processInputItems = Enums.GetEnumDescription(ProcessDataObjectItem.All);
                }
                else
                {
                    processInputItems = Enums.GetEnumDescription(robotSettings.InputDataFilter);
                }

                // The body is built as text. inputValue is the raw input JSON, not a quoted
                // string. queuePriority is sent as a string and queueTimeout as a number, both
                // taken from ApplicationSettings rather than the settings passed in.
                jsonBody = "{ \"inputValue\": " + robotSettings.InputDataObjectJson + ", \"processInputItems\": \"" +
                           processInputItems
                           + "\", \"projectName\":\"" + robotSettings.ProjectIdentity.Name
                           + "\", \"queuePriority\": \"" + ApplicationSettings.QueuePriority + "\", \"queueTimeout\":" +
                           ApplicationSettings.QueueTimeout.ToString(CultureInfo.InvariantCulture)
                           + ", \"robotName\": \"" + robotSettings.RobotIdentity.Name + "\"}";

                // ContentLength must be the UTF-8 byte count, not the character count. For example
                // "é" is one character but two bytes.
                byte[] bytes = Encoding.UTF8.GetBytes(jsonBody);

                request.ContentLength = bytes.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
            }

            return request;
        }
#pragma warning restore RS0030

        /// <summary>
        /// Building, traversing, and exploring JSON structure in memory
        /// </summary>
        /// <param name="project"></param>
        /// <param name="members"></param>
        private void BuildObject(ref object project, JToken members)
        {
            // Walks the properties of one JSON object into the collection held by project. Nested
            // objects and arrays recurse into the same collection, so nesting depth does not
            // matter. For a project collection, each scalar property value adds one project named
            // by that value. {"name":"A","id":"1"} therefore adds both "A" and "1".
            foreach (JToken memberJToken in members.Children())
            {
                JProperty jProperty = memberJToken as JProperty;
                // The as-cast assumes the children of an object are properties, which holds for a
                // JObject's Children().
                if (jProperty.Value.Type == JTokenType.Object)
                {
                    BuildObject(ref project, jProperty.Value);
                }
                else if (jProperty.Value.Type == JTokenType.Array)
                {
                    BuildArray(ref project, jProperty.Value);
                }
                else
                {
                    if (project is RPAProjectIdentityCollection)
                    {
                        ((RPAProjectIdentityCollection)project).Add(new RPAProjectIdentity
                            { Name = jProperty.Value.ToString() });
                    }

                    // For robots, the first scalar property met adds one summary. It is built from
                    // the robotName and iconData of the object holding that property, so the other
                    // properties of that object add nothing more.
                    if (project is RPARobotSummaryCollection)
                    {
                        ((RPARobotSummaryCollection)project).Add(new RPARobotSummary
                        {
                            RobotIdentity = new RPARobotIdentity
                            {
                                Name = Convert.ToString(jProperty.Parent.SelectToken("robotName"),
                                    CultureInfo.InvariantCulture),
                            },
                            IconAsBase64 = Convert.ToString(jProperty.Parent.SelectToken("iconData"),
                                CultureInfo.InvariantCulture)
                        });
                        // Returning here stops the object's remaining properties from adding
                        // duplicate summaries for the same robot.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The Array Builder for Json Structures
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        private void BuildArray(ref object field, JToken value)
        {
            // Passes each object or nested array element on to the builders. Scalar elements are
            // skipped, so they add nothing to the collection.
            foreach (JToken child in value.Children())
            {
                if (child.Type == JTokenType.Object)
                {
                    BuildObject(ref field, child);
                }
                else if (child.Type == JTokenType.Array)
                {
                    BuildArray(ref field, child);
                }
            }
        }

        /// <summary>
        /// Polls the result URL until IsRobotDone reports a final status, then returns the output
        /// that IsRobotDone stored on result. The loop ends only on a final status or when a
        /// request throws.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#",
            Justification = "ok")]
        private async Task<string> GetRobotResults(RPARobotResult result, string webServiceUrl,
            NetworkCredential networkCredential)
        {
            // Task.Delay takes milliseconds, so 1000 is a one-second pause between status
            // requests.
            int checkResultIneverySeconds = 1000;
            while (!IsRobotDone(result, webServiceUrl, networkCredential))
            {
                await Task.Delay(checkResultIneverySeconds);
            }

            return result.OutputValue;
        }

        /// <summary>
        /// Makes one GET to the result URL and copies the status into result. It returns true only
        /// for a final status, and then also copies outputValue into result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "1#",
            Justification = "ok")]
        private bool IsRobotDone(RPARobotResult result, string webServiceUrl, NetworkCredential networkCredential)
        {
            ArgumentValidator.ValidateForNotNull(nameof(result), result);
            bool isRobotDone = false;

            string jsonResponse;
            using (HttpWebResponse response =
                GetQuickRPARequest(networkCredential, webServiceUrl, HttpVerb.GET, null).GetResponse() as
                    HttpWebResponse)
            {
                jsonResponse = new StreamReader(response.GetResponseStream()).ReadToEnd();
            }

            JToken jsonResult = JsonConverter.ConvertFromJson<JToken>(jsonResponse, false, false, false);
            // The status text is compared in upper case, so "completed" and "COMPLETED" are
            // treated alike.
            result.Status = jsonResult.SelectToken("status").ToString();
            switch (result.Status.ToUpperInvariant())
            {
                // QUEUED and RUNNING leave isRobotDone false, so polling goes on. An unknown
                // status also falls through with false and keeps polling.
                case "QUEUED":
                case "RUNNING":
                    break;
                // Timed-out, cancelled and failed runs end polling the same way as completed ones.
                // Their outputValue is still read and returned to the caller.
                case "TIMED_OUT":
                case "CANCELLED":
                case "COMPLETED":
                case "FAILED":
                    isRobotDone = true;
                    result.OutputValue = jsonResult.SelectToken("outputValue").ToString();
                    break;
            }

            return isRobotDone;
        }

        /// <summary>
        /// A site counts as using OAuth only when an "OAuthServer" setting exists and its value is
        /// non-empty. Every QuickRPA entry point above then refuses the site with
        /// QuickRpaOAuthRequired.
        /// </summary>
        private bool UsesOAuth(IntegrationSite site)
        {
            var setting = site.IntegrationSiteSettings.Find(x => x.Name == "OAuthServer");
            return setting != null && !string.IsNullOrEmpty(setting.Value);
        }

        #endregion
    }
}
