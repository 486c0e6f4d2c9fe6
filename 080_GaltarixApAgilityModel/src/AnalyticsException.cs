/*
 * Derives from ServiceException and only forwards its message to the base constructor.
 */
namespace Galtarix.ApAgility.Model
{
    public class AnalyticsException: ServiceException
    {
        public AnalyticsException(string message) : base(message)
        {
        }
    }
}
