using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Per-activity variant states kept with a folder.
    /// </summary>
    [ObjectType]
    public class PropertyBag
    {
        [ObjectTypeMember]
        private Dictionary<string, bool> _activityVariantValidityStates = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

        [ObjectTypeMember]
        private Dictionary<string, bool> _activityVariantVerificationStates = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>Gets the validity state of each activity variant.</summary>
        public IDictionary<string, bool> ActivityVariantValidityStates
        {
            get { return _activityVariantValidityStates; }
        }

        /// <summary>Gets the verification state of each activity variant.</summary>
        public IDictionary<string, bool> ActivityVariantVerificationStates
        {
            get { return _activityVariantVerificationStates; }
        }
    }
}
