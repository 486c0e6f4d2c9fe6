#region

using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Upgrade.Forms;

#endregion


namespace DalsaTix.Core.ImportExport
{

  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is valid.")]
  public partial class FormImporterExporter
  {
    /// <summary>
    ///   Indicates whether we are checking in anything to source control..
    /// </summary>
    private readonly bool isSourceControlCheckin;

    /// <summary>
    ///   This is used to indicate which objects did not get checked out because the Application
    ///   setting does not allow overwriting and being checked out by another user.
    /// </summary>
    public SourceControlItemSummaryCollection sourceControlItemsNotCheckedOut = new SourceControlItemSummaryCollection();

    /// <summary>
    ///   What is used when validating a Form the user provided.
    /// </summary>
    private FormInfo formInfo = new FormInfo();

    /// <summary>
    ///   What is used when validating a Form the user provided.
    /// </summary>
    private LegacyFormInfo legacyFormInfo = new LegacyFormInfo();


    /// <summary>
    ///   The list of security token Ids encountered when validating a Form.
    /// </summary>
    private StringCollection securityTokenIdsCollection = new StringCollection();

    /// <summary>
    ///   The list of navigation menu Ids encountered when validating a Form.
    /// </summary>
    private StringCollection navigationMenuIdsCollection = new StringCollection();

    /// <summary>
    ///   A list of all Session Variables.
    /// </summary>
    private SessionVariableCollection allSessionVariables = new SessionVariableCollection();

    /// <summary>
    ///   A list of all BusinessRules.
    /// </summary>
    private BusinessRuleCollection allBusinessRules = new BusinessRuleCollection();

    /// <summary>
    ///   A list of all Entities.
    /// </summary>
    private SPPEntityDefinitionCollection allEntities = new SPPEntityDefinitionCollection();

    /// <summary>
    ///   A list of all Web Services.
    /// </summary>
    private WebServiceCollection allWebServiceCollection = new WebServiceCollection();

    /// <summary>
    /// Field initializers run before either constructor body, so every instance gets its own
    /// repositories from the factory. Being readonly, they stay the same for the object's lifetime.
    /// </summary>
    private readonly IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
    private readonly ICustomActivityTypeRepository customActivityTypeRepository = RepositoryFactory.CreateCustomActivityTypeRepository();

    /// <summary>
    ///   The logged on resource.
    /// </summary>
    private ResourceIdentity resource = new ResourceIdentity();

    /// <summary>
    /// This is a per-instance helper, created before the constructor runs and never replaced in the
    /// code shown.
    /// </summary>
    private ImportExportHelper importExportHelper = new ImportExportHelper();

    /// <summary>
    /// Initializes a new instance of the <see cref="FormImporterExporter"/> class.
    /// </summary>
    public FormImporterExporter(ResourceIdentity loggedOnResource)
    {
      // This overload leaves isSourceControlCheckin at its default of false, so an instance built
      // this way never treats its work as a source control check-in.
      this.resource = loggedOnResource;
    }

    /// <summary>
    /// Use this overload when the work is a source control check-in. The flag is readonly, so it
    /// cannot be changed after construction.
    /// </summary>
    public FormImporterExporter(ResourceIdentity loggedOnResource, bool isSourceControlCheckin)
    {
      // This replaces the empty ResourceIdentity from the field initializer. Whatever the caller
      // passes, including null, is stored as is.
      this.resource = loggedOnResource;
      this.isSourceControlCheckin = isSourceControlCheckin;
    }
  }
}
