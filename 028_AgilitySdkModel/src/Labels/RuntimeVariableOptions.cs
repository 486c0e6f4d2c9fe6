namespace Agility.Sdk.Model.Labels
{
    /// <summary>
    /// Which runtime variables a job or sub-job lookup returns. Sent as the short job database
    /// argument, so SelectedVariables takes the value of the live database.
    /// </summary>
    public enum RuntimeVariableOptions
    {
        /// <summary>
        /// Only the variables selected for display.
        /// </summary>
        SelectedVariables = 1,
    }
}
