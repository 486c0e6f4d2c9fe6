namespace Galtarix.DORDALIX.Queue
{
    public class QueueScheduler
    {
    }
}
