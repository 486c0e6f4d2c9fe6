/*
 * Declares a serializable collection of TableControlColumn items tied to the core
 * TableControlColumn type through BaseCollection, adding nothing of its own; the contract name and
 * namespace set how the list appears on the wire.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Forms.Controls;
    using System.Runtime.Serialization;

    [CollectionDataContract(Name = "TableControlColumnCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TableControlColumnCollection : BaseCollection<TableControlColumn, DalsaTix.Core.Model.Forms.Controls.TableControlColumn>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableControlColumnCollection"/> class.
        /// </summary>
        public TableControlColumnCollection()
        {
        }
    }
}
