using System;

namespace Galtarix.CEBPM.EncryptConfig
{
    /// <summary>
    /// Static class for writing CEBPM configuration utility result to console
    /// </summary>
    public static class ConsoleWriter
    {
        /// <summary>
        /// Write an operation result to the screen
        /// </summary>
        /// <param name="result">given operation result</param>
        public static void ShowResult(ExecutionResult result)
        {
            // A blank line separates the output from the command line.
            Console.WriteLine();
            switch (result.Code)
            {
                case ResultCode.Information:
                    Console.WriteLine(result.Message);
                    break;
                case ResultCode.Error:
                    // Only errors go to the standard error stream; information is printed without
                    // a code prefix.
                    Console.Error.WriteLine(result.Code.ToString("F") + ": " + result.Message);
                    break;
                default:
                    Console.WriteLine(result.Code.ToString("F") + ": " + result.Message);
                    break;
            }
        }
    }
}
