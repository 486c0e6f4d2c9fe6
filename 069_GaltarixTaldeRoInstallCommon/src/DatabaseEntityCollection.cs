/*
 * Keeps the databases an installation handles in a fixed 13-slot array, with one named property
 * per slot. The install flags, the scripts location and the tenant settings sit in separate
 * fields. The constructor that takes configuration decides which slots get an entity and which
 * stay null. Multi-tenancy and tenant-management installs fill only Licensing and the three tenant
 * slots, and other installs fill the ten single-tenant slots. GetEnumerator walks all 13 slots in
 * index order, null ones included, so a foreach over the collection sees nulls for the slots the
 * chosen mode leaves empty.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.TaldeRo.Install.Common
{
	/// <summary>
	/// Suppresses the code-analysis rule against the Collection suffix, which the class carries
	/// without implementing any collection interface.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "bypassing")]

  /// <summary>
  /// This class contains all internal databases instances created for TaldeRo
  /// </summary>
  public class DatabaseEntityCollection
	{
    private Boolean installDatabases;
    private Boolean overwriteIfExisting;
    private String scriptsLocation;
    private TenantSettings tenantSettings;
    /// <summary>
    /// Backing store for every database property; each constructor replaces this null with a new
    /// 13-element array before any property is set.
    /// </summary>
    private DatabaseEntity[] databaseCollection = null;
    public DatabaseEntityCollection()
    {

      // One slot per database property, indexes 0 to 12; adding a property means growing this size
      // and using the next free index in both constructors.
      databaseCollection = new DatabaseEntity[13];
      // Unlike the configuration constructor, this one fills all 13 slots and TenantSettings,
      // mixing single-tenant and tenant databases.
      Main = new DatabaseEntity();
      Audit = new DatabaseEntity();
      FinishedJobs = new DatabaseEntity();
      Forms = new DatabaseEntity();
      ProcessIntelligence = new DatabaseEntity();
      DataLayer = new DatabaseEntity();
	    GaltarixFrontOfficeServer = new DatabaseEntity();
      Licensing = new DatabaseEntity();
      ReportingAnalytics = new DatabaseEntity();
      ReportingStaging = new DatabaseEntity();
      TenantSettings = new TenantSettings();
      MasterTenantDatabase = new DatabaseEntity();
      DataCentreDatabase = new DatabaseEntity();
      TenantDatabase = new DatabaseEntity();
    }

    /// <summary>
    /// A null installData throws NullReferenceException at the mode check, after the array has been
    /// allocated.
    /// </summary>
    public DatabaseEntityCollection(ConfigurationEntity installData)
    {
      databaseCollection = new DatabaseEntity[13];
      // Either flag selects tenant mode; for example IsMultiTenancy false with
      // IsTenantManagementInstall true still takes this branch.
      if (installData.IsMultiTenancy || installData.IsTenantManagementInstall)
      {
        Main = null;
        Audit = null;
        FinishedJobs = null;
        Forms = null;
        ProcessIntelligence = null;
        DataLayer = null;
        GaltarixFrontOfficeServer = null;
        // Licensing is the only database created in both branches.
        Licensing = new DatabaseEntity();
        ReportingAnalytics = null;
        ReportingStaging = null;
        // In tenant mode TenantSettings is null too, so callers must check it before use.
        TenantSettings = null;
        MasterTenantDatabase = new DatabaseEntity();
        DataCentreDatabase = new DatabaseEntity();
        TenantDatabase = new DatabaseEntity();
      }
      else
      {
        Main = new DatabaseEntity();
        Audit = new DatabaseEntity();
        FinishedJobs = new DatabaseEntity();
        Forms = new DatabaseEntity();
        ProcessIntelligence = new DatabaseEntity();
        DataLayer = new DatabaseEntity();
        GaltarixFrontOfficeServer = new DatabaseEntity();
        Licensing = new DatabaseEntity();
        ReportingAnalytics = new DatabaseEntity();
        ReportingStaging = new DatabaseEntity();
        TenantSettings = new TenantSettings();
        // In single-tenant mode the three tenant slots stay null.
        MasterTenantDatabase = null;
        DataCentreDatabase = null;
        TenantDatabase = null;
      }

    }

    public Boolean InstallDatabases
    {
      get { return this.installDatabases; }
      set { this.installDatabases = value; }
    }

    public Boolean OverwriteIfExisting
    {
      get { return this.overwriteIfExisting; }
      set { this.overwriteIfExisting = value; }
    }

    public String ScriptsLocation
    {
      get { return this.scriptsLocation; }
      set { this.scriptsLocation = value; }
    }

    /// <summary>
    /// Stored outside the array, so enumeration never returns it.
    /// </summary>
    public TenantSettings TenantSettings
    {
      get { return this.tenantSettings; }
      set { this.tenantSettings = value; }
    }

    public DatabaseEntity Main
    {
      // Each property maps to a fixed slot; Main is index 0, which is also the first item
      // GetEnumerator yields.
      get { return databaseCollection[0]; }
      set { databaseCollection[0] = value; }
    }

    public DatabaseEntity Audit
    {
      get { return databaseCollection[1]; }
      set { databaseCollection[1] = value; }
    }

    public DatabaseEntity FinishedJobs
    {
      get { return databaseCollection[2]; }
      set { databaseCollection[2] = value; }
    }

    public DatabaseEntity Forms
    {
      get { return databaseCollection[3]; }
      set { databaseCollection[3] = value; }
    }

    public DatabaseEntity ProcessIntelligence
    {
      get { return databaseCollection[4]; }
      set { databaseCollection[4] = value; }
    }

    public DatabaseEntity DataLayer
    {
      get { return databaseCollection[5]; }
      set { databaseCollection[5] = value; }
    }

    /// <summary>
    /// This property wraps the GaltarixFrontOffice database
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "validname")]
    public DatabaseEntity GaltarixFrontOfficeServer
    {
      get { return databaseCollection[6]; }
      set { databaseCollection[6] = value; }
    }

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "validname")]
    public DatabaseEntity Licensing
    {
      get { return databaseCollection[7]; }
      set { databaseCollection[7] = value; }
    }

	public DatabaseEntity ReportingAnalytics
	{
		get { return databaseCollection[8]; }
		set { databaseCollection[8] = value; }
	}

	public DatabaseEntity ReportingStaging
	{
		get { return databaseCollection[9]; }
		set { databaseCollection[9] = value; }
	}

	/// <summary>
	/// This property wraps the MasterTenantManagementDatabase
	/// </summary>
	public DatabaseEntity MasterTenantDatabase
	{
		get { return databaseCollection[10]; }
		set { databaseCollection[10] = value; }
	}
	/// <summary>
	/// This property wraps the data centre database
	/// </summary>
	public DatabaseEntity DataCentreDatabase
	{
		get { return databaseCollection[11]; }
		set { databaseCollection[11] = value; }
	}

	public DatabaseEntity TenantDatabase
	{
		get { return databaseCollection[12]; }
		set { databaseCollection[12] = value; }
	}

	/// <summary>
	/// foreach can use this public method directly; items come back as object in slot order and
	/// need casting to DatabaseEntity.
	/// </summary>
	public IEnumerator GetEnumerator()
    {
      return databaseCollection.GetEnumerator();
    }
  }
}
