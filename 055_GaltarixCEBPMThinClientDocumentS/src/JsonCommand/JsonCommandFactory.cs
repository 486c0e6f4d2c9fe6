/*
 * Picks the JSON command for a session from its activity type: both scan activity types get a
 * PageImageMapper over the given repository. Every other type falls through the switch and returns
 * null, which callers must handle.
 */
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.JsonCommand
{
    internal class JsonCommandFactory
    {
        public static IJsonCommand GetCommand(IRepository repository, SessionData sessionData)
        {
            ActivityType activityType = sessionData.ActivityType;
            IJsonCommand jsonCommand = null;
            switch (activityType)
            {
                case ActivityType.ScanClient:
                case ActivityType.ScanActivity:
                    jsonCommand = new PageImageMapper(repository);
                    break;
            }
            return jsonCommand;
        }
    }
}
