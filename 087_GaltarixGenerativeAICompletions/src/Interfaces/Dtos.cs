using System.Runtime.Serialization;

namespace Galtarix.GenerativeAI.Interfaces.Dtos
{
    /// <summary>
    /// The model services a completion can be sent to.
    /// </summary>
    public enum Provider
    {
        ChatGPT = 0,
        Azure = 1,
        AiProxy = 2
    }

    public enum AuthenticationType
    {
        ApiKey = 0,
        AccessToken = 1
    }

    /// <summary>
    /// Where and how a completion is requested; handed in by the engine with each call.
    /// </summary>
    [DataContract]
    public class Configuration
    {
        [DataMember]
        public Provider Provider { get; set; }

        /// <summary>
        /// The endpoint of the model service (the AI proxy's base address for <see cref="Dtos.Provider.AiProxy"/>).
        /// </summary>
        [DataMember]
        public string ApiUrl { get; set; }

        [DataMember]
        public string Model { get; set; }

        [DataMember]
        public float Temperature { get; set; }

        [DataMember]
        public AuthenticationType AuthenticationType { get; set; }

        [DataMember]
        public string ApiKey { get; set; }

        [DataMember]
        public string AccessToken { get; set; }

        [DataMember]
        public string TenantId { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [DataMember]
        public string MachineId { get; set; }

        [DataMember]
        public string ServerVersion { get; set; }

        [DataMember]
        public string AdditionalData { get; set; }

        [DataMember]
        public long RemainingTokenAllocation { get; set; }
    }

    /// <summary>
    /// The text of one recognized region of a page.
    /// </summary>
    [DataContract]
    public class TextRegion
    {
        [DataMember]
        public string Text { get; set; }
    }

    /// <summary>
    /// A key and its value found on a page.
    /// </summary>
    [DataContract]
    public class KeyValuePair
    {
        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// A field to extract; the description tells the model what the field holds.
    /// </summary>
    [DataContract]
    public class FieldDefinition
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }

    [DataContract]
    public class FieldResult
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [DataContract]
    public struct CompletionsResult
    {
        [DataMember]
        public FieldResult[] FieldResults { get; set; }

        [DataMember]
        public int TokensUsage { get; set; }

        /// <summary>
        /// Null when the model stopped normally.
        /// </summary>
        [DataMember]
        public string FinishReason { get; set; }
    }

    public delegate CompletionsResult CompleteChatDelegate(string prompt, Configuration configuration);

    public interface IProvider
    {
        CompletionsResult CompleteChat(string prompt, Configuration configuration);
    }

    public interface IProviderFactory
    {
        IProvider Create(Provider provider);
    }
}
