namespace DalsaTix.Core.Model.References.WebServices
{
    /// <summary>
    /// The data contract namespace of web service references, shared with the SDK.
    /// </summary>
    public static class NameSpaceConstants
    {
        public const string SdkHttpSchema = "http://www.galtarix.com/agility/services/sdk";
    }
}
