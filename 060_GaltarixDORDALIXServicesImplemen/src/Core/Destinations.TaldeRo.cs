namespace Galtarix.DORDALIX.Destinations.TaldeRo
{
    public class TaldeRoException : System.Exception
    {
        public int ErrorCode { get; set; }
        public string ErrorKey { get; set; }
    }
}
