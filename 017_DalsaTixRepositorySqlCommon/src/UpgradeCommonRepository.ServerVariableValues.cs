/*
 * Holds two private upgrade helpers. One writes a variable's value at server level through the
 * given variable repository and falls back to a second update call when the first reports failure.
 * The other builds a resource access entry from an identity and access type.
 */
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;

namespace DalsaTix.Repository.SqlCommon {
  public partial class UpgradeCommonRepository : BaseRepository, IUpgradeRepository {

    #region Methods

    private void UpdateServerVariableValueForUpgrade(Core.Model.Variables.VariableValue updatedVariable, IVariableRepository variableRepository) {
      ArgumentValidator.ValidateForNotNull("updatedVariable", updatedVariable);

      try {
        var ucvm = new Core.Model.Variables.UpdateVariableValue();
        ucvm.SimpleVariable = new Core.Model.Variables.Variable();
        ucvm.SimpleVariable.Identity = new Core.Model.Variables.VariableIdentity();
        ucvm.SimpleVariable.Identity.Id = updatedVariable.VarId;
        // Owner is set to the server id, so the update addresses the server's own copy of the
        // variable.
        ucvm.SimpleVariable.Identity.OwnerId = GlobalSettings.ServerId;

        ucvm.SimpleVariable.VariableType = updatedVariable.VariableType;
        ucvm.SimpleVariable.Value = updatedVariable.Value;
        ucvm.GetServerLevelVariableOnly = true;

        bool success = variableRepository.UpdateVariableValue(ucvm, null, false, 0);
        // A false result triggers UpdateVariableValue2 with the same request.
        if (success == false) {
          variableRepository.UpdateVariableValue2(ucvm, null, false, 0, false);
        }
      } catch (DbException dbex) {
        // Only DbException is wrapped as DatabaseWriteFailed; any other exception passes through
        // unchanged.
        throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseWriteFailed, dbex);
      }
    }


    private Core.Model.Resources.ResourceAccess BuildResourceAccess(Core.Model.Resources.ResourceIdentity resourceIdentity, AccessType accessType) {
      // PermissionType is always None here; only the access type and identity vary.
      return new Core.Model.Resources.ResourceAccess { AccessType = accessType, PermissionType = PermissionType.None, ResourceIdentity = resourceIdentity };
    }

    #endregion
  }
}
