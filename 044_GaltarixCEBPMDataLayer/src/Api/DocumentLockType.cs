namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Lock taken on a document when it is opened.
    /// </summary>
    public enum DocumentLockType
    {
        /// <summary>Opened read-only, no lock.</summary>
        None = 0,

        /// <summary>The document is locked for writing.</summary>
        Exclusive = 1,

        /// <summary>The document is locked while it is transformed (classified, extracted).</summary>
        TransformationLock = 2
    }
}
