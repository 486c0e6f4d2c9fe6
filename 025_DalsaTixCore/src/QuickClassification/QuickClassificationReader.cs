using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Hierarchy;
using DalsaTix.Core.Model.Reporting;

namespace DalsaTix.Core.QuickClassification
{
    /// <summary>
    ///  Provide Methods to Get Required Quick Classification 
    /// </summary>
    public class QuickClassificationReader
    {
    }
}
