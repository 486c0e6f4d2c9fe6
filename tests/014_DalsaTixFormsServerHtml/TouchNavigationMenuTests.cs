/*
 * Builds a three-level navigation tree, Top then Claims then OpenClaim, and checks that the
 * deployer made by NavigationDeployerFactory writes the deepest node's external form link into its
 * client template.
 */
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Deployer.Navigation;
using Xunit;

namespace Tests.FormsServerHtml
{
    public class TouchNavigationMenuTests
    {
        private static treenode Node(string id, params treenode[] children)
        {
            // Id and name are the same, the external form link is built from the id, the parent is
            // an empty identity, and the children are appended afterwards.
            var node = new treenode { id = id, name = id, externalform = "http://example.test/" + id, parent = new NavigationMenuIdentity(), nodes = new treenodecollection() };
            node.nodes.AddRange(children);
            return node;
        }

        [Fact]
        public void ATouchMenusButtonDeploysTheItemsBelowIt()
        {
            var menu = new NavigationMenu();
            menu.Identity.Name = "Main";
            menu.NavigationData.treenode.Add(Node("Top", Node("Claims", Node("OpenClaim"))));

            // The deploy receives true and an empty set of session variables; the code checked is
            // the client-side template.
            string code = NavigationDeployerFactory.CreateNavigationDeployer(menu, 3).Deploy(true, new SessionVariableCollection()).ClientSideCode.Template;
            // The leaf sits two levels below the button's node, so its link appearing shows that
            // the deep items are deployed.
            Assert.Contains("http://example.test/OpenClaim", code);
        }
    }
}
