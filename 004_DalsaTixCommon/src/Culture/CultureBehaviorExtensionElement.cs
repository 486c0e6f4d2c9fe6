/*
 * Configuration element through which WCF configuration adds CultureBehavior, returning its type
 * and a new instance on each CreateBehavior call.
 */
namespace DalsaTix.Common.Culture
{
    using System;
    using System.ServiceModel.Configuration;

    public class CultureBehaviorExtensionElement : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(CultureBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new CultureBehavior();
        }
    }
}
