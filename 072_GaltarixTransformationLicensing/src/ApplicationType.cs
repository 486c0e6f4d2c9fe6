namespace Galtarix.Transformation.Licensing
{
    // Do not change the order of this enumeration,
    // it has to match its counterpart ApplicationType in the license provider!!
    public enum ApplicationType
    {
        Production = 0,  // Production Version of an Application
        /// <summary>
        /// The following values are implicit (Configuration 1, Validation 2, Correction 3).
        /// Inserting a member shifts every member after it.
        /// </summary>
        Configuration,   // Project Builder Interface
        Validation,
        Correction,
    }
}
