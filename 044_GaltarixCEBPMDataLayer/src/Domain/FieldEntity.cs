using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Implementation;
using Galtarix.CEBPM.DataLayer.Implementation.Data;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Persistent state of a field of a folder or document: its definition (name, type, verification
    /// settings) taken from the folder or document type, and its value with the extraction data.
    /// </summary>
    [ObjectType]
    public class FieldEntity : VersionedEntity, IOwnedEntity<RepositoryObjectEntity>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<TableRowEntity> _rows = new List<TableRowEntity>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<Alternative> _alternatives = new List<Alternative>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> _ocrWordAssociations = new List<int>();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Table _table;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _rowsOrder = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _rowsSorted;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _valid = true;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pageIndex = -1;

        #region Definition

        /// <summary>Gets or sets the id of the field in its folder or document type.</summary>
        [ObjectTypeMember]
        public virtual string FieldId { get; set; }

        [ObjectTypeMember]
        public virtual string Name { get; set; }

        [ObjectTypeMember]
        public virtual FieldType FieldType { get; set; }

        /// <summary>Gets or sets a value indicating whether the field is inherited by subfolders.</summary>
        [ObjectTypeMember]
        public virtual bool Inherited { get; set; }

        /// <summary>Gets or sets the level of the folder type that defines the field.</summary>
        [ObjectTypeMember]
        public virtual int Level { get; set; }

        [ObjectTypeMember]
        public virtual string DefaultValue { get; set; }

        [ObjectTypeMember]
        public virtual bool UseInVerification { get; set; }

        [ObjectTypeMember]
        public virtual FieldVerificationMode VerificationMode { get; set; }

        #endregion

        #region Value

        [ObjectTypeMember]
        public virtual string Text { get; set; }

        [ObjectTypeMember]
        public virtual int Left { get; set; }

        [ObjectTypeMember]
        public virtual int Top { get; set; }

        [ObjectTypeMember]
        public virtual int Width { get; set; }

        [ObjectTypeMember]
        public virtual int Height { get; set; }

        [ObjectTypeMember]
        public virtual int PageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }

        [ObjectTypeMember]
        public virtual bool ExtractionConfident { get; set; }

        [ObjectTypeMember]
        public virtual string ErrorDescription { get; set; }

        [ObjectTypeMember]
        public virtual bool Valid
        {
            get { return _valid; }
            set { _valid = value; }
        }

        [ObjectTypeMember]
        public virtual bool ForcedValid { get; set; }

        [ObjectTypeMember]
        public virtual string ForcedValidDescription { get; set; }

        [ObjectTypeMember]
        public virtual DateTime? DateValue { get; set; }

        [ObjectTypeMember]
        public virtual double? DoubleValue { get; set; }

        [ObjectTypeMember]
        public virtual bool Verified { get; set; }

        [ObjectTypeMember]
        public virtual double Confidence { get; set; }

        [ObjectTypeMember]
        public virtual int Tag { get; set; }

        [ObjectTypeMember]
        public virtual string StringTag { get; set; }

        [ObjectTypeMember]
        public virtual bool UseForStatistics { get; set; }

        [ObjectTypeMember]
        public virtual bool SuppressTraining { get; set; }

        [ObjectTypeMember]
        public virtual bool TrainingNeeded { get; set; }

        [ObjectTypeMember]
        public virtual string ValidatedText { get; set; }

        [ObjectTypeMember]
        public virtual bool Dirty { get; set; }

        [ObjectTypeMember]
        public virtual bool Preserve { get; set; }

        #endregion

        #region Original values

        [ObjectTypeMember]
        public virtual int OriginalHeight { get; set; }

        [ObjectTypeMember]
        public virtual int OriginalWidth { get; set; }

        [ObjectTypeMember]
        public virtual int OriginalTop { get; set; }

        [ObjectTypeMember]
        public virtual int OriginalLeft { get; set; }

        [ObjectTypeMember]
        public virtual int OriginalPageIndex { get; set; }

        [ObjectTypeMember]
        public virtual bool? OriginalValid { get; set; }

        [ObjectTypeMember]
        public virtual bool OriginalVerified { get; set; }

        [ObjectTypeMember]
        public virtual string OriginalText { get; set; }

        #endregion

        #region Associations

        /// <summary>Gets or sets the folder or document the field belongs to.</summary>
        public virtual RepositoryObjectEntity Owner { get; set; }

        /// <summary>Gets or sets the table value of a table field, null for other fields.</summary>
        [ObjectTypeMember]
        public virtual Table Table
        {
            get { return _table; }
            set
            {
                _table = value;
                if (_table != null)
                {
                    _table.SetField(this);
                }
            }
        }

        /// <summary>Gets the rows of a table field, in their stored order.</summary>
        [ObjectTypeMember]
        public virtual IList<TableRowEntity> Rows
        {
            get
            {
                // The stored order is applied once the collection is loaded, as for folder documents.
                if (!RowsSorted && NHibernateSessionScope.IsInitialized(_rows))
                {
                    CollectionOrderHelper.RestoreCollectionOrder(_rows, _rowsOrder, row => row.GetIdAsString());
                    RowsSorted = true;
                }

                return _rows;
            }
        }

        /// <summary>Gets or sets the stored order of the rows.</summary>
        [ObjectTypeMember]
        public virtual string RowsOrder
        {
            get
            {
                if (RowsSorted)
                {
                    _rowsOrder = SerializeRowsOrder();
                }

                return _rowsOrder;
            }

            set { _rowsOrder = value; }
        }

        /// <summary>Gets the alternative values found for the field.</summary>
        [ObjectTypeMember]
        public virtual IList<Alternative> Alternatives
        {
            get { return _alternatives; }
            protected set { _alternatives = value; }
        }

        /// <summary>Gets or sets the ids of the OCR words the value was read from.</summary>
        [ObjectTypeMember]
        public virtual List<int> OcrWordAssociations
        {
            get { return _ocrWordAssociations; }
            set { _ocrWordAssociations = value ?? new List<int>(); }
        }

        [ObjectTypeMember]
        protected internal virtual bool RowsSorted
        {
            get { return _rowsSorted; }
            set { _rowsSorted = value; }
        }

        RepositoryObjectEntity IOwnedEntity<RepositoryObjectEntity>.Owner
        {
            get { return Owner; }
            set { Owner = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the field as changed: the owner regenerates its display name on next read.
        /// </summary>
        public virtual void OnChanged()
        {
            Dirty = true;
            if (Owner != null)
            {
                Owner.FieldValueChanged = true;
            }
        }

        /// <summary>
        /// Sets the alternatives of the field.
        /// </summary>
        public virtual void SetAlternatives(IEnumerable<Alternative> alternatives)
        {
            _alternatives.Clear();
            foreach (var alternative in alternatives)
            {
                alternative.Field = this;
                _alternatives.Add(alternative);
            }
        }

        /// <summary>
        /// Clears the ids of the rows so that new ones are generated on save.
        /// </summary>
        public virtual void ResetRowsIds()
        {
            foreach (var row in _rows)
            {
                row.ResetId();
            }

            RowsSorted = true;
        }

        /// <summary>
        /// Copies the definition of the field (not its value) into a new entity.
        /// </summary>
        public virtual FieldEntity CloneDefinition()
        {
            return new FieldEntity
            {
                FieldId = FieldId,
                Name = Name,
                FieldType = FieldType,
                Inherited = Inherited,
                Level = Level,
                DefaultValue = DefaultValue,
                Text = DefaultValue,
                UseInVerification = UseInVerification,
                VerificationMode = VerificationMode,
                Table = Table != null ? new Table(Table.ColumnsList.Select(column => column.Clone())) : null
            };
        }

        protected internal virtual string SerializeRowsOrder()
        {
            return CollectionOrderHelper.SerializeCollectionOrder(_rows.Where(row => row.Id.HasValue).Select(row => row.Id.ToString()));
        }

        protected internal override RepositoryContext FindContext()
        {
            return Owner != null ? Owner.FindContext() : null;
        }

        #endregion
    }
}
