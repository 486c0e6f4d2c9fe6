/*
 * Holds the SQL script texts or paths for one database: create, drop, initialise, conversion,
 * post-upgrade, and file-storage create and drop. These are settable strings with no checks, so
 * each one is null until assigned.
 */
using System;

namespace Galtarix.TaldeRo.Install.Common
{
  /// <summary>
  /// This class wraps the database scripts used for the installation
  /// of TaldeRo
  /// </summary>
  public class DatabaseScriptEntity
  {
    private String createScript;
    private String dropScript;
    private String initialiseScript;
    private String conversionScript;

    public DatabaseScriptEntity()
    {
    }

    public String CreateScript
    {
      get { return createScript; }
      set { createScript = value; }
    }

    public String DropScript
    {
      get { return dropScript; }
      set { dropScript = value; }
    }

    /// <summary>
    /// The property spelling InitializeScript differs from its field initialiseScript.
    /// </summary>
    public String InitializeScript
    {
      get { return initialiseScript; }
      set { initialiseScript = value; }
    }

    public String ConversionScript
    {
      get { return conversionScript; }
      set { conversionScript = value; }
    }

    /// <summary>
    /// These last three are auto-properties with no named field and are likewise null until set.
    /// </summary>
    public String PostUpgradeScript { get; set; }

    public String FileStorageCreateScript { get; set; }

    public String FileStorageDropScript { get; set; }
  }
}
