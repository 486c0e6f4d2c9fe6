/*
 * Models the column layout of a table. A column holds an immutable default value, a global column
 * id and a visibility flag, and a table model is an ordered list of columns with a name and a
 * guid. A model can be read from a tablemod element, built from a TableField by asking the table
 * column manager for each column's global id, or written out as a new tablemod element placed
 * after an existing node. Equality between models compares the column lists position by position.
 */
using DalsaTix.Core.Model.Capture;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Linq;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    [DebuggerDisplay("Id={GlobalColumnId}")]
    internal class KttTableColumn : IEquatable<KttTableColumn>
    {
        public KttTableColumn(string defaultValue, int globalColumnId, bool isVisible)
        {
            DefaultValue = defaultValue;
            GlobalColumnId = globalColumnId;
            IsVisible = isVisible;
        }

        public string DefaultValue { get; }

        public int GlobalColumnId { get; }

        public bool IsVisible { get; }

        /// <summary>
        /// Two columns are equal when the default value and the global column id match; IsVisible
        /// is not compared.
        /// </summary>
        public bool Equals(KttTableColumn? other)
        {
            if (other == null)
            {
                return false;
            }
            return other.DefaultValue == DefaultValue && other.GlobalColumnId == GlobalColumnId;
        }

        public override string ToString()
        {
            return $"(gcid: {GlobalColumnId}; default: {DefaultValue})";
        }
    }

    [DebuggerDisplay("Name = {Name}, Columns.Count = {Columns.Count}")]
    internal class KttTableModel : IEquatable<KttTableModel>
    {
        /// <summary>
        /// Shared trace source for equality diagnostics; its verbose events log both models on each
        /// comparison.
        /// </summary>
        private static readonly TraceSource TraceSource = Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics.Logger.GetTransConfLogger()
                                                                                        .Source;

        public string Name { get; set; }

        /// <summary>
        /// Each new model gets a random guid unless one is assigned, as ConvertToTableModel does
        /// with the stored one.
        /// </summary>
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public List<KttTableColumn> Columns { get; } = new List<KttTableColumn>();

        /// <summary>
        /// Returns <code>true</code> if <paramref name="other">provided instance</paramref> semantically is equal to the current one.
        /// In this case all the columns are equal by the meaning.
        /// <para>The <see cref="KttTableModel.Name"/> is NOT considered as difference.</para>
        /// </summary>
        public bool Equals(KttTableModel? other)
        {
            if (other == null)
            {
                TraceSource.TraceEvent(TraceEventType.Warning, 0x1, "KttTableModel.Equals(null)");
                return false;
            }

            TraceSource.TraceEvent(TraceEventType.Verbose, 0x1, "KttTableModel.Equals({0}) this:{1}", other, this);

            // The guid is ignored as well, and order matters: columns [A, B] and [B, A] are not
            // equal.
            if (other.Columns.Count != Columns.Count)
            {
                return false;
            }

            for (int i = 0; i < Columns.Count; i++)
            {
                // Uses the column Equals, so models that differ only in column visibility still
                // compare equal.
                if (!Columns[i]
                        .Equals(other.Columns[i]))
                {
                    return false;
                }
            }

            TraceSource.TraceEvent(TraceEventType.Verbose, 0x1, "KttTableModel.Equals: exit with true");
            return true;
        }

        /// <summary>
        /// Inserts new <see cref="KttTableModel">table model</see> after the <paramref name="lastTableModelNode"/>.
        /// </summary>
        public XElement InsertAt(XElement lastTableModelNode)
        {
            var newTableModelNode = new XElement("tablemod");
            newTableModelNode.SetAttributeValue("version", 1);
            newTableModelNode.SetAttributeValue("name", Name);
            // An empty or null Guid is replaced by a fresh one in the written element only; the
            // model's Guid property stays as it was.
            newTableModelNode.SetAttributeValue("guid", string.IsNullOrEmpty(Guid) ? System.Guid.NewGuid().ToString() : Guid);

            foreach (KttTableColumn column in Columns)
            {
                var modColNode = new XElement("modcol");
                modColNode.SetAttributeValue("deflt", column.DefaultValue);

                // The visible attribute is written only for hidden columns, always as 0, and
                // ConvertToTableModel reads an absent attribute back as visible.
                if (column.IsVisible == false) { modColNode.SetAttributeValue("visible", column.IsVisible ? "1" : "0"); }

                modColNode.SetAttributeValue("glbcol", column.GlobalColumnId);
                newTableModelNode.Add(modColNode);
            }

            // The given node must already have a parent, since AddAfterSelf needs one; the new
            // node is returned so that callers can keep inserting after it.
            lastTableModelNode.AddAfterSelf(newTableModelNode);
            return newTableModelNode;
        }

        public override string ToString()
        {
            return $"Name = {Name}, Columns.Count = {Columns.Count} Columns: {string.Join(",", Columns)}";
        }

        internal static KttTableModel ConvertToTableModel(XElement modelNode)
        {
            // The name and guid attributes, and each column's deflt and glbcol attributes, are
            // required, and a missing one throws; a non-numeric glbcol makes int.Parse throw.
            KttTableModel model = new KttTableModel
                                  {
                                      Name = modelNode.Attribute("name").Value,
                                      Guid = modelNode.Attribute("guid").Value,
                                  };

            // add all columns
            foreach (XElement xelement in modelNode.Elements("modcol"))
            {
                string defaultValue = xelement.Attribute("deflt").Value;
                // Any visible value other than 1 means hidden.
                bool isVisible = (xelement.Attribute("visible") == null) || (xelement.Attribute("visible").Value == "1");
                int globalColId = int.Parse(xelement.Attribute("glbcol").Value);

                model.Columns.Add(new KttTableColumn(defaultValue, globalColId, isVisible));
            }
            return model;
        }

        /// <summary>
        /// The resulting model keeps its random default guid and has no name, and every column is
        /// marked visible.
        /// </summary>
        public static KttTableModel CreateTableModelFromTableField(Tables tables, TableField newTaTableField)
        {
            KttTableModel newTableModel = new KttTableModel();
            foreach (SimpleField column in newTaTableField.FieldColumns.ToList())
            {
                // A null default value becomes an empty string, so it compares equal to a stored
                // empty deflt.
                var defaultValue = column.DefaultValue == null ? string.Empty : column.DefaultValue.ToString();

                // The global id is resolved by the table column manager from the column's
                // identity, names and predefined flag.
                int gblColumnId = tables.TableColumnManager.GetGlobalColumnId(column.Identity.Id,
                                                                              column.Name,
                                                                              column.DisplayName,
                                                                              column.IsPredefinedColumn);

                newTableModel.Columns.Add(new KttTableColumn(defaultValue, gblColumnId, true));
            }
            return newTableModel;
        }
    }
}
