namespace DalsaTix.Core.Model.CaptureDesign
{
    /// <summary>
    /// The data contract namespace of capture solution (design, classification and extraction)
    /// models.
    /// </summary>
    public class SolutionData
    {
        public const string Namespace = CoreNamespace.CoreDataContractNamespace + "/capturesolution";
    }
}
