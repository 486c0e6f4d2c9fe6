namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>
    /// The capture solution data contract namespace, as seen from the solution models.
    /// </summary>
    public class SolutionData : CaptureDesign.SolutionData
    {
    }
}
