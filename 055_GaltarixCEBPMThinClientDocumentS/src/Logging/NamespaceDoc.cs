/*
 * Lets the unit-test assembly named below, matched by its strong-name public key, use this
 * assembly's internal types; the class below is empty.
 */
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Galtarix.CEBPM.ThinClient.DocumentServices.UnitTests, PublicKey=00240000048000009400000006020000002400005253413100040000010001002dc959e937c12b3a2bafce4598977f9b6a7b4086983c8f67328bb859dfbf9f34c8fed2d8b7c15b1b7b296a84f64f978d57b76c27aa8fc75d95c78f75ce4dfe08c9faa6cf866bafdb48ff1147031a3eef2255a8c4e6b0c813b67f4595f87bf4f76361bb9c41e4925ba2f5aca38250df6c4b94addc87e0428f134052cbd6f160af")]

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Logging
{
    class NamespaceDoc
    {
    }
}
