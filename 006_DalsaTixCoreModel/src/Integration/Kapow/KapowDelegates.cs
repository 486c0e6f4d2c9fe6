namespace DalsaTix.Core.Model.Integration.Kapow
{
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Scripting.DotNetAssembly;

       /// <summary>
    /// The Kapow delegates class
    /// </summary>
    [SuppressMessage(
      "Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors", Justification = "OK")]
    [SuppressMessage(
      "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "OK")]
    [SuppressMessage(
      "Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]   
    public class KapowDelegates
    {
        /// <summary>
        /// Delegate for Assembly output handler
        /// </summary>
        /// <param name="kapowRobotOutputCollection">
        /// The kapow robot output collection
        /// </param>
        /// <param name="kapowRobotSignature">
        /// The kapow robot signature
        /// </param>
        /// <param name="assemblyOutputHandler">
        /// The assembly output handler
        /// </param>
        /// <param name="robotHandler">
        /// The robot handler
        /// </param>
        /// <param name="controllerHandler">
        /// The controller handler
        /// </param>
        /// <param name="methodParameters">
        /// The method parameters
        /// </param>
        /// <param name="errorMessage">
        /// The error message
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "OK")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
        public delegate object AssemblyOutputHandler(
                    KapowRobotOutputCollection kapowRobotOutputCollection, 
                    KapowRobotSignature       kapowRobotSignature, 
                    object                    assemblyOutputHandler, 
                    object                    robotHandler, 
                    object                    controllerHandler, 
                    AssemblyMethodParameters  methodParameters, 
                    string                    errorMessage);

        /// <summary>
        /// Controller of the .NET assembly - handler that handles the output from robot to third system
        /// </summary>
        /// <param name="robotOutput">
        /// The robot output.
        /// </param>
        /// <param name="robotActivityHandler">
        /// The robot activity handler.
        /// </param>
        /// <param name="methodParameters">
        /// The method parameters.
        /// </param>
        /// <param name="errorMessage">
        /// The error message.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "OK")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
        public delegate void DotNetControllerHandler(
            object                   robotOutput, 
            object                   robotActivityHandler, 
            AssemblyMethodParameters methodParameters, 
            string                   errorMessage);

        /// <summary>
        /// Robot activity that calls descendent robot web service and updates Output variables for the service task activity
        /// </summary>
        /// <param name="outputVariables">
        /// The output variables.   
        /// </param>
        /// <param name="errorMessage">
        /// The error message.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "OK")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
        public delegate void RobotActivityHandler(object outputVariables, string errorMessage);
    }
}
