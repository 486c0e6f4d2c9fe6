namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Status values of a note (Note.Status, NOTE.STATUS) that DeleteNotesUsingStatus accepts:
    /// a public note is seen by everyone, a workflow note by the workflow participants and a
    /// private note by its creator only.
    /// </summary>
    public static class NoteConstants
    {
        public const short PUBLIC_NOTE = 0;

        public const short WORKFLOW_NOTE = 1;

        public const short PRIVATE_NOTE = 2;
    }
}
