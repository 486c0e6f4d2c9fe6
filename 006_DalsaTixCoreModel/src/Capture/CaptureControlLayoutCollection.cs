using System.Linq;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class represents a collection of CaptureControlLayout
    /// </summary>
    [CollectionDataContract]
    public class CaptureControlLayoutCollection : BaseCollection<CaptureControlLayout>
    {
        /// <summary>
        /// Adds only the unique layout objects in captureControlLayouts object.
        /// </summary>
        /// <param name="captureControlLayouts">Collection object need to added.</param>
        public void AddUniqueData(CaptureControlLayoutCollection captureControlLayouts)
        {
            // A null argument is rejected before enumeration rather than silently adding nothing.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(captureControlLayouts), captureControlLayouts);
            // Each incoming layout is checked against the current contents, so duplicates inside
            // the argument itself are also dropped after the first one is added.
            foreach (CaptureControlLayout captureControlLayout in captureControlLayouts)
            {
                // Uniqueness is by Identity.Id only, and the first layout with a given id wins;
                // the check is a linear scan, so merging is quadratic in collection size.
                if (!this.Any(layout => layout.Identity.Id == captureControlLayout.Identity.Id))
                {
                    this.Add(captureControlLayout);
                }
            }
        }
    }
}
