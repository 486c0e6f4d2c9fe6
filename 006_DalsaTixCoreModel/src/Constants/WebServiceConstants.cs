using System;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants for the web services
    /// </summary>
    public static class WebServiceConstants
    {
        #region Constants

        /// <summary>
        /// In-built web service id
        /// </summary>
        public const string WebServiceDummyId = "201F370CA5164F76ADDD8EEEFF666AF7";

        /// <summary>
        /// Designer WebService proxy folder name
        /// </summary>
        public const string WebServiceProxyFolderName = @"Generated Assemblies\Webservice Proxies";

        /// <summary>
        /// .Net Assemblies folder name
        /// </summary>
        public const string DotNetReferencesFolderName = @"Generated Assemblies\.NET Assemblies";

        /// <summary>
        /// Root Folder
        /// </summary>
        public const string Root = "\\";

        /// <summary>
        /// File Extention
        /// </summary>
        public const string FileExtension = ".dll";

        /// <summary>
        /// The web service encryption unique Id
        /// </summary>
        public const string WebServiceEncryptionId = "901F370CA5764F96ADDB8EEAFF666AF7";

        /// <summary>
        /// The yaml file name
        /// </summary>
        public const string YamlFileName = "YamlData.yaml";

        /// <summary>
        /// Restful Service Class Name
        /// </summary>
        public const string RestfulServiceClassName = "Agility.Sdk.Model.References.WebServices.RestfulService";

        /// <summary>
        /// Restful Service Input Array Class Name
        /// </summary>
        public const string RestfulServiceInputArrayClassName = "Agility.Sdk.Model.References.WebServices.RestfulServiceInput[]";

        /// <summary>
        /// Restful Service Output Class Name
        /// </summary>
        public const string RestfulServiceOutputClassName = "Agility.Sdk.Model.References.WebServices.RestfulServiceOutput";

        /// <summary>
        /// The web service name
        /// </summary>
        public const string WebServiceName = "WebServiceName";

        /// <summary>
        /// The web service id
        /// </summary>
        public const string WebServiceId = "WebServiceId";

        /// <summary>
        /// The restful service output entity
        /// </summary>
        public const string RestfulServiceOutputEntity = "restfulServiceOutputEntity";

        /// <summary>
        /// The web service error code
        /// </summary>
        public const string ErrorCode = "ErrorCode";

        /// <summary>
        /// The roslyn c sharp compiler path
        /// </summary>
        public const string RoslynCSharpCompilerPath = @"roslyn\csc.exe";

        /// <summary>
        /// The web service default timeout period in seconds.
        /// </summary>
        public const int DefaultTimeoutPeriodInSeconds = 100; //Default consumption timeout period

        #endregion
    }
}
