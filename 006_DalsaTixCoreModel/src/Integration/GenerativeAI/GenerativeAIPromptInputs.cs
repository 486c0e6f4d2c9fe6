/*
 * Carries the inputs for a generative AI prompt: the prompt as a Rule, the provider name and
 * temperature, input and agent variables, an optional base64 document, the expected return type or
 * data model field, and error and retry flags. Initialize sets the reference members and
 * SourceFormat and runs from the constructor and before deserialization, so both paths start from
 * the same defaults.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class GenerativeAIPromptInputs
    {
        public GenerativeAIPromptInputs()
        {
            Initialize();
        }
        /// <summary>
        /// Only these four members get defaults; the rest keep their type defaults, so a new
        /// instance has Temperature 0, Seed 0, every flag false and every string null.
        /// </summary>
        private void Initialize()
        {
            InputValue = new Rule();
            InputVariables = new VariableCollection();           
            SourceFormat = AISourceFormatType.None;
            AgentInputVariables = new VariableCollection();
        }
        [DataMember]
        public Rule InputValue { get; set; }
        [DataMember]
        public double Temperature { get; set; }
        [DataMember]
        public string AIProviderName { get; set; }
        [DataMember]
        public VariableCollection InputVariables { get; set; }
        [DataMember]
        public bool SuspendJobOnError { get; set; }
        [DataMember]
        public bool IsFormAction { get; set; }
        /// <summary>
        /// Nullable, so it can be left unset as null, apart from every VariableType value.
        /// </summary>
        [DataMember]
        public VariableType? ReturnedVariableType { get; set; }

        [DataMember]
        public string ReturnedDataModelId { get; set; }

        [DataMember]
        public string ReturnedDataModelFieldId { get; set; }
        [DataMember]
        public Forms.FormIdentity FormIdentity { get; set; }
        [DataMember]
        public string DocumentId { get; set; }
        [DataMember]
        public object DocumentFileType { get; set; }
        [DataMember]
        public Enumerations.AISourceFormatType SourceFormat { get; set; }
        [DataMember]
        public bool UseSeed { get; set; }
        [DataMember]
        public int Seed { get; set; }
        [DataMember]
        public string DocumentBase64Data { get; set; }
        [DataMember]
        public VariableCollection AgentInputVariables { get; set; }
        [DataMember]
        public bool RetryIfResponseIsEmpty { get; set; }
        [System.Runtime.Serialization.OnDeserializing]
        void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            this.Initialize();
        }
    }
}
