namespace DalsaTix.Core.CustomProcess
{
  /// <summary>
  /// Kinds of node in a custom process map; the map XML holds them as their numbers.
  /// </summary>
  public enum NodeTypes
  {
      Other,
      ManualActivity,
      Decision,
      Embedded,
      NewSubJob,
      EndNode
  }

  /// <summary>
  /// Live status of a custom process node.
  /// </summary>
  public enum LiveActivityStatusTypes
  {
      None
  }
}
