namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Rules;
    using Agility.Sdk.Model.Variables;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.GenerativeAI;

    using SdkActivities = Agility.Sdk.Model.Activities;

    /// <summary>
    /// Represents a custom llm provider setting.
    /// </summary>
    [DataContract(Name = "CustomLLMProviderSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomLLMProviderSettings : AIProviderSettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings>
    {
        [DataMember(Name = "Process", Order = 0, IsRequired = false)]
        public ProcessIdentity Process { get; set; }

        [DataMember(Name = "CustomService", Order = 1, IsRequired = false)]
        public CustomServiceIdentity CustomService { get; set; }

        /// <summary>
        /// Converts an SDK model object to a corresponding core model object.
        /// </summary>
        /// <returns>The converted object.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "DalsaTix.Core.Model.Integration.GenerativeAI.CustomLLMProviderSettings", Justification = "This is as designed")]
        public override DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings customLLMObject = new DalsaTix.Core.Model.Integration.GenerativeAI.CustomLLMProviderSettings();
            DalsaTix.Core.Model.Integration.GenerativeAI.CustomLLMProviderSettings customLLMProviderSettings = new DalsaTix.Core.Model.Integration.GenerativeAI.CustomLLMProviderSettings();

            // The instance passed to the base converter is a core CustomLLMProviderSettings. The
            // cast of the result therefore holds as long as the base fills and returns the object
            // it received.
            customLLMProviderSettings = (DalsaTix.Core.Model.Integration.GenerativeAI.CustomLLMProviderSettings)base.ConvertToCoreModel(customLLMObject);

            // Null identities stay unset on the core object instead of being converted to empty
            // ones.
            if (this.Process != null)
            {
                customLLMProviderSettings.Process = this.Process.ConvertToCoreModel();
            }

            if (this.CustomService != null)
            {
                customLLMProviderSettings.CustomService = this.CustomService.ConvertToCoreModel();
            }

            return customLLMProviderSettings;
        }

        /// <summary>
        /// Converts a core model object into an SDK model representation.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Base provider fields are copied first, and the subtype's identities are added on
            // top.
            base.ConvertFromCoreModel(coreModelObject);

            // The core object must be a core CustomLLMProviderSettings, because the result of this
            // as-cast is read directly below.
            var settings = coreModelObject as DalsaTix.Core.Model.Integration.GenerativeAI.CustomLLMProviderSettings;

            if (settings.Process != null)
            {
                // A fresh identity is created only when the core side has one, so a null core
                // value leaves any existing SDK value in place.
                this.Process = new ProcessIdentity();
                this.Process.ConvertFromCoreModel(settings.Process);
            }

            if (settings.CustomService != null)
            {
                this.CustomService = new CustomServiceIdentity();
                this.CustomService.ConvertFromCoreModel(settings.CustomService);
            }
        }
    }

    /// <summary>
    /// Contains the output data.
    /// </summary>
    [DataContract(Name = "GenerativeAIOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GenerativeAIOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIOutput>
    {
        /// <summary>
        /// Every instance starts with non-null strings, an empty debug info and an empty variable
        /// collection. Instances built by DataContractSerializer skip this constructor and only get
        /// the members present in the message.
        /// </summary>
        public GenerativeAIOutput()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or set response value.
        /// </summary>
        [DataMember(Name = "Response", Order = 1, IsRequired = false)]
        public object Response { get; set; }

        /// <summary>
        /// Gets or set status code.
        /// </summary>
        [DataMember(Name = "StatusCode", Order = 2, IsRequired = false)]
        public short StatusCode { get; set; }

        /// <summary>
        /// Gets or set error message.
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or set execution result.
        /// </summary>
        [DataMember(Name = "ExecutionFailed", Order = 4, IsRequired = false)]
        public bool ExecutionFailed { get; set; }

        /// <summary>
        /// Gets or sets the debug output information.
        /// </summary>
        [DataMember(Name = "GenerativeAIDebugInfo", Order = 5, IsRequired = false)]
        public GenerativeAIDebugInfo GenerativeAIDebugInfo { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        [DataMember(Name = "ErrorCode", Order = 6, IsRequired = false)]
        public int ErrorCode { get; set; }

        /// <summary>
        /// Gets or set removed item count.
        /// </summary>
        [DataMember(Name = "RemovedItemCount", Order = 7, IsRequired = false)]
        public short RemovedItemCount { get; set; }

        /// <summary>
        /// Gets or set output variables.
        /// </summary>
        [DataMember(Name = "AgentOutputVariables", Order = 8, IsRequired = false)]
        public OutputVariableCollection AgentOutputVariables { get; set; }

        /// <summary>
        /// Gets or set the result id.
        /// </summary>
        [DataMember(Name = "ResultId", Order = 9, IsRequired = false)]
        public string ResultId { get; set; }

        /// <summary>
        /// Gets or set the poll interval in milliseconds.
        /// </summary>
        [DataMember(Name = "PromptResultPollIntervalInMilliseconds", Order = 10, IsRequired = false)]
        public int PromptResultPollIntervalInMilliseconds { get; set; }

        /// <summary>
        /// Allows to store custom information when the type is marked as Serializable.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIOutput ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIOutput();
            coreModel.Response = this.Response;
            coreModel.StatusCode = this.StatusCode;
            coreModel.ErrorMessage = this.ErrorMessage;
            coreModel.ExecutionFailed = this.ExecutionFailed;
            coreModel.RemovedItemCount = this.RemovedItemCount;
            coreModel.ErrorCode = this.ErrorCode == 0 ? (DalsaTix.Common.ErrorHandling.ErrorCode?)null : (DalsaTix.Common.ErrorHandling.ErrorCode)this.ErrorCode;
            // Assumes GenerativeAIDebugInfo is not null. The constructor sets it, but
            // DataContractSerializer does not run constructors, so a deserialised instance without
            // this member reaches here with null.
            coreModel.GenerativeAIDebugInfo = this.GenerativeAIDebugInfo.ConvertToCoreModel();

            // A null collection leaves the core property unset, while an empty one is still
            // converted.
            if (AgentOutputVariables != null)
            {
                coreModel.AgentOutputVariables = this.AgentOutputVariables.ConvertToVariableCoreModel();
            }

            coreModel.ResultId = this.ResultId;
            coreModel.PromptResultPollIntervalInMilliseconds = this.PromptResultPollIntervalInMilliseconds;

            return coreModel;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIOutput coreModelObject)
        {
            // A null core object leaves this instance unchanged.
            if (coreModelObject != null)
            {
                this.Response = coreModelObject.Response;
                this.StatusCode = coreModelObject.StatusCode;
                this.ErrorMessage = coreModelObject.ErrorMessage;
                this.ExecutionFailed = coreModelObject.ExecutionFailed;
                this.RemovedItemCount = coreModelObject.RemovedItemCount;

                // ErrorCode is nullable on the core side. When it has no value, the current value
                // is kept, which is 0 after construction.
                if (coreModelObject.ErrorCode.HasValue)
                {
                    this.ErrorCode = (int)coreModelObject.ErrorCode.Value;
                }

                this.GenerativeAIDebugInfo = new GenerativeAIDebugInfo();
                // The core object must carry a non-null GenerativeAIDebugInfo, because the
                // converter called here validates its argument for null.
                this.GenerativeAIDebugInfo.ConvertFromCoreModel(coreModelObject.GenerativeAIDebugInfo);

                // Null or empty core collections keep whatever AgentOutputVariables already holds,
                // which is usually the empty collection from construction.
                if (coreModelObject.AgentOutputVariables != null && coreModelObject.AgentOutputVariables.Count > 0)
                {
                    this.AgentOutputVariables = new OutputVariableCollection();
                    this.AgentOutputVariables.ConvertFromVariableCoreModel(coreModelObject.AgentOutputVariables);
                }

                this.ResultId = coreModelObject.ResultId;
                this.PromptResultPollIntervalInMilliseconds = coreModelObject.PromptResultPollIntervalInMilliseconds;
            }
        }

        /// <summary>
        /// Initialize properties.
        /// </summary>
        private void Initialize()
        {
            // Response is typed as object but defaults to an empty string.
            this.Response = string.Empty;
            this.StatusCode = 0;
            this.ErrorMessage = string.Empty;
            this.ExecutionFailed = false;
            this.ErrorCode = 0;
            this.RemovedItemCount = 0;
            this.ResultId = string.Empty;

            this.GenerativeAIDebugInfo = new GenerativeAIDebugInfo();
            this.AgentOutputVariables = new OutputVariableCollection();
        }
    }

    /// <summary>
    /// Contains the input data.
    /// </summary>
    [DataContract(Name = "GenerativeAIPromptInputs", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GenerativeAIPromptInputs : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIPromptInputs>
    {
        /// <summary>
        /// InputValue starts as an empty Rule so that ConvertFromCoreModel can fill it in place.
        /// SourceFormat starts at -1 rather than 0.
        /// </summary>
        public GenerativeAIPromptInputs()
        {
            this.InputValue = new Rule();
            this.SourceFormat = -1;
        }

        /// <summary>
        /// Gets or sets input value.
        /// </summary>
        [DataMember(Name = "InputValue", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Rules.Rule InputValue { get; set; }

        /// <summary>
        /// Gets or sets temperature.
        /// </summary>
        [DataMember(Name = "Temperature", Order = 2, IsRequired = false)]
        public double Temperature { get; set; }

        /// <summary>
        /// Gets or sets the AI provider name.
        /// </summary>
        [DataMember(Name = "AIProviderName", Order = 3, IsRequired = false)]
        public string AIProviderName { get; set; }

        /// <summary>
        /// Gets or sets input variables.
        /// </summary>
        [DataMember(Name = "InputVariables", Order = 4, IsRequired = false)]
        public InputVariableCollection InputVariables { get; set; }

        /// <summary>
        /// Gets or sets the flag for suspending job on error.
        /// </summary>
        [DataMember(Name = "SuspendJobOnError", Order = 5, IsRequired = false)]
        public bool SuspendJobOnError { get; set; }

        /// <summary>
        /// Gets or sets the flag for form action.
        /// </summary>
        [DataMember(Name = "IsFormAction", Order = 6, IsRequired = false)]
        public bool IsFormAction { get; set; }

        /// <summary>
        /// Gets or sets the returned variable type
        /// </summary>
        [DataMember(Name = "ReturnedVariableType", Order = 7, IsRequired = false)]
        public short? ReturnedVariableType { get; set; }

        /// <summary>
        /// Gets or sets the returned data model id.
        /// </summary>
        [DataMember(Name = "ReturnedDataModelId", Order = 8, IsRequired = false)]
        public string ReturnedDataModelId { get; set; }

        /// <summary>
        /// Gets or sets the returned data model field id.
        /// </summary>
        [DataMember(Name = "ReturnedDataModelFieldId", Order = 9, IsRequired = false)]
        public string ReturnedDataModelFieldId { get; set; }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 10, IsRequired = false)]
        public FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        [DataMember(Order = 11, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets document file type.
        /// </summary>
        [DataMember(Order = 12, IsRequired = false)]
        public object DocumentFileType { get; set; }

        /// <summary>
        /// Gets or sets the source format.
        /// </summary>
        [DataMember(Order = 13, IsRequired = false)]
        public short SourceFormat { get; set; }

        /// <summary>
        /// Gets or sets a flag to use seed.
        /// </summary>
        [DataMember(Order = 14, IsRequired = false)]
        public bool UseSeed { get; set; }

        /// <summary>
        /// Gets or sets a seed.
        /// </summary>
        [DataMember(Order = 15, IsRequired = false)]
        public int Seed { get; set; }

        /// <summary>
        /// Gets or sets base64Data.
        /// </summary>
        [DataMember(Order = 16, IsRequired = false)]
        public string DocumentBase64Data { get; set; }

        /// <summary>
        /// Gets or sets ai input variables for agent.
        /// </summary>
        [DataMember(Name = "AgentInputVariables", Order = 16, IsRequired = false)]
        public InputVariableCollection AgentInputVariables { get; set; }

        /// <summary>
        /// Gets or sets the flag for retry if response empty.
        /// </summary>
        [DataMember(Name = "RetryIfResponseIsEmpty", Order = 17, IsRequired = false)]
        public bool RetryIfResponseIsEmpty { get; set; }

        /// <summary>
        /// Allows to store custom information when the type is marked as Serializable.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an SDK model object to a corresponding core model object.
        /// </summary>
        /// <returns>The converted object.</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIPromptInputs ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIPromptInputs();
            coreModel.AIProviderName = this.AIProviderName;
            coreModel.Temperature = this.Temperature;

            if (this.InputValue != null)
            {
                coreModel.InputValue = this.InputValue.ConvertToCoreModel();
            }

            if (this.InputVariables != null)
            {
                coreModel.InputVariables = this.InputVariables.ConvertToVariableCoreModel();
            }

            coreModel.SuspendJobOnError = this.SuspendJobOnError;
            coreModel.RetryIfResponseIsEmpty = this.RetryIfResponseIsEmpty;
            coreModel.IsFormAction = this.IsFormAction;

            if (this.ReturnedVariableType.HasValue)
            {
                // Without a value, the core property keeps its own default. The short is cast to
                // VariableType without a range check.
                coreModel.ReturnedVariableType = (DalsaTix.Core.Model.Enumerations.VariableType)this.ReturnedVariableType.Value;
            }

            coreModel.ReturnedDataModelId = this.ReturnedDataModelId;
            coreModel.ReturnedDataModelFieldId = this.ReturnedDataModelFieldId;
            coreModel.DocumentId = this.DocumentId;
            coreModel.DocumentFileType = this.DocumentFileType;
            // Seed is copied whether or not UseSeed is set.
            coreModel.Seed = this.Seed;
            coreModel.UseSeed = this.UseSeed;

            if (this.FormIdentity != null)
            {
                coreModel.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }

            // A C# enum cast does not check that the value is defined. The constructor default of
            // -1, and any other short, passes through to the core model unchanged.
            coreModel.SourceFormat = (AISourceFormatType)this.SourceFormat;
            coreModel.DocumentBase64Data = this.DocumentBase64Data;

            if (this.AgentInputVariables != null)
            {
                coreModel.AgentInputVariables = this.AgentInputVariables.ConvertToVariableCoreModel();
            }

            return coreModel;
        }

        /// <summary>
        /// A null core object leaves this instance unchanged.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIPromptInputs coreModelObject)
        {
            if (coreModelObject != null)
            {
                this.AIProviderName = coreModelObject.AIProviderName;
                this.Temperature = coreModelObject.Temperature;

                if (coreModelObject.InputValue != null)
                {
                    // Fills the existing InputValue in place, so it must not be null here; the
                    // constructor provides an empty Rule. When the core value is null, the current
                    // Rule is kept as it is.
                    this.InputValue.ConvertFromCoreModel(coreModelObject.InputValue);
                }

                this.SuspendJobOnError = coreModelObject.SuspendJobOnError;
                this.RetryIfResponseIsEmpty = coreModelObject.RetryIfResponseIsEmpty;
                this.IsFormAction = coreModelObject.IsFormAction;

                // Without a core value, the existing ReturnedVariableType is kept rather than
                // reset to null.
                if (coreModelObject.ReturnedVariableType.HasValue)
                {
                    this.ReturnedVariableType = (short)coreModelObject.ReturnedVariableType.Value;
                }

                this.ReturnedDataModelId = coreModelObject.ReturnedDataModelId;
                this.ReturnedDataModelFieldId = coreModelObject.ReturnedDataModelFieldId;

                if (coreModelObject.FormIdentity != null)
                {
                    this.FormIdentity = new FormIdentity();
                    this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
                }

                this.DocumentId = coreModelObject.DocumentId;
                // This is the reverse of the cast in ConvertToCoreModel, so any SourceFormat value
                // round-trips as the same number.
                this.SourceFormat = (short)coreModelObject.SourceFormat;
                this.DocumentBase64Data = coreModelObject.DocumentBase64Data;
                this.DocumentFileType = coreModelObject.DocumentFileType;

                // A null core collection keeps the current AgentInputVariables. A non-null one,
                // even if empty, replaces it with a fresh collection.
                if (coreModelObject.AgentInputVariables != null)
                {
                    this.AgentInputVariables = new InputVariableCollection();
                    this.AgentInputVariables.ConvertFromVariableCoreModel(coreModelObject.AgentInputVariables);
                }
            }
        }
    }

    /// <summary>
    /// Contains the debug output information.
    /// </summary>
    [DataContract(Name = "GenerativeAIDebugInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GenerativeAIDebugInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIDebugInfo>
    {
        public GenerativeAIDebugInfo()
        {
            // Both strings start empty rather than null, so the converters pass empty strings on.
            this.InputData = this.ResponseData = string.Empty;
        }

        /// <summary>
        /// Gets or sets the input data.
        /// </summary>
        [DataMember(Name = "InputData", Order = 0, IsRequired = false)]
        public string InputData { get; set; }

        /// <summary>
        /// Gets or sets the response data.
        /// </summary>
        [DataMember(Name = "ResponseData", Order = 1, IsRequired = false)]
        public string ResponseData { get; set; }

        /// <summary>
        /// Allows to store custom information when the type is marked as Serializable.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an SDK model object to a corresponding core model object.
        /// </summary>
        /// <returns>The converted object.</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIDebugInfo ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIDebugInfo
            {
                InputData = this.InputData,
                ResponseData = this.ResponseData
            };
        }

        /// <summary>
        /// Converts a core model object into an SDK model representation.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.GenerativeAIDebugInfo coreModelObject)
        {
            // Unlike the other converters in this file, a null core object is rejected here rather
            // than ignored.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ResponseData = coreModelObject.ResponseData;
            this.InputData = coreModelObject.InputData;
        }
    }

    /// <summary>
    /// Contains the input data.
    /// </summary>
    [DataContract(Name = "WordCloudPromptInputs", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WordCloudPromptInputs : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.WordCloudPromptInputs>
    {
        /// <summary>
        /// No defaults are set here, so the strings stay null and SourceFormat and both font sizes
        /// stay 0.
        /// </summary>
        public WordCloudPromptInputs()
        {
        }

        /// <summary>
        /// Gets or sets the AI provider name.
        /// </summary>
        [DataMember(Name = "AIProviderName", Order = 0, IsRequired = false)]
        public string AIProviderName { get; set; }

        /// <summary>
        /// Gets or sets document source.
        /// </summary>
        [DataMember(Name = "DocumentSource", Order = 1, IsRequired = false)]
        public string DocumentSource { get; set; }

        /// <summary>
        /// Gets or sets the source format.
        /// </summary>
        [DataMember(Name = "SourceFormat", Order = 2, IsRequired = false)]
        public short SourceFormat { get; set; }

        /// <summary>
        /// Gets or sets the word cloud display font colour.
        /// </summary>
        [DataMember(Name = "FontBaseColour", Order = 3, IsRequired = false)]
        public string FontBaseColour { get; set; }

        /// <summary>
        /// Gets or sets the word cloud font.
        /// </summary>
        [DataMember(Name = "Font", Order = 4, IsRequired = false)]
        public string Font { get; set; }

        /// <summary>
        /// Gets or sets a maximum font size.
        /// </summary>
        [DataMember(Name = "MaxFontSize", Order = 5, IsRequired = false)]
        public int MaxFontSize { get; set; }

        /// <summary>
        /// Gets or sets a minimum font size.
        /// </summary>
        [DataMember(Name = "MinFontSize", Order = 6, IsRequired = false)]
        public int MinFontSize { get; set; }

        /// <summary>
        /// Allows to store custom information when the type is marked as Serializable.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Integration.GenerativeAI.WordCloudPromptInputs ConvertToCoreModel()
        {
            // SourceFormat is cast to WordCloudSourceFormat without a range check, and MinFontSize
            // is not compared with MaxFontSize.
            return new DalsaTix.Core.Model.Integration.GenerativeAI.WordCloudPromptInputs
            {
                AIProviderName = this.AIProviderName,
                DocumentSource = this.DocumentSource,
                SourceFormat = (WordCloudSourceFormat)this.SourceFormat,
                FontBaseColour = this.FontBaseColour,
                Font = this.Font,
                MaxFontSize = this.MaxFontSize,
                MinFontSize = this.MinFontSize
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.WordCloudPromptInputs coreModelObject)
        {
            // A null core object leaves this instance unchanged.
            if (coreModelObject != null)
            {
                this.AIProviderName = coreModelObject.AIProviderName;
                this.DocumentSource = coreModelObject.DocumentSource;
                this.SourceFormat = (short)coreModelObject.SourceFormat;
                this.FontBaseColour = coreModelObject.FontBaseColour;
                this.Font = coreModelObject.Font;
                this.MaxFontSize = coreModelObject.MaxFontSize;
                this.MinFontSize = coreModelObject.MinFontSize;
            }
        }
    }
}
