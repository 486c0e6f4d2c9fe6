using DalsaTix.Core.Model;

namespace DalsaTix.Core.QuickClassification
{
    /// <summary>
    ///  Provide Methods to Get Required Quick Classification 
    /// </summary>
    public class QuickClassificationReader
    {
    }
}
