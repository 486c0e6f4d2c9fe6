namespace DalsaTix.Common.Logging
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;

    /// <summary>
    /// Represents the logging messages that will be available for the different operations
    /// </summary>
    public enum LogMessage
    {
        /// <summary>
        /// None.
        /// </summary>
        None,

        /// <summary>
        /// Azure worker entry point message.
        /// </summary>
        AzureWorkerEntryPoint,

        /// <summary>
        /// Exception during run message.
        /// </summary>
        ExceptionDuringRun,

        /// <summary>
        /// Exception during the on start method message.
        /// </summary>
        ExceptionDuringOnStart,

        /// <summary>
        /// Azure web role entry point message.
        /// </summary>
        AzureWebRoleEntryPoint,

        /// <summary>
        /// Retry handler message.
        /// </summary>
        RetryHandler,

        /// <summary>
        /// General message.
        /// </summary>
        GeneralMessage,

        /// <summary>
        /// Logging message when IsValid executes.
        /// </summary>
        IsValidLoggingMessage,

        /// <summary>
        /// Logging message when Format executes.
        /// </summary>
        FormattingLoggingMessage,

        /// <summary>
        /// Logging message when SingleFieldValidation executes.
        /// </summary>
        SingleFieldValidationLoggingMessage,

        /// <summary>
        /// Logging message when MultiFieldValidation executes.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "needed")]
        MultiFieldValidationLoggingMessage,

        /// <summary>
        /// Logging message when a method is invoked.
        /// </summary>
        InvokedMethod,

        /// <summary>
        /// Logging message when a method's input params are being printed.
        /// </summary>
        MethodInputParameters,

        /// <summary>
        /// Logging message when name of the parameter and its value are printed.
        /// </summary>
        ParameterNameAndValue,

        /// <summary>
        /// Logging message when a method has completed.
        /// </summary>
        CompletedMethod,

        /// <summary>
        /// Logging message when a method has completed but exception has occured.
        /// </summary>
        CompletedMethodWithException,

        /// <summary>
        /// Logging message when a method's output is being printed.
        /// </summary>
        MethodOutput,

        /// <summary>
        /// Logging message for the inner exception.
        /// </summary>
        InnerException,

        /// <summary>
        /// Logging message for method's output parameters.
        /// </summary>
        MethodOutputParameters,

        /// <summary>
        /// Logging message for information about the asset container
        /// </summary>
        AssetContainerName,

        /// <summary>
        /// Logging message for information about the blob name
        /// </summary>
        AssetBlobName,

        /// <summary>
        /// Logging message for asset file upload error
        /// </summary>
        AssetFileUploadError,

        /// <summary>
        /// Logging message for asset file export error
        /// </summary>
        AssetFileExportError,

        /// <summary>
        /// Logging message for asset files upload error
        /// </summary>
        AssetFilesUploadError,

        /// <summary>
        /// Logging message for asset files export error
        /// </summary>
        AssetFilesExportError,

        /// <summary>
        /// Logging message for asset file deletion error
        /// </summary>
        AssetFileDeletionError,

        /// <summary>
        /// Logging message for asset container deletion error
        /// </summary>
        AssetContainerDeletionError,

        /// <summary>
        /// Logging message for validated storage account.
        /// </summary>
        ValidateStorageAccount,

        /// <summary>
        /// Logging message when executor process is not found.
        /// </summary>
        ExecutorProcessNotFoundMessage,

        /// <summary>
        /// Logging message when executor process is already found.
        /// </summary>
        ExecutorProcessAlreadyExistsMessage,

        /// <summary>
        /// Logging message when executor process could not make a connection.
        /// </summary>
        ExecutorProcessConnectionFailure,

        /// <summary>
        /// Logging message when there is a failure while executing a message.
        /// </summary>
        ExecutorProcessRuntimeFailure,

        /// <summary>
        /// Logging message when executor process service connection closed
        /// </summary>
        ExecutorServiceConnectionCloseMessage,

        /// <summary>
        /// Logging message when executor process service couldn't not get container size
        /// </summary>
        AzureContainerGetSizeError,

        /// <summary>
        /// Task timed out, resetting the task.
        /// </summary>
        ResetTimedOutActivity,

        /// <summary>
        /// Language installed message.
        /// </summary>
        LanguageInstalledMessage,

        /// <summary>
        /// Default language installed message.
        /// </summary>
        LanguageFallbackMessage,

        /// <summary>
        /// Server default language message.
        /// </summary>
        DefaultServerLanguageMessage,

        /// <summary>
        /// Activity variant validation invalid.
        /// </summary>
        ActivityVariantValidationInvalid,

        /// <summary>
        /// Activity variant validation valid.
        /// </summary>
        ActivityVariantValidationValid,

        /// <summary>
        /// Rules upgraded.
        /// </summary>
        RulesUpgraded,

        /// <summary>
        /// Rules not found.
        /// </summary>
        RulesNotFound,

        /// <summary>
        /// Rules not upgraded.
        /// </summary>
        RulesNotUpgraded,

        /// <summary>
        /// Invalid JWT assertion.
        /// </summary>
        InvalidJWTAssertion,

        /// <summary>
        /// Azure web role before shut down message.
        /// </summary>
        AzureWebRoleBeforeShutDown,

        /// <summary>
        /// Azure web role after shut down message.
        /// </summary>
        AzureWebRoleAfterShutDown,
        ApplicationTrace,
        BlobExportFailed,
        BlobUploadFailed,
        ConnectionErrorGeneric,
        Debug,
        DetailedValidationInfo,
        DocumentValidationFailedForVariant,
        Exception012,
        ExecutorProcessCannotBeAdded,
        ExecutorProcessCannotBeRemoved,
        FieldFormattingExecutionInfo,
        Info002,
        Info003,
        MethodCompletedWithDetails,
        MethodFailedWithDetails,
        MethodFailedWithInnerException,
        MethodInvokedWithDetails,
        MethodParameter,
        MethodReturnValue,
        MultiValidationExecutionInfo,
        OAuthClientAssertionValidationError,
        OnStopCompleted,
        OnStopStarted,
        SecuredMethodExecutionFaultException,
        SecuredMethodExecutionFaultMessageOnly,
        SingleValidationExecutionInfo,
        Start,
        StorageAccountConnectionStringInvalid,
        SystemError,
        UnhandledException,
        VariantHasValidDocument,
    }
}
