using System;

namespace Galtarix.CEBPM.EncryptConfig
{
    /// <summary>
    /// Main program class of the CEBPM configuration utility
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            ExecutionResult result = ArgumentsProcessor.Process(args);

            ConsoleWriter.ShowResult(result);

            // Only errors change the exit code; success and help both exit with 0.
            if (result.Code == ResultCode.Error)
            {
                Environment.ExitCode = -1;
            }
        }
    }
}
