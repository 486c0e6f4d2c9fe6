/*
 * Exposes a document-services folder as a tree of documents and subfolders that can be built from
 * a data-layer folder, serialized as a data contract, and written back. The internal data-layer
 * constructor copies state, loads documents according to the load options and recurses into
 * subfolders, while UpdateDataLayer pushes edits back. Four static tables, keyed by the same
 * opaque field ids, let callers read or write a system property by id. Reads work either from a
 * loaded Folder or straight from an IFolderInfo; writes work either on a Folder or on an IFolder.
 * Recursive helpers walk the tree to collect document ids, rejections and variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;

using Microsoft.Practices.EnterpriseLibrary.Common.Utility;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Serializable]
    [DataContract]
    public class Folder : FieldContainer
    {
        [DataMember(Name = "type")]
        public FolderType Type { get; set; }

        [DataMember(Name = "level")]
        public int Level { get; set; }

        [DataMember(Name = "documents")]
        public IList<Document> Documents { get; set; }

        [DataMember(Name = "folders")]
        public IList<Folder> Folders { get; set; }

        [DataMember(Name = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [DataMember(Name = "lastAccessedAt")]
        public DateTime? LastAccessedAt { get; set; }

        [DataMember(Name = "internalName")]
        internal string InternalName { get; set; }

        /// <summary>
        /// Only the data-layer constructor sets this; it carries no DataMember, so data-contract
        /// serialization leaves it out.
        /// </summary>
        internal IFolder DataLayerFolder { get; private set; }

        /// <summary>
        /// Each entry reads a value straight from an IFolderInfo; entries that call LoadFields,
        /// LoadDocuments or LoadSubfolders query the data layer on every lookup. Keys match
        /// FolderGetters, so one field id yields the equivalent value from either source.
        /// </summary>
        private static readonly Dictionary<string, Func<IFolderInfo, object>> FolderInfoGetters = new Dictionary<string, Func<IFolderInfo, object>>
        {
            { "F938266C4CC640FC8C289D1FE732CD3E", fi => fi.Id },
            { "AC1929D2A30444979E0E2205BCC5F533", fi => fi.DisplayName },
            { "7DD998F6134D469DBA4FD7BD44ADF60D", f => f.NamingCustomText },
            { "F54574DE15514CD58572E40F8BEA6FE2", fi => fi.ParentFolderId },

            { "9573A20A21AB4B3CB21137F139966C72", fi => fi.FolderType.Id },
            { "0AFBFAD4D6C74C9BBD809DFD6AB799AF", fi => fi.FolderType.Name },
            { "5EDE5526336A438C9B1B521BC603F57D", fi => fi.FolderType.Version },
            { "D735014F88744E3899D6AB8EAA84634A", fi => fi.ReviewValid },
            { "D03C74648AA54281B6DC8891BA8BAB13", fi => fi.ReviewForceValid },
            { "5B83535412F142669762C8C08CFE690F", fi => fi.Valid },
            { "037EE38EF08F48B485DD62F0214E5C34", fi => fi.Verified },

            { "EEB1999168994F5FB9FF3B3048B4647D", fi => ToFields(fi.LoadFields(), true, ActivityType.NoActivity) },

            { "4709E8D71A8C43D89E45DD8CA8A1DF77", fi => fi.DocumentIds.Count },
            { "8A3DFE7947444402A4FB47BD0CA2ADD5", ToDocumentsData },
            { "977FDDF33E114A72BEADA1BA4C3A1628", ToSubFoldersData },
            { "D0D4F7EB416C4E91BD8A10FC805D5390", fi => fi.ErrorDescription },

            { "A26F4EB254824DBFB181B698AAE15605", fi => GetHasFolderInfoRejections(fi) },
            { "E98B7081499C4DF1A3CD89288FEF376B", f => f.LoadDocuments().Any(Document.GetIsRejectedByFailure) }
        };

        /// <summary>
        /// Mirror of FolderInfoGetters over an already loaded Folder, so no data-layer calls happen
        /// here; the subfolder and document lists must already be populated.
        /// </summary>
        private static readonly Dictionary<string, Func<Folder, object>> FolderGetters = new Dictionary<string, Func<Folder, object>>
        {
            { "F938266C4CC640FC8C289D1FE732CD3E", f => f.Id },
            { "AC1929D2A30444979E0E2205BCC5F533", f => f.Name },
            { "7DD998F6134D469DBA4FD7BD44ADF60D", f => f.InternalName },
            { "F54574DE15514CD58572E40F8BEA6FE2", f => f.ParentId },

            { "9573A20A21AB4B3CB21137F139966C72", f => f.Type.Id },
            { "0AFBFAD4D6C74C9BBD809DFD6AB799AF", f => f.Type.Name },
            { "5EDE5526336A438C9B1B521BC603F57D", f => f.Type.Version },
            { "D735014F88744E3899D6AB8EAA84634A", f => f.ReviewValid },
            { "D03C74648AA54281B6DC8891BA8BAB13", f => f.ReviewForceValid },
            { "5B83535412F142669762C8C08CFE690F", f => f.Valid },
            { "037EE38EF08F48B485DD62F0214E5C34", f => f.Verified },

            { "EEB1999168994F5FB9FF3B3048B4647D", f => f.Fields },
            { "D0D4F7EB416C4E91BD8A10FC805D5390", f => f.ErrorDescription },

            { "4709E8D71A8C43D89E45DD8CA8A1DF77", f => f.Documents.Count },
            { "8A3DFE7947444402A4FB47BD0CA2ADD5", f => f.ToDocumentsData() },
            { "977FDDF33E114A72BEADA1BA4C3A1628", f => f.ToSubFoldersData() },

            { "A26F4EB254824DBFB181B698AAE15605", f => GetHasFolderRejections(f) },
            { "E98B7081499C4DF1A3CD89288FEF376B", f => f.Documents.Any(Document.GetIsRejectedByFailure) }
        };

        /// <summary>
        /// Id and InternalName keep null as null and otherwise go through Convert.ToString. The
        /// four flag entries use Convert.ToBoolean, which turns null into false. TypeXml and
        /// ErrorDescription are hard casts, so a non-string value throws InvalidCastException. The
        /// TypeXml key can be written but has no entry in either getter table.
        /// </summary>
        private static readonly Dictionary<string, Action<Folder, object>> Setters = new Dictionary<string, Action<Folder, object>>
        {
            { "F938266C4CC640FC8C289D1FE732CD3E", (f, v) => f.Id = v == null ? null : Convert.ToString(v) },
            { "7DD998F6134D469DBA4FD7BD44ADF60D", (f, v) => f.InternalName = v == null ? null : Convert.ToString(v) },
            { "87CD1C8417224896876BC80C77D21A01", (f, v) => f.TypeXml = (string)v },
            { "D735014F88744E3899D6AB8EAA84634A", (f, v) => f.ReviewValid = Convert.ToBoolean(v) },
            { "D03C74648AA54281B6DC8891BA8BAB13", (f, v) => f.ReviewForceValid = Convert.ToBoolean(v) },
            { "5B83535412F142669762C8C08CFE690F", (f, v) => f.Valid = Convert.ToBoolean(v) },
            { "037EE38EF08F48B485DD62F0214E5C34", (f, v) => f.Verified = Convert.ToBoolean(v) },
            { "D0D4F7EB416C4E91BD8A10FC805D5390", (f, v) => f.ErrorDescription = (string) v },
        };

        /// <summary>
        /// Writes onto a data-layer folder; this table has no Id entry, so an id can't be written
        /// through it.
        /// </summary>
        private static readonly Dictionary<string, Action<IFolder, object>> DLSetters = new Dictionary<string, Action<IFolder, object>>
        {
            { "7DD998F6134D469DBA4FD7BD44ADF60D", (f, v) => f.NamingCustomText = v == null ? null : Convert.ToString(v) },
            { "87CD1C8417224896876BC80C77D21A01", (f, v) => {
                // Only a root folder accepts a folder type from XML; for any other IFolder this
                // key is accepted but changes nothing.
                IRootFolder rootFolder = f as IRootFolder;
                if (rootFolder != null)
                {
                    rootFolder.SetFolderTypeFromXml((string)v);
                }
            } },
            { "D735014F88744E3899D6AB8EAA84634A", (f, v) => f.ReviewValid = Convert.ToBoolean(v) },
            { "D03C74648AA54281B6DC8891BA8BAB13", (f, v) => f.ReviewForceValid = Convert.ToBoolean(v) },
            { "5B83535412F142669762C8C08CFE690F", (f, v) => f.Valid = Convert.ToBoolean(v) },
            { "037EE38EF08F48B485DD62F0214E5C34", (f, v) => f.Verified = Convert.ToBoolean(v) },
            { "D0D4F7EB416C4E91BD8A10FC805D5390", (f, v) => f.ErrorDescription = (string) v },
        };

        /// <summary>
        /// All base values are null; callers fill the properties afterwards.
        /// </summary>
        public Folder() : base(null, null, null) { }

        /// <summary>
        /// Copies only name, parent id and identity, with an empty field array. A null display name
        /// becomes an empty string and a folder with no parent gets a null parent id. Documents,
        /// subfolders and type stay unset.
        /// </summary>
        public Folder(IFolder dlFolder) : base(dlFolder.DisplayName ?? String.Empty, dlFolder.ParentFolder != null ? dlFolder.ParentFolder.Id : null, new Field[0])
        {
            this.InternalName = dlFolder.NamingCustomText;
            this.Id = dlFolder.Id;
        }

        public Folder(String name, String parentId, IList<Folder> subFolders, IList<Document> docs, IList<Field> fields, int level = 0)
            : base(name, parentId, fields)
        {
            this.InternalName = name;
            this.Documents = docs ?? new List<Document>();
            this.Folders = subFolders ?? new List<Folder>();
            // Must run after Folders is assigned, because SetLevel walks the subfolder list.
            this.SetLevel(level);
        }

        /// <summary>
        /// Builds a full snapshot of dlFolder. With folderFieldsRequired false the base receives
        /// null fields. By default every document and the whole subfolder tree are loaded.
        /// </summary>
        internal Folder(IFolder dlFolder, ActivityType activity, bool folderFieldsRequired = true, FolderLoadOptions loadOptions = (FolderLoadOptions.AllDocs | FolderLoadOptions.AllSubfolders) ) :
            base(dlFolder.Id, dlFolder.DisplayName ?? String.Empty, dlFolder.ParentFolder != null ? dlFolder.ParentFolder.Id : null, folderFieldsRequired ? dlFolder.Fields : null, true,
                    dlFolder.ReviewValid, dlFolder.ReviewForceValid, 
                    dlFolder.Valid,
                    dlFolder.Verified, dlFolder.ErrorDescription, activity, dlFolder.ActivityVariantValidityStates, dlFolder.ActivityVariantVerificationStates)
    {
            this.DataLayerFolder = dlFolder;
            this.CreatedAt = dlFolder.CreatedAt;
            this.LastAccessedAt = dlFolder.LastAccessedAt;
            this.InternalName = dlFolder.NamingCustomText;
            // A folder with no parent is always level 0, whatever dlFolder.Level reports.
            this.Level = dlFolder.ParentFolder == null ? 0 : dlFolder.Level;
            this.Valid = dlFolder.Valid;
                
            if (dlFolder.FolderType != null)
            {
                this.Type = new FolderType(dlFolder.FolderType);
            }
            // Starts as an empty list with reserved capacity, so Documents is not null even when
            // the options skip documents.
            this.Documents = new List<Document>(dlFolder.Documents.Count);
            // Either ChildDocs or AllDocs loads documents. Pages are always loaded, and the Words
            // flag adds words: options of AllDocs|Words give Pages|Words, while AllDocs alone
            // gives Pages.
            if (loadOptions.HasFlag(FolderLoadOptions.ChildDocs) || loadOptions.HasFlag(FolderLoadOptions.AllDocs))
            {
                DocumentLoadOptions documentLoadOptions = loadOptions.HasFlag(FolderLoadOptions.Words) ? 
                    (DocumentLoadOptions.Pages | DocumentLoadOptions.Words) : 
                    DocumentLoadOptions.Pages;
                this.Documents = ToDocuments(dlFolder, activity, documentLoadOptions);                    
            }
            this.Folders = new List<Folder>(dlFolder.Subfolders.Count);

            // Only AllSubfolders recurses, and the same options and activity are passed down, so
            // one call loads the whole tree; otherwise Folders stays empty.
            if (loadOptions.HasFlag(FolderLoadOptions.AllSubfolders))
            {
                foreach (IFolder fc in dlFolder.Subfolders)
                {
                    this.Folders.Add(new Folder(fc, activity, folderFieldsRequired, loadOptions));
                }
            }

            // For verification, a folder whose Documents list came out empty first gets
            // EnsureConsistency. The Verified value is then reread after that call, replacing the
            // value passed to the base constructor.
            if (activity == ActivityType.VerificationActivity)
            {
                if (Documents.IsNullOrEmpty())
                {
                    dlFolder.EnsureConsistency();
                }
                this.Verified = dlFolder.Verified;
            }
        }

        /// <summary>
        /// Copies the editable state back onto the given data-layer folder and returns that same
        /// instance. The fields update is told the folder is new when its id is null or empty.
        /// </summary>
        internal IFolder UpdateDataLayer(IFolder dlFolder, ActivityType activity)
        {
            dlFolder.NamingCustomText = InternalName;
            dlFolder.ReviewValid = ReviewValid;
            dlFolder.ReviewForceValid = ReviewForceValid;
            UpdateDataLayerFields(dlFolder.Fields, String.IsNullOrEmpty(dlFolder.Id), activity);
            return dlFolder;
        }

        /// <summary>
        /// Numbers the subtree depth-first: called with 0, children get 1 and grandchildren 2.
        /// </summary>
        private void SetLevel(int level)
        {
            this.Level = level;
            foreach (Folder folder in this.Folders)
            {
                folder.SetLevel(level + 1);
            }
        }

        private static IList<Document> ToDocuments(IFolder dlFolder, ActivityType activity, DocumentLoadOptions options)
        {
            IList<Document> result = new List<Document>(dlFolder.Documents.Count);
            
            foreach (IDocument document in dlFolder.Documents)
            {
                result.Add(new Document(document, activity, options, true));
            }
            return result;
        }

        /// <summary>
        /// Returns one row per document: id, display name and document type name.
        /// </summary>
        private static object[][] ToDocumentsData(IFolderInfo dlFolder)
        {
            Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IDocumentInfo> documents = dlFolder.LoadDocuments();
            return documents.Select(documentInfo => new object[]
            {
                documentInfo.Id, documentInfo.DisplayName, documentInfo.DocumentType.Name
            }).ToArray();
        }

        /// <summary>
        /// Checks only this folder's own documents, not subfolders. It returns true at once if any
        /// document is rejected; otherwise it loads every document's pages and reports whether any
        /// page is rejected.
        /// </summary>
        private static bool GetHasFolderInfoRejections(IFolderInfo folderInfo)
        {
            var docs = folderInfo.LoadDocuments();
            if (!docs.Any(d => d.Rejected))
            {
                var pages = docs.SelectMany(d => d.LoadPages());
                return pages.Any(p => p.Rejected);
            }
            return true;
        }

        /// <summary>
        /// Unlike the IFolderInfo version, this recurses: a rejected document or page anywhere in
        /// the subtree makes it true.
        /// </summary>
        private static bool GetHasFolderRejections(Folder folder)
        {
            if (folder.Documents.Any(doc => doc.Rejected || doc.Pages.Any(page => page.Rejected)))
            {
                return true;
            }
            return folder.Folders.Any(GetHasFolderRejections);
        }

        /// <summary>
        /// Collects ids of documents that are rejected or have a rejected page, this folder's first
        /// and then each subfolder's in list order. An id appears once for each document that has
        /// it.
        /// </summary>
        internal static List<string> GetDocIdsWithRejections(Folder folder)
		{            
            List<string> subFolderRejectionDocIds = new List<string>();
		    subFolderRejectionDocIds.AddRange(folder.Documents.Where(document => document.Rejected || document.Pages.Any(page => page.Rejected)).Select(document => document.Id));
		    foreach (Folder subFolder in folder.Folders)
		    {
		        subFolderRejectionDocIds.AddRange(GetDocIdsWithRejections(subFolder));
		    }

		    return subFolderRejectionDocIds;
		}

        /// <summary>
        /// Returns one row per subfolder: id, display name, folder type name and number of
        /// subfolder ids.
        /// </summary>
        private static object[][] ToSubFoldersData(IFolderInfo dlFolder)
        {
            var subfolders = dlFolder.LoadSubfolders();
            return subfolders.Select(subfolderInfo => new object[]
            {
                subfolderInfo.Id, subfolderInfo.DisplayName, subfolderInfo.FolderType.Name, subfolderInfo.SubfolderIds.Count
            }).ToArray();
        }

        /// <summary>
        /// Same columns as the IFolderInfo version, read from the loaded documents; every document
        /// needs a Type.
        /// </summary>
        private object[][] ToDocumentsData()
        {
            int size = this.Documents.Count;
            object[][] result = new object[size][];
            for (int i = 0; i < size; ++i)
            {
                Document document = this.Documents[i];
                result[i] = new object[]
                {
                    document.Id, document.Name, document.Type.Name
                };
            }
            return result;
        }

        /// <summary>
        /// Same columns as the IFolderInfo version; the last column counts the loaded subfolder
        /// list, which is empty when subfolders weren't loaded.
        /// </summary>
        private object[][] ToSubFoldersData()
        {
            int size = this.Folders.Count;
            object[][] result = new object[size][];
            for (int i = 0; i < size; ++i)
            {
                Folder subfolder = this.Folders[i];
                result[i] = new object[]
                {
                    subfolder.Id, subfolder.Name, subfolder.Type.Name, subfolder.Folders.Count
                };
            }
            return result;
        }

        /// <summary>
        /// Looks fieldId up in FolderGetters through Utils.GetPropertyValueFromDict and passes its
        /// result and outputs through.
        /// </summary>
        public bool GetSystemPropertyValue(string fieldId, out object value, out Type type)
        {
			return Utils.GetPropertyValueFromDict(Folder.FolderGetters, this, fieldId, out value, out type);
        }

        /// <summary>
        /// Same lookup against FolderInfoGetters, reading from the data layer without building a
        /// Folder.
        /// </summary>
        public static bool GetSystemPropertyValue(IFolderInfo folderInfo, string fieldId, out object value, out Type type)
        {
			return Utils.GetPropertyValueFromDict(Folder.FolderInfoGetters, folderInfo, fieldId, out value, out type);
        }

        /// <summary>
        /// Applies the matching entry of Setters to the given folder through
        /// Utils.SetPropertyValueFromDict.
        /// </summary>
        public static bool SetSystemPropertyValue(Folder folder, string fieldId, object value)
        {
            return Utils.SetPropertyValueFromDict(Folder.Setters, folder, fieldId, value);
        }

        /// <summary>
        /// Applies the matching entry of DLSetters to the data-layer folder.
        /// </summary>
        public static bool SetSystemPropertyValue(IFolder dlFolder, string fieldId, object value)
        {
			return Utils.SetPropertyValueFromDict(Folder.DLSetters, dlFolder, fieldId, value);
        }
        
        /// <summary>
        /// Appends to the caller's list, depth-first, the ids of this folder's documents and then
        /// of its subfolders. Null, empty and "-1" ids are skipped; the list isn't cleared first.
        /// </summary>
        internal void PopulateDocIds(IList<string> docIds)
        {
            string docId;
            foreach (Document doc in this.Documents)
            {
                docId = doc.Id;
                if (!String.IsNullOrEmpty(docId) && !docId.Equals("-1"))
                {
                    docIds.Add(docId);
                }
            }
            foreach (Folder subfolder in this.Folders)
            {
                subfolder.PopulateDocIds(docIds);
            }
        }

        /// <summary>
        /// Data-layer counterpart that adds every document id with no filtering, in the same
        /// depth-first order.
        /// </summary>
        internal static void PopulateDocIds(IFolder dlFolder, IList<string> docIds)
        {
            foreach (IDocument doc in dlFolder.Documents)
            {
                docIds.Add(doc.Id);
            }
            foreach (IFolder f in dlFolder.Subfolders)
            {
                PopulateDocIds(f, docIds);
            }
        }

        /// <summary>
        /// Gathers variants from the subfolders recursively, then from this folder's documents,
        /// skipping null VariantInfo. The HashSet drops duplicates by VariantInfo equality, and the
        /// null checks let folders built without lists return an empty set.
        /// </summary>
        public ISet<VariantInfo> GetAllActiveVariants()
	    {
			HashSet<VariantInfo> variantList = new HashSet<VariantInfo>();
			if (this.Folders != null && this.Folders.Any())
			{
	            // ForEach here is the Enterprise Library extension imported above.
	            this.Folders.ForEach(
					folder => variantList.UnionWith(folder.GetAllActiveVariants())
				);
			}
			if (this.Documents != null && this.Documents.Any())
			{
				this.Documents.ForEach(
					doc => {
						if (doc.VariantInfo != null)
						{
							variantList.Add(doc.VariantInfo);
						}
					}
				);
			}
			return variantList;
		}		
    }
}
