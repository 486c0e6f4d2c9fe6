/*
 * Declares an empty WorkQueueWriter class with no members.
 */
namespace DalsaTix.Core.WorkQueue
{
    #region using directives

    #endregion

    public class WorkQueueWriter
    {
    }
}
