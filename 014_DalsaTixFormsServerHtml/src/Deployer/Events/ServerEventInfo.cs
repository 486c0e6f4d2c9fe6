/*
 * Carries the settings that ServerEventExecutor.ExecuteEvent passes to
 * DotNetController.ExecuteClrComponent2 to run one server-side .NET method: the assembly location
 * and name, class, method, parameter XML and inputs.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.FormsServer.Html.Deployer.Events
{
    public class ServerEventInfo
    {
        public ServerEventInfo()
        {
        }

        public bool UseDefaultProxy
        {
            get;
            set;
        }

        /// <summary>
        /// Cast to short when it is passed to the controller.
        /// </summary>
        public AssemblyLocation AssemblyLocation
        {
            get;
            set;
        }

        public string AssemblyName
        {
            get;
            set;
        }

        public string ClassName
        {
            get;
            set;
        }

        public string MethodName
        {
            get;
            set;
        }

        /// <summary>
        /// ProcessOutput also parses this XML to find the Out parameters that map the method's
        /// results.
        /// </summary>
        public string ParameterXml
        {
            get;
            set;
        }

        public short DuplicateMethodNo
        {
            get;
            set;
        }

        public short PropertyInfo
        {
            get;
            set;
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CLR", Justification = "The name is correct.")]
        public object CLRCompInputs
        {
            get;
            set;
        }
    }
}
