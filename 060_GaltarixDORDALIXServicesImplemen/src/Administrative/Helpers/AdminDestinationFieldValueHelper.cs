/*
 * Provides one shared DestinationFieldValueHelper for administrative code; the private constructor
 * leaves Instance as the only way to obtain one.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers
{
    using Galtarix.DORDALIX.DataModel.Helpers;
    
    public class AdminDestinationFieldValueHelper : DestinationFieldValueHelper
    {
        public static AdminDestinationFieldValueHelper Instance = new AdminDestinationFieldValueHelper();

        private AdminDestinationFieldValueHelper()
        { }
    }
}
