namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer
{
    /// <summary>
    /// Work the server is asked for directly, outside any job. Its node identity is one shared
    /// instance, recognised by reference, so documents it processes gain no execution history.
    /// </summary>
    public class GenericTask
    {
        public static readonly NodeIdentity GenericNodeIdentity = new NodeIdentity(string.Empty, 0, 0);
    }
}
