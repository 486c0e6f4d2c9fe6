/*
 * Lets WCF configuration attach ReplayProtectionBehavior to endpoints, reporting its type and
 * creating a new instance on each request.
 */
using System.ServiceModel.Configuration;

namespace DalsaTix.Core
{
    public class ReplayBehaviorExtensionElement : BehaviorExtensionElement
    {
        public override System.Type BehaviorType
        {
            get
            {
                return typeof(ReplayProtectionBehavior);
            }
        }

        protected override object CreateBehavior()
        {
            return new ReplayProtectionBehavior();
        }
    }
}
