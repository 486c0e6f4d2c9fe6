/*
 * Fixed server options read by StartService: SSL disabled, port 50002.
 */
namespace Galtarix.DORDALIX.KonicaMinolta.Settings
{
    public class ScanTypeDServerSettings
    {
        public static bool Ssl => false;

        public static int Port => 50002;
    }
}
