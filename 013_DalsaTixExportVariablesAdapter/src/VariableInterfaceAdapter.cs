/*
 * Resolves script variables for one document at a time. The constructor fixes the document type,
 * and SetCurrentDocument swaps in the document, its table and batch fields, its folder and the
 * folder map. Expand replaces each {name} through Lookup. IndexValue and BatchValue each search
 * two field sources and return an empty string when both miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Export.VariablesAdapter
{
	/// <summary>
	/// The variables a release or setup script reads: the index fields of the document being
	/// released, the batch (folder) fields, and the document's own values, looked up by name with or
	/// without their curly braces.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ComVisible(true)]
	public class VariableInterfaceAdapter : IVariableInterfaceAdapter
	{
		/// <summary>
		/// Braces cannot occur inside a name, so in "{a{b}}" only "{b}" matches. Group 1 is the
		/// name without its braces.
		/// </summary>
		private static readonly Regex VariablePattern = new Regex(@"\{([^{}]+)\}", RegexOptions.Compiled);

		private DocumentType documentType;
		private Document document;
		private string documentId;
		private string documentName;
		private RuntimeFieldDataCollection tableFields;
		private RuntimeFieldDataCollection batchFields;
		private Folder folder;
		private Dictionary<string, Folder> folderIdFolderMap;

		public VariableInterfaceAdapter(DocumentType documentType)
		{
			this.documentType = documentType;
		}

		public DocumentType getDocumentType()
		{
			return this.documentType;
		}

		/// <summary>
		/// Sets the document whose values the script reads next.
		/// </summary>
		public void SetCurrentDocument(Document document, string documentId, string documentName, RuntimeFieldDataCollection tableFields, Folder folder, RuntimeFieldDataCollection batchFields, Dictionary<string, Folder> folderIdFolderMap)
		{
			this.document = document;
			this.documentId = documentId;
			this.documentName = documentName;
			this.tableFields = tableFields;
			this.folder = folder;
			this.batchFields = batchFields;
			this.folderIdFolderMap = folderIdFolderMap;
		}

		public IVarNamesAdapter Names
		{
			get
			{
				var summaries = new FieldSummaryCollection();
				// The current document's own fields are preferred. Only when there is no document,
				// or it has no field list, does the code fall back to every field of every field
				// group of the type.
				if (this.document != null && this.document.Fields != null)
				{
					foreach (var field in this.document.Fields)
					{
						summaries.Add(new FieldSummary { Id = field.Id, Name = field.Name });
					}
				}
				else if (this.documentType != null && this.documentType.FieldGroups != null)
				{
					foreach (var field in this.documentType.FieldGroups.SelectMany(g => g.Fields))
					{
						summaries.Add(new FieldSummary { Id = field.Identity.Id, Name = field.Name });
					}
				}

				return new VarNamesAdapter(summaries);
			}
		}

		/// <summary>
		/// Replaces each {name} in the text with the index field, batch field or document value of
		/// that name; names that match nothing are left as they are.
		/// </summary>
		public string Expand(string strText)
		{
			if (string.IsNullOrEmpty(strText))
			{
				return strText;
			}

			// A null lookup keeps the whole match, braces included, so "{Unknown}" stays as
			// written. An existing field with an empty value replaces the placeholder with
			// nothing.
			return VariablePattern.Replace(strText, m => this.Lookup(m.Groups[1].Value) ?? m.Value);
		}

		public string GaltarixValue(string name)
		{
			// DocumentValue is tried first, so a field named like a built-in (e.g. Name) is hidden
			// by the document name unless that name is null.
			return this.DocumentValue(VarNamesAdapter.Unwrap(name)) ?? this.IndexValue(name);
		}

		public string IndexValue(string name)
		{
			return FieldValue(this.document == null ? null : this.document.Fields, name) ?? FieldValue(this.tableFields, name) ?? string.Empty;
		}

		public string BatchValue(string name)
		{
			return FieldValue(this.batchFields, name) ?? FieldValue(this.folder == null ? null : this.folder.Fields, name) ?? string.Empty;
		}

		public void Dispose()
		{
			this.document = null;
			this.tableFields = null;
			this.batchFields = null;
			this.folder = null;
			this.folderIdFolderMap = null;
		}

		private string Lookup(string name)
		{
			// Fields are tried before the built-in names, the reverse of GaltarixValue. In Expand,
			// a field called DocumentId therefore hides the document id.
			return FieldValue(this.document == null ? null : this.document.Fields, name)
				?? FieldValue(this.tableFields, name)
				?? FieldValue(this.batchFields, name)
				?? this.DocumentValue(name);
		}

		private string DocumentValue(string name)
		{
			switch (name.ToUpperInvariant())
			{
				case "DOCUMENTID":
					return this.documentId;
				case "DOCUMENTNAME":
				case "NAME":
					return this.documentName;
				case "DOCUMENTTYPE":
				case "DOCUMENTCLASS":
					return this.documentType != null ? this.documentType.Name
						: this.document != null && this.document.DocumentType != null ? this.document.DocumentType.Identity.Name : null;
				case "FOLDERID":
					return this.folder == null ? null : this.folder.Id;
				case "FOLDERNAME":
					return this.folder == null ? null : this.folder.Name;
				case "PARENTFOLDERNAME":
					Folder parent;
					// This needs the folder, the map and a parent id. A parent id that is missing
					// from the map also gives null rather than throwing.
					return this.folder != null && this.folderIdFolderMap != null && this.folder.ParentId != null
						&& this.folderIdFolderMap.TryGetValue(this.folder.ParentId, out parent) ? parent.Name : null;
				default:
					return null;
			}
		}

		private static string FieldValue(RuntimeFieldDataCollection fields, string name)
		{
			if (fields == null || string.IsNullOrEmpty(name))
			{
				return null;
			}

			string unwrapped = VarNamesAdapter.Unwrap(name);
			// The first field whose name matches case-insensitively wins, so duplicate names
			// resolve to the earliest one in the collection.
			var field = fields.FirstOrDefault(f => string.Equals(f.Name, unwrapped, StringComparison.OrdinalIgnoreCase));
			// A field with a null value converts to an empty string, which tells callers the field
			// exists, unlike the null returned when no field matches. The invariant culture keeps
			// numbers and dates independent of the worker's locale.
			return field == null ? null : Convert.ToString(field.Value ?? string.Empty, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
