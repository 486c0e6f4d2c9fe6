namespace DalsaTix.Core.Model.Integration.MCP
{
  /// <summary>
  /// Represents the response object for mcp
  /// </summary>
  public class MCPResponseMessage
  {
    /// <summary>
    /// Gets or sets ResponseText property
    /// </summary>
    public string ResponseText
    {
      // There are no serialization attributes here, so the serializer's defaults decide how these
      // properties are written.
      get; set;
    }

    /// <summary>
    /// Gets or sets IsToolError property
    /// </summary>
    public bool IsToolError
    {
      // Tool errors are kept apart from ErrorCode and ErrorMessage below, so a tool failure and a
      // general error can be reported separately.
      get; set;
    }

    /// <summary>
    /// Gets or sets ToolErrorMessage property
    /// </summary>
    public string ToolErrorMessage
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets ToolExecutionResult property
    /// </summary>
    public string ToolExecutionResult
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets error code
    /// </summary>
    public int ErrorCode
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets the error message
    /// </summary>
    public string ErrorMessage
    {
      get; set;
    }
  }
}
