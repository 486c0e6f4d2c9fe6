#pragma warning disable 1591

namespace DalsaTix.Integration.Common.ErrorHandling {
    
    
    public partial class ErrorStringResources {
        
        public static string DocumentType {
            get {
                return ResourceManager.GetString("DocumentType", resourceCulture);
            }
        }
        
        public static string ExportDocumentReportingFailureInfo {
            get {
                return ResourceManager.GetString("ExportDocumentReportingFailureInfo", resourceCulture);
            }
        }
        
        public static string ExtractionGroup {
            get {
                return ResourceManager.GetString("ExtractionGroup", resourceCulture);
            }
        }
        
        public static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        
        public static string FolderType {
            get {
                return ResourceManager.GetString("FolderType", resourceCulture);
            }
        }
        
        public static string GenerateAPIKeySuccess {
            get {
                return ResourceManager.GetString("GenerateAPIKeySuccess", resourceCulture);
            }
        }
        
        public static string InvalidRuleUnterminatedText {
            get {
                return ResourceManager.GetString("InvalidRuleUnterminatedText", resourceCulture);
            }
        }
        
        public static string InvalidRuntimeFieldInput {
            get {
                return ResourceManager.GetString("InvalidRuntimeFieldInput", resourceCulture);
            }
        }
        
        public static string OAuthClientAccessControlProcessJobCreationFailed {
            get {
                return ResourceManager.GetString("OAuthClientAccessControlProcessJobCreationFailed", resourceCulture);
            }
        }
        
        public static string OAuthClientAlreadyExists {
            get {
                return ResourceManager.GetString("OAuthClientAlreadyExists", resourceCulture);
            }
        }
        
        public static string OAuthClientInvalidClientAssertion {
            get {
                return ResourceManager.GetString("OAuthClientInvalidClientAssertion", resourceCulture);
            }
        }
        
        public static string OAuthClientSharedSecretTooSmall {
            get {
                return ResourceManager.GetString("OAuthClientSharedSecretTooSmall", resourceCulture);
            }
        }
        
        public static string OAuthExternalClientAccessTokenHigherValidity {
            get {
                return ResourceManager.GetString("OAuthExternalClientAccessTokenHigherValidity", resourceCulture);
            }
        }
        
        public static string OAuthExternalClientAlreadyExists {
            get {
                return ResourceManager.GetString("OAuthExternalClientAlreadyExists", resourceCulture);
            }
        }
        
        public static string OAuthExternalClientDoesNotExist {
            get {
                return ResourceManager.GetString("OAuthExternalClientDoesNotExist", resourceCulture);
            }
        }
        
        public static string OAuthInvalidExternalClientAccessToken {
            get {
                return ResourceManager.GetString("OAuthInvalidExternalClientAccessToken", resourceCulture);
            }
        }
        
        public static string OriginalResource {
            get {
                return ResourceManager.GetString("OriginalResource", resourceCulture);
            }
        }
        
        public static string PredictiveModel {
            get {
                return ResourceManager.GetString("PredictiveModel", resourceCulture);
            }
        }
        
        public static string RelayStateCookieNotFound {
            get {
                return ResourceManager.GetString("RelayStateCookieNotFound", resourceCulture);
            }
        }
        
        public static string SpecifiedFieldWithNameOrIdCannotBeFound {
            get {
                return ResourceManager.GetString("SpecifiedFieldWithNameOrIdCannotBeFound", resourceCulture);
            }
        }
    }
}
