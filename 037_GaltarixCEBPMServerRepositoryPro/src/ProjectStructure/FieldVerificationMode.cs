namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    /// <summary>
    /// Mode of field check in Galtarix TaldeRo project
    /// </summary>
    enum FieldVerificationMode
    {
        /// <summary>
        /// Values are written to the project XML as numbers; 1 is not used, so do not renumber the
        /// members.
        /// </summary>
        NotShown = -1,
        Confirm  = 0,
        ReadOnly = 2,
        BlindDoubleKeying = 3,
    }
}
