/*
 * Lists the drawers the current user can reach and fetches one drawer by id, both through version
 * 2 drawer endpoints on the shared caller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Integration.PerceptiveContent;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    public class DrawerManager
    {
        private IntegrationServerCaller caller;

        public DrawerManager(IntegrationServerCaller caller)
        {
            this.caller = caller;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "response", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Ok")]
        public DrawerCollection GetDrawersUserHasAccessTo()
        {
            var drawerCollection = new DrawerCollection();
            var response = this.caller.MakeRequest<Drawers>(MethodType.Get, "v2/drawer", customUrlParams: null, data: null);
            // Each level of the response is checked for null, so any missing part gives an empty
            // DrawerCollection rather than null.
            if (response != null && response.Response != null && response.Response.AllDrawers != null)
            {
                drawerCollection = response.Response.AllDrawers;
            }

            return drawerCollection;
        }

        public Drawer GetDrawer(string drawerId)
        {
            // "v2/drawer/{drawerId}"
            var getDrawerUrl = string.Format(CultureInfo.InvariantCulture, "v2/drawer/{0}", drawerId);
            var integrationServerResponse = this.caller.MakeRequest<Drawer>(MethodType.Get, getDrawerUrl, customUrlParams: null, data: null);

            // Both branches return the body's value, so a missing drawer comes back as null.
            if (integrationServerResponse.Response != null)
            {
                return integrationServerResponse.Response;
            }

            return null;
        }
    }
}
