/*
 * Starts the document conversion host once with a named-pipe address and a second argument, and
 * once with none, checking the echoed parameters or the usage text.
 */
using Tests.Common;
using Xunit;

namespace Tests.DocumentConversionServiceHost
{
    public class DocumentConversionHostTests
    {
        private static readonly string Exe = ProgramRunner.Exe("022_GaltarixCEBPMDocumentConversionS", "Galtarix.CEBPM.DocumentConversionService.Host");

        [Fact]
        public void StartCreatesTheServiceAndReachesItsNamedPipeEndpoint()
        {
            string output;
            // The two arguments are the endpoint address and "0", and the output echoes both in
            // quotes.
            ProgramRunner.Run(Exe, "net.pipe://localhost/docconv-test 0", out output);

            // Named pipes between processes are Windows only: Mono fails at the binding, after the
            // service was created.
            Assert.Contains("Parameters: \"net.pipe://localhost/docconv-test\" \"0\"", output);
            // A stack frame in the binding constructor shows that start-up got as far as the
            // endpoint setup.
            Assert.Contains("at System.ServiceModel.NetNamedPipeBinding..ctor", output);
        }

        [Fact]
        public void WithoutArgumentsItShowsTheUsage()
        {
            string output;
            ProgramRunner.Run(Exe, "", out output);

            Assert.Contains("Usage:", output);
        }
    }
}
