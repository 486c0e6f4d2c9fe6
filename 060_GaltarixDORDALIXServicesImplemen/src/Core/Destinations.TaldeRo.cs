namespace Galtarix.DORDALIX.Destinations.TaldeRo
{
    public class TaldeRoException : System.Exception
    {
        public int ErrorCode { get; set; }
        public global::DummyNs.D__TaldeRoException__ErrorKey ErrorKey { get; set; }
    }
}
