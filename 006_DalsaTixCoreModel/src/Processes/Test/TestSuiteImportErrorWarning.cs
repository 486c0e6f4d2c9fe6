namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents a test suite import warning.
  /// </summary>
  [DataContract]
  public class TestSuiteImportErrorWarning
  {
    /// <summary>
    /// Gets or sets the test suite.
    /// </summary>
    /// <value>The test suite.</value>
    [DataMember]
    public TestSuiteIdentity TestSuite { get; set; }

    /// <summary>
    /// Gets or sets the warnings.
    /// </summary>
    /// <value>The warnings.</value>
    [DataMember]
    public ImportWarningsInfoCollection Warnings { get; set; }

    /// <summary>
    /// Gets or sets the errors.
    /// </summary>
    /// <value>The errors.</value>
    [DataMember]
    public ImportErrorsInfoCollection Errors { get; set; }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void Initialize()
    {
      // DataContractSerializer skips constructors and field initializers, so without this the
      // collections and the suite identity would stay null whenever the payload omits them.
      Warnings = new ImportWarningsInfoCollection();
      Errors = new ImportErrorsInfoCollection();
      this.TestSuite = new TestSuiteIdentity();
    }

    /// <summary>
    /// Called when [deserializing].
    /// </summary>
    /// <param name="context">The context.</param>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      // Runs before any member is read, so values present in the payload still overwrite these
      // defaults.
      Initialize();
    }
  }
}
