using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Galtarix.Common.Utils.Localization
{
    /// <summary>
    /// The cultures for which a resource manager holds its own (satellite) resources.
    /// </summary>
    public class ResourceCultures
    {
        private readonly ResourceManager _resourceManager;
        private readonly Dictionary<string, bool> _available = new Dictionary<string, bool>();

        public ResourceCultures(ResourceManager resourceManager)
        {
            _resourceManager = resourceManager;
        }

        public bool IsCultureAvalable(CultureInfo culture)
        {
            lock (_available)
            {
                bool available;
                if (!_available.TryGetValue(culture.Name, out available))
                {
                    // tryParents = false: only resources of this very culture count.
                    available = culture.Equals(CultureInfo.InvariantCulture) ||
                                _resourceManager.GetResourceSet(culture, true, false) != null;
                    _available[culture.Name] = available;
                }
                return available;
            }
        }
    }
}
