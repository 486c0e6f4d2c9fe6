/*
 * Clock wrapper whose Now tests can pin with SetDateTime and restore with ResetDateTime.
 */
using System;
namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    public static class SystemTime
    {
        private static Func<DateTime> _now = () => DateTime.Now;

        public static DateTime Now
        {
            get
            {
                return _now();
            }
        }

        public static void SetDateTime(DateTime dateTimeNow)
        {
            // The lambda captures the given value, so Now returns it until reset.
            _now = () => dateTimeNow;
        }

        public static void ResetDateTime()
        {
            _now = () => DateTime.Now;
        }
    }
}
