namespace Galtarix.DORDALIX.Queue
{
    public class QueueScheduler
    {
        public static global::DummyNs.D__QueueScheduler__Instance Instance { get; set; }
    }
}
