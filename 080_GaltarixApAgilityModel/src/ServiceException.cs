/*
 * Exception subclass that only passes its message to Exception; AnalyticsException derives from
 * it.
 */
using System;

namespace Galtarix.ApAgility.Model
{
    public class ServiceException: Exception
    {
        public ServiceException(string message): base(message)
        {
        }
    }
}
