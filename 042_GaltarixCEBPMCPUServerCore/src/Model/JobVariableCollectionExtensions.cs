/*
 * Picks the single output variable whose type maps to the core Document variable type.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Variables;
using Galtarix.CEBPM.CPUServer.Common;

namespace Galtarix.CEBPM.CPUServer.Core.Model
{
  public static class JobVariableCollectionExtensions
  {
    [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "TA contract uses this type")]
    public static JobVariable GetSingleDocumentVariable(this JobVariableCollection variables)
    {
      if (variables == null)
      {
        return null;
      }

      JobVariable result = null;
      // A null collection or no match gives null, and one match is returned. A second match
      // throws, so with three variables where the second and third are document variables, the
      // third raises InvalidOperationException.
      foreach (var jobVariable in variables)
      {
        if (jobVariable.VariableType.ConvertToCoreModel() == DalsaTix.Core.Model.Enumerations.VariableType.Document)
        {
          if (result == null)
          {
            result = jobVariable;
          }
          else
          {
            throw new InvalidOperationException(
              "Output variables contain more than one configured document variable.");
          }
        }
      }

      return result;
    }
  }
}
