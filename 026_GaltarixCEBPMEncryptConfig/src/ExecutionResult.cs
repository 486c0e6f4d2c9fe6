/*
 * Holds a ResultCode and the message that ConsoleWriter prints; both properties can also be set
 * after construction.
 */
namespace Galtarix.CEBPM.EncryptConfig
{
    /// <summary>
    /// Result of the operation
    /// </summary>
    public class ExecutionResult
    {
        public ExecutionResult(ResultCode code, string message)
        {
            Code = code;
            Message = message;
        }

        public ResultCode Code { get; set; }

        public string Message { get; set; }
    }
}
