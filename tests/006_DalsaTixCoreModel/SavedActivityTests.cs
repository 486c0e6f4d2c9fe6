/*
 * Checks that SetSavedActivityDataFromXml reads the input variables from the SavedVariables XML
 * while the output variable set up in code stays in place.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Variables;
using Xunit;

namespace Tests.CoreModel
{
    public class SavedActivityTests
    {
        [Fact]
        public void LoadingSavedInputsKeepsTheOutputVariables()
        {
            // InputVariables starts null and the XML carries no output variables, so the first
            // assertion needs the read to supply the input list and the second needs OUT left
            // untouched.
            var saved = new SavedActivity { InputOutputVariables = new InputOutputVariables { InputVariables = null } };
            saved.InputOutputVariables.OutputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "OUT" } });
            saved.SavedVariables = "<savedactivity><inputoutputvariables><inputvariables><variable><varid>IN</varid><vartype>0</vartype><varvalue>a</varvalue></variable></inputvariables></inputoutputvariables><actualtime>3</actualtime><workingtime>2</workingtime></savedactivity>";

            saved.SetSavedActivityDataFromXml();

            Assert.Equal("IN", saved.InputOutputVariables.InputVariables[0].Identity.Id);
            Assert.Equal("OUT", saved.InputOutputVariables.OutputVariables[0].Identity.Id);
        }
    }
}
