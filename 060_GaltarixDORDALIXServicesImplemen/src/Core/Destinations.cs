/*
 * Holds the context of one destination call: who asks (user, session, device, identity) and how
 * (shortcut, runtime, value-change event).
 */
namespace Galtarix.DORDALIX.Destinations
{
    public class DordalixDestinationContext
    {
        public bool IsShortcut { get; set; }
        public bool IsRuntime { get; set; }
        public int Context { get; set; }
        public string UserID { get; set; }
        public string SessionID { get; set; }
        public bool ValueChangeEvent { get; set; }
        public string DeviceID { get; set; }
        /// <summary>
        /// Start, ListPage and NavigatingUpList are static, so one value is shared by every
        /// instance and thread.
        /// </summary>
        public static long Start { get; set; }
        public static long ListPage { get; set; }
        public static long NavigatingUpList { get; set; }
        public const long ActivityState = 5;
        public string UserIdentity { get; set; }
    }
}
