/*
 * Defines the REST data contracts for document capture and converts them to and from the SDK
 * capture model. Inbound requests arrive as collections of new-document items, and each
 * collection's Convert or ConvertToSdk method builds a fresh SDK runtime-document collection, one
 * SDK document per item. Outbound results go the other way: each REST type is first constructed,
 * which creates its child collections, and then filled by ConvertToRestSdk. That method copies the
 * scalars and hands nested SDK collections to the matching child collection's own
 * ConvertToRestSdk. Because the outbound methods append and never clear, each instance is meant to
 * be filled once, right after construction.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

using DalsaTix.Core.Model;



namespace Agility.Sdk.Model.Rest.Capture
{
    /// <summary>
    /// Request item for one new document. It carries folder identifiers, so it differs from
    /// NewDocument3. NewDocumentCollection.Convert turns it into an SDK RuntimeDocument.
    /// </summary>
    [DataContract(Name = "NewDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewDocument
    {
        /// <summary>
        /// Sets every string member to empty, so a document built in code never carries null
        /// strings. Serializers that skip constructors, such as DataContractSerializer, still leave
        /// members missing from the payload as null, and Convert's IsNullOrEmpty checks treat null
        /// and empty the same.
        /// </summary>
        public NewDocument()
        {
            this.MimeType = String.Empty;
            this.FolderId = String.Empty;
            this.DocumentTypeId = String.Empty;
            this.FolderTypeId = String.Empty;
            this.Base64Data = String.Empty;
            this.DocumentTypeName = string.Empty;
            this.DocumentGroupId = string.Empty;
            this.DocumentGroupName = string.Empty;
        }

        [DataMember]
        public string MimeType { get; set; }

        /// <summary>
        /// Not created by the constructor, so it stays null unless the payload or the caller
        /// supplies it. Convert skips copying fields when it is null.
        /// </summary>
        [DataMember]
        public RuntimeFieldCollection RuntimeFields { get; set; }
        [DataMember]
        public string FolderId { get; set; }
        [DataMember]
        public string DocumentTypeId { get; set; }
        [DataMember]
        public string FolderTypeId { get; set; }
        /// <summary>
        /// Document content as Base64 text; Convert passes it through unchanged, or as null when it
        /// is empty.
        /// </summary>
        [DataMember]
        public string Base64Data { get; set; }
        [DataMember]
        public string DocumentTypeName { get; set; }
        [DataMember]
        public string DocumentGroupId { get; set; }
        [DataMember]
        public string DocumentGroupName { get; set; }
    }

    /// <summary>
    /// Adds nothing beyond its data-contract name and namespace; its items and behaviour come
    /// entirely from BaseCollection.
    /// </summary>
    [CollectionDataContract(Name = "DocumentFieldsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentFieldsCollection : BaseCollection<DocumentFields>
    {
        public DocumentFieldsCollection()
        {

        }
    }

    /// <summary>
    /// No Namespace is given, so the serializer derives the contract namespace from the CLR
    /// namespace, unlike the sibling contracts that fix it explicitly. Clients must match whichever
    /// namespace results.
    /// </summary>
    [CollectionDataContract(Name = "NewDocument3Collection")]
    public class NewDocument3Collection : BaseCollection<NewDocument3>
    {
        /// <summary>
        /// Builds a new SDK RuntimeDocument2Collection in the same order as this collection, with a
        /// new RuntimeDocument2 for each item. An empty collection yields an empty result, and this
        /// collection is not modified.
        /// </summary>
        public Agility.Sdk.Model.Capture.RuntimeDocument2Collection ConvertToSdk()
        {
			Agility.Sdk.Model.Capture.RuntimeDocument2Collection runtimeDocuments = new Agility.Sdk.Model.Capture.RuntimeDocument2Collection();
			
			foreach (NewDocument3 newDoc in this)
			{
				Agility.Sdk.Model.Capture.RuntimeDocument2 runtimeDoc = new Agility.Sdk.Model.Capture.RuntimeDocument2();
				runtimeDoc.MimeType = newDoc.MimeType;
				// Empty strings become null for Base64Data, FolderTypeId and DocumentTypeId. A
				// request with FolderTypeId "" therefore reaches the SDK exactly like one that
				// omits it. MimeType and DocumentTypeName are copied as they are, so an empty
				// value stays empty.
				runtimeDoc.Base64Data = string.IsNullOrEmpty(newDoc.Base64Data) ? null : newDoc.Base64Data;
				runtimeDoc.FolderTypeId = string.IsNullOrEmpty(newDoc.FolderTypeId) ? null : newDoc.FolderTypeId;
				runtimeDoc.DocumentTypeId = string.IsNullOrEmpty(newDoc.DocumentTypeId) ? null : newDoc.DocumentTypeId;
				runtimeDoc.DocumentTypeName = newDoc.DocumentTypeName;
				
				// Adding fields to return
				runtimeDoc.FieldsToReturn = new Agility.Sdk.Model.Capture.RuntimeFieldIdentityCollection();
				if (newDoc.FieldsToReturn != null)
				{
					foreach (RuntimeFieldToReturn idField in newDoc.FieldsToReturn)
					{
						// Each requested field is copied by Id, Name and table position only; a
						// field-to-return has no value to carry.
						Agility.Sdk.Model.Capture.RuntimeFieldIdentity fi = new Agility.Sdk.Model.Capture.RuntimeFieldIdentity();
						fi.Id = idField.Id;
						fi.Name = idField.Name;
						fi.TableRow = idField.TableRow;
						fi.TableColumn = idField.TableColumn;
						runtimeDoc.FieldsToReturn.Add(fi);
					}
				}
				
				// Adding the runtime fields
				if (newDoc.RuntimeFields != null)
				{
					// Fields are appended to the target's existing RuntimeFields collection, which
					// this method does not create; a null source list simply adds nothing.
					foreach (RuntimeField runtimeField in newDoc.RuntimeFields)
					{
						Agility.Sdk.Model.Capture.RuntimeField rtField = new Agility.Sdk.Model.Capture.RuntimeField();
						rtField.Id = runtimeField.Id;
						rtField.Name = runtimeField.Name;
						rtField.TableRow = runtimeField.TableRow;
						rtField.TableColumn = runtimeField.TableColumn;
						rtField.Value = runtimeField.Value;
						runtimeDoc.RuntimeFields.Add(rtField);
					}
				}
				
				// ReturnFullTextOcr is copied only in this conversion; the RuntimeDocument
				// conversions below set ReturnAllFields at most.
				runtimeDoc.ReturnAllFields = newDoc.ReturnAllFields;
				runtimeDoc.ReturnFullTextOcr = newDoc.ReturnFullTextOcr;
				// A group identity object is always attached, even when both DocumentGroupId and
				// DocumentGroupName are null or empty. The SDK document therefore never has a null
				// DocumentGroup, only one with empty members.
				runtimeDoc.DocumentGroup = new Agility.Sdk.Model.Capture.DocumentGroupIdentity();
				runtimeDoc.DocumentGroup.Id = newDoc.DocumentGroupId;
				runtimeDoc.DocumentGroup.Name = newDoc.DocumentGroupName;
				runtimeDocuments.Add(runtimeDoc);
			}
			return runtimeDocuments;
        }
    }
    
    
    [CollectionDataContract(Name = "NewDocument2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewDocument2Collection : BaseCollection<NewDocument2>
    {
        /// <summary>
        /// Same mapping as NewDocument3Collection.ConvertToSdk but targets RuntimeDocument. It also
        /// carries FolderId, where an empty string becomes null, and it drops ReturnFullTextOcr.
        /// </summary>
        public Agility.Sdk.Model.Capture.RuntimeDocumentCollection Convert()
        {
			Agility.Sdk.Model.Capture.RuntimeDocumentCollection runtimeDocuments = new Agility.Sdk.Model.Capture.RuntimeDocumentCollection();
			
			foreach (NewDocument2 newDoc in this)
			{
				Agility.Sdk.Model.Capture.RuntimeDocument runtimeDoc = new Agility.Sdk.Model.Capture.RuntimeDocument();
				runtimeDoc.MimeType = newDoc.MimeType;
				runtimeDoc.Base64Data = string.IsNullOrEmpty(newDoc.Base64Data) ? null : newDoc.Base64Data;
				runtimeDoc.FolderId = string.IsNullOrEmpty(newDoc.FolderId) ? null : newDoc.FolderId;
				runtimeDoc.FolderTypeId = string.IsNullOrEmpty(newDoc.FolderTypeId) ? null : newDoc.FolderTypeId;
				runtimeDoc.DocumentTypeId = string.IsNullOrEmpty(newDoc.DocumentTypeId) ? null : newDoc.DocumentTypeId;
				runtimeDoc.DocumentTypeName = newDoc.DocumentTypeName;
				
				// Adding fields to return
				runtimeDoc.FieldsToReturn = new Agility.Sdk.Model.Capture.RuntimeFieldIdentityCollection();
				if (newDoc.FieldsToReturn != null)
				{
					foreach (RuntimeFieldToReturn idField in newDoc.FieldsToReturn)
					{
						Agility.Sdk.Model.Capture.RuntimeFieldIdentity fi = new Agility.Sdk.Model.Capture.RuntimeFieldIdentity();
						fi.Id = idField.Id;
						fi.Name = idField.Name;
						fi.TableRow = idField.TableRow;
						fi.TableColumn = idField.TableColumn;
						runtimeDoc.FieldsToReturn.Add(fi);
					}
				}
				
				// Adding the runtime fields
				if (newDoc.RuntimeFields != null)
				{
					foreach (RuntimeField runtimeField in newDoc.RuntimeFields)
					{
						Agility.Sdk.Model.Capture.RuntimeField rtField = new Agility.Sdk.Model.Capture.RuntimeField();
						rtField.Id = runtimeField.Id;
						rtField.Name = runtimeField.Name;
						rtField.TableRow = runtimeField.TableRow;
						rtField.TableColumn = runtimeField.TableColumn;
						rtField.Value = runtimeField.Value;
						runtimeDoc.RuntimeFields.Add(rtField);
					}
				}
				
				// Only ReturnAllFields is carried over here; no full-text OCR flag is set on a
				// RuntimeDocument.
				runtimeDoc.ReturnAllFields = newDoc.ReturnAllFields;
				runtimeDoc.DocumentGroup = new Agility.Sdk.Model.Capture.DocumentGroupIdentity();
				runtimeDoc.DocumentGroup.Id = newDoc.DocumentGroupId;
				runtimeDoc.DocumentGroup.Name = newDoc.DocumentGroupName;
				runtimeDocuments.Add(runtimeDoc);
			}
			return runtimeDocuments;
        }
    }

    /// <summary>
    /// Request item for RuntimeDocument2 conversion. It has no FolderId and no constructor, so any
    /// string not set stays null. ConvertToSdk turns null into null for the three normalized
    /// members and passes null through for the rest.
    /// </summary>
    [DataContract(Name = "NewDocument3")]
    public class NewDocument3
    {
        [DataMember]
        public string MimeType { get; set; }

        [DataMember]
        public RuntimeFieldCollection RuntimeFields { get; set; }

        [DataMember]
        public string DocumentTypeId { get; set; }

        [DataMember]
        public string FolderTypeId { get; set; }

        [DataMember]
        public string Base64Data { get; set; }

        /// <summary>
        /// Optional list of fields the caller wants back; when null, ConvertToSdk still produces an
        /// empty FieldsToReturn.
        /// </summary>
        [DataMember]
        public RuntimeFieldToReturnCollection FieldsToReturn { get; set; }

        /// <summary>
        /// Defaults to false when absent from the payload, as does ReturnFullTextOcr.
        /// </summary>
        [DataMember]
        public bool ReturnAllFields { get; set; }
        
        [DataMember]
        public bool ReturnFullTextOcr { get; set; }

        [DataMember]
        public string DocumentTypeName { get; set; }

        [DataMember]
        public string DocumentGroupId { get; set; }

        [DataMember]
        public string DocumentGroupName { get; set; }
    }

    /// <summary>
    /// Outbound per-page property list; the page is identified by Id and its properties come from
    /// the SDK page's PropertyCollection.
    /// </summary>
    [DataContract(Name = "PageProperties")]
    public class PageProperties
    {
        /// <summary>
        /// Creates Properties up front because ConvertToRestSdk appends into it rather than
        /// assigning a new collection.
        /// </summary>
        public PageProperties()
        {
            this.Properties = new FieldSystemPropertyCollection();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public FieldSystemPropertyCollection Properties { get; set; }


        /// <summary>
        /// Copies the page Id and fills Properties from the SDK property collection. Calling it
        /// twice on the same instance appends the properties a second time while overwriting Id.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.PageProperties sdkPageProperty)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkPageProperty", sdkPageProperty);

            this.Id = sdkPageProperty.Id;
            this.Properties.ConvertToRestSdk(sdkPageProperty.PropertyCollection);
        }
    }

    [CollectionDataContract(Name = "PagePropertiesCollection")]
    public class PagePropertiesCollection : BaseCollection<PageProperties>
    {
        /// <summary>
        /// Appends one REST PageProperties per SDK item, in source order. Entries already in this
        /// collection are kept, so a fresh instance is needed to get an exact copy.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.PagePropertiesCollection sdkPageProperties)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkPageProperties", sdkPageProperties);

            foreach (Agility.Sdk.Model.Capture.PageProperties sdkPageProperty in sdkPageProperties)
            {
                PageProperties pageProperty = new PageProperties();
                pageProperty.ConvertToRestSdk(sdkPageProperty);
                base.Add(pageProperty);
            }
        }
    }

    [CollectionDataContract(Name = "PageTextOcrCollection")]
    public class PageTextOcrCollection : BaseCollection<PageTextOcr>
    {
        /// <summary>
        /// Same append-per-item pattern as PagePropertiesCollection; each item is filled through
        /// PageTextOcr.ConvertToRestSdk.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.PageTextOcrCollection sdkPageTextOcrs)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkPageTextOcrs", sdkPageTextOcrs);

            foreach (Agility.Sdk.Model.Capture.PageTextOcr sdkPageTextOcr in sdkPageTextOcrs)
            {
                PageTextOcr pageTextOcr = new PageTextOcr();
                pageTextOcr.ConvertToRestSdk(sdkPageTextOcr);
                base.Add(pageTextOcr);
            }
        }
    }

    /// <summary>
    /// Outbound field result with value, validation state, confidence, position on the page,
    /// alternatives and, for table fields, the individual cells.
    /// </summary>
    [DataContract(Name = "RuntimeField2")]
    public class RuntimeField2
    {
        /// <summary>
        /// Both child collections are created here because ConvertToRestSdk fills them in place;
        /// without this the two nested calls at the end of that method would have nothing to append
        /// to.
        /// </summary>
        public RuntimeField2()
        {
            this.DocumentFieldAlternatives = new FieldAlternativeCollection();
            this.TableCells = new RuntimeTableCellCollection();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public int TableRow { get; set; }

        [DataMember]
        public int TableColumn { get; set; }
        
        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Valid { get; set; }

        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public bool Verified { get; set; }

        [DataMember]
        public double Confidence { get; set; }

        [DataMember]
        public bool ExtractionConfident { get; set; }

        [DataMember]
        public int Left { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public FieldAlternativeCollection DocumentFieldAlternatives { get; set; }

        [DataMember]
        public RuntimeTableCellCollection TableCells { get; set; }


        /// <summary>
        /// Copies every scalar from the SDK field. The object Value is turned into a string by
        /// RestVariableConverter, and alternatives and table cells are delegated to the child
        /// collections' converters. Because those children append, converting twice duplicates
        /// alternatives and cells.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.RuntimeField3 sdkRuntimeFields2)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkRuntimeFields2", sdkRuntimeFields2);

            this.Name = sdkRuntimeFields2.Name;
            this.Width = sdkRuntimeFields2.Width;
            this.Left = sdkRuntimeFields2.Left;
            this.Verified = sdkRuntimeFields2.Verified;
            this.Valid = sdkRuntimeFields2.Valid;
            this.Value = Agility.Sdk.Model.Rest.Variables.RestVariableConverter.ConvertObjectValueToString(sdkRuntimeFields2.Value);
            this.Confidence = sdkRuntimeFields2.Confidence;
            this.ErrorDescription = sdkRuntimeFields2.ErrorDescription;
            this.ExtractionConfident = sdkRuntimeFields2.ExtractionConfident;
            this.Id = sdkRuntimeFields2.Id;
            this.Height = sdkRuntimeFields2.Height;
            this.PageIndex = sdkRuntimeFields2.PageIndex;
            this.TableColumn = sdkRuntimeFields2.TableColumn;
            this.TableRow = sdkRuntimeFields2.TableRow;
            this.Top = sdkRuntimeFields2.Top;
            this.DocumentFieldAlternatives.ConvertToRestSdk(sdkRuntimeFields2.DocumentFieldAlternatives);
            this.TableCells.ConvertToRestSdk(sdkRuntimeFields2.TableCells);
        }
    }

    /// <summary>
    /// Outbound table cell: Row, Column and string Value sit directly on the cell, while
    /// validation, confidence and geometry are grouped under FieldSystemProperties.
    /// </summary>
    [DataContract(Name = "RuntimeTableCell")]
    public class RuntimeTableCell
    {
        public RuntimeTableCell()
        {
			// Creating FieldSystemProperties here also creates its DocumentFieldAlternatives,
			// through the FieldSystemProperties constructor. ConvertToRestSdk depends on both
			// existing.
			this.FieldSystemProperties = new FieldSystemProperties();
        }

        [DataMember]
        public int Row { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public int Column { get; set; }

        [DataMember]
        public FieldSystemProperties FieldSystemProperties { get; set; }


        /// <summary>
        /// Spreads the flat SDK cell over two levels: position and value on the cell itself, and
        /// the rest on the nested FieldSystemProperties. For example, SDK Row 2 and Column 3 land
        /// on Row and Column, while its Confidence lands on FieldSystemProperties.Confidence.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.RuntimeTableCell3 sdkTableCell)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkTableCell", sdkTableCell);

            this.Value = Agility.Sdk.Model.Rest.Variables.RestVariableConverter.ConvertObjectValueToString(sdkTableCell.Value);
            this.Column = sdkTableCell.Column;
            this.Row = sdkTableCell.Row;
            this.FieldSystemProperties.Valid = sdkTableCell.Valid;
            this.FieldSystemProperties.Top = sdkTableCell.Top;
            this.FieldSystemProperties.DocumentFieldAlternatives.ConvertToRestSdk(sdkTableCell.DocumentFieldAlternatives);
            this.FieldSystemProperties.Width = sdkTableCell.Width;
            this.FieldSystemProperties.Height = sdkTableCell.Height;
            this.FieldSystemProperties.Confidence = sdkTableCell.Confidence;
            this.FieldSystemProperties.Verified = sdkTableCell.Verified;
            this.FieldSystemProperties.ErrorDescription = sdkTableCell.ErrorDescription;
            this.FieldSystemProperties.ExtractionConfident = sdkTableCell.ExtractionConfident;
            this.FieldSystemProperties.Left = sdkTableCell.Left;
            this.FieldSystemProperties.PageIndex = sdkTableCell.PageIndex;
        }
    }

    [CollectionDataContract(Name = "RuntimeTableCellCollection")]
    public class RuntimeTableCellCollection : BaseCollection<RuntimeTableCell>
    {
        /// <summary>
        /// Appends one REST cell per SDK cell, in source order, each filled by
        /// RuntimeTableCell.ConvertToRestSdk.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.RuntimeTableCell3Collection sdkTableCells)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkTableCells", sdkTableCells);

            foreach (Agility.Sdk.Model.Capture.RuntimeTableCell3 sdkTableCell in sdkTableCells)
            {
                RuntimeTableCell tableCell = new RuntimeTableCell();
                tableCell.ConvertToRestSdk(sdkTableCell);
                base.Add(tableCell);
            }
        }
    }

    /// <summary>
    /// Outbound full-text OCR for one page, keyed by PageId, with the recognised words in
    /// FullTextOcr.
    /// </summary>
    [DataContract(Name = "PageTextOcr")]
    public class PageTextOcr
    {
        public PageTextOcr()
        {
            // The word collection exists from construction because ConvertToRestSdk fills it in
            // place.
            this.FullTextOcr = new WordCollection();
        }

        [DataMember]
        public string PageId { get; set; }

        [DataMember]
        public WordCollection FullTextOcr { get; set; }


        /// <summary>
        /// Copies PageId and appends the SDK page's words into FullTextOcr; a second call would
        /// append the words again.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.PageTextOcr sdkPageTextOcr)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkPageTextOcr", sdkPageTextOcr);

            this.PageId = sdkPageTextOcr.PageId;
            this.FullTextOcr.ConvertToRestSdk(sdkPageTextOcr.FullTextOcr);
        }
    }

    /// <summary>
    /// Inbound and outbound field value in its simple form. For a table field, TableRow and
    /// TableColumn locate the cell, and both are 0 unless set.
    /// </summary>
    [DataContract(Name = "RuntimeField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeField
    {
        /// <summary>
        /// Id, Value and Name start empty rather than null when the object is built in code.
        /// TableRow and TableColumn keep the int default of 0.
        /// </summary>
        public RuntimeField()
        {
            this.Id = String.Empty;
            this.Value = String.Empty;
            this.Name = String.Empty;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public int TableRow { get; set; }

        [DataMember]
        public int TableColumn { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [CollectionDataContract(Name = "NewDocumentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewDocumentCollection : BaseCollection<NewDocument>
    {
        /// <summary>
        /// Oldest of the three request conversions: it copies the strings with the same
        /// empty-to-null rule and the runtime fields. It sets neither FieldsToReturn nor
        /// ReturnAllFields, so those stay at whatever the new SDK RuntimeDocument starts with.
        /// </summary>
        public Agility.Sdk.Model.Capture.RuntimeDocumentCollection Convert()
        {
			Agility.Sdk.Model.Capture.RuntimeDocumentCollection runtimeDocuments = new Agility.Sdk.Model.Capture.RuntimeDocumentCollection();
			
			foreach (NewDocument newDoc in this)
			{
				Agility.Sdk.Model.Capture.RuntimeDocument runtimeDoc = new Agility.Sdk.Model.Capture.RuntimeDocument();
				runtimeDoc.MimeType = newDoc.MimeType;
				runtimeDoc.Base64Data = string.IsNullOrEmpty(newDoc.Base64Data) ? null : newDoc.Base64Data;
				runtimeDoc.FolderId = string.IsNullOrEmpty(newDoc.FolderId) ? null : newDoc.FolderId;
				runtimeDoc.FolderTypeId = string.IsNullOrEmpty(newDoc.FolderTypeId) ? null : newDoc.FolderTypeId;
				runtimeDoc.DocumentTypeId = string.IsNullOrEmpty(newDoc.DocumentTypeId) ? null : newDoc.DocumentTypeId;
				runtimeDoc.DocumentTypeName = newDoc.DocumentTypeName;
				
				// Adding the runtime fields
				if (newDoc.RuntimeFields != null)
				{
					foreach (RuntimeField runtimeField in newDoc.RuntimeFields)
					{
						// TableRow and TableColumn are copied in swapped order compared with the
						// other conversions, but each goes to its matching member, so the result
						// is the same.
						Agility.Sdk.Model.Capture.RuntimeField rtField = new Agility.Sdk.Model.Capture.RuntimeField();
						rtField.Id = runtimeField.Id;
						rtField.Name = runtimeField.Name;
						rtField.TableColumn = runtimeField.TableColumn;
						rtField.TableRow = runtimeField.TableRow;
						rtField.Value = runtimeField.Value;
						runtimeDoc.RuntimeFields.Add(rtField);
					}
				}

				// As in the other conversions, a DocumentGroupIdentity is always attached, even
				// for a document with no group values.
				runtimeDoc.DocumentGroup = new Agility.Sdk.Model.Capture.DocumentGroupIdentity();
				runtimeDoc.DocumentGroup.Id = newDoc.DocumentGroupId;
				runtimeDoc.DocumentGroup.Name = newDoc.DocumentGroupName;
				runtimeDocuments.Add(runtimeDoc);
			}
			return runtimeDocuments;
        }
    }

    [CollectionDataContract(Name = "RuntimeField2Collection")]
    public class RuntimeField2Collection : BaseCollection<RuntimeField2>
    {
        /// <summary>
        /// Appends one RuntimeField2 per SDK RuntimeField3, in source order, each filled by
        /// RuntimeField2.ConvertToRestSdk.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.RuntimeField3Collection sdkRuntimeFields)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkRuntimeFields", sdkRuntimeFields);

            foreach (Agility.Sdk.Model.Capture.RuntimeField3 sdkRuntimeFields2 in sdkRuntimeFields)
            {
                RuntimeField2 runtimeField = new RuntimeField2();
                runtimeField.ConvertToRestSdk(sdkRuntimeFields2);
                base.Add(runtimeField);
            }
        }
    }

    [CollectionDataContract(Name = "RuntimeFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFieldCollection : BaseCollection<RuntimeField>
    {
        /// <summary>
        /// Appends a REST copy of each SDK field to this collection and returns this same instance,
        /// so a new collection can be filled and used in one expression. Unlike the sibling
        /// converters, there is no ValidateForNotNull call on the argument before the loop.
        /// </summary>
        public RuntimeFieldCollection ConvertToRestSdk(Agility.Sdk.Model.Capture.RuntimeFieldCollection runtimeFields)
        {
            foreach (Agility.Sdk.Model.Capture.RuntimeField runtimeField in runtimeFields)
            {
                RuntimeField rtField = new RuntimeField();
                rtField.Id = runtimeField.Id;
                rtField.Name = runtimeField.Name;
                rtField.TableRow = runtimeField.TableRow;
                rtField.TableColumn = runtimeField.TableColumn;
                // The SDK value is an object, so it is turned into a string for the REST contract.
                rtField.Value = Agility.Sdk.Model.Rest.Variables.RestVariableConverter.ConvertObjectValueToString(runtimeField.Value);
                this.Add(rtField);
            }
            return this;
        }

        /// <summary>
        /// Builds a new SDK collection from this one without changing it. Each Value is passed
        /// through ConvertObjectValueToString even though it is already a string, so the SDK field
        /// receives the converter's output rather than the raw string.
        /// </summary>
        public Agility.Sdk.Model.Capture.RuntimeFieldCollection ConvertRestToSDK()
        {
            Agility.Sdk.Model.Capture.RuntimeFieldCollection runtimeFields = new Agility.Sdk.Model.Capture.RuntimeFieldCollection();

            foreach (RuntimeField runtimeField in this)
            {
                Agility.Sdk.Model.Capture.RuntimeField rtField = new Agility.Sdk.Model.Capture.RuntimeField();
                rtField.Id = runtimeField.Id;
                rtField.Name = runtimeField.Name;
                rtField.TableRow = runtimeField.TableRow;
                rtField.TableColumn = runtimeField.TableColumn;
                rtField.Value = Agility.Sdk.Model.Rest.Variables.RestVariableConverter.ConvertObjectValueToString(runtimeField.Value);
                runtimeFields.Add(rtField);
            }

            return runtimeFields;
        }
    }

    /// <summary>
    /// Names one field the caller wants returned, by Id or Name and by table position. It has no
    /// value, unlike RuntimeField.
    /// </summary>
    [DataContract(Name = "RuntimeFieldToReturn", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFieldToReturn
    {
        /// <summary>
        /// Id and Name start empty rather than null; TableRow and TableColumn default to 0.
        /// </summary>
        public RuntimeFieldToReturn()
        {
            this.Id = String.Empty;
            this.Name = String.Empty;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public int TableRow { get; set; }

        [DataMember]
        public int TableColumn { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [CollectionDataContract(Name = "RuntimeFieldToReturnCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFieldToReturnCollection : BaseCollection<RuntimeFieldToReturn>
    {
        public RuntimeFieldToReturnCollection()
        {

        }
    }
    
    /// <summary>
    /// Per-value metadata used by RuntimeTableCell: validation state, confidence, page geometry and
    /// alternatives, without the value or position in the table.
    /// </summary>
    [DataContract(Name = "FieldSystemProperties")]
    public class FieldSystemProperties
    {
        public FieldSystemProperties()
        {
            // DocumentFieldAlternatives is created here because RuntimeTableCell.ConvertToRestSdk
            // appends into it directly.
            this.DocumentFieldAlternatives = new FieldAlternativeCollection();
        }

        [DataMember]
        public bool Valid { get; set; }

        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public bool Verified { get; set; }

        [DataMember]
        public double Confidence { get; set; }

        [DataMember]
        public bool ExtractionConfident { get; set; }

        [DataMember]
        public int Left { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public FieldAlternativeCollection DocumentFieldAlternatives { get; set; }
    }

    /// <summary>
    /// Flat REST form of one SDK system property: the nested SystemFieldIdentity's Id and Name are
    /// lifted to the top level, next to the value as a string.
    /// </summary>
    [DataContract(Name = "FieldSystemProperty")]
    public class FieldSystemProperty
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Besides the argument itself, the argument's SystemFieldIdentity must be non-null, since
        /// its Id and Name are read without a check.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.FieldSystemProperty sdkFieldSystemProperty)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkFieldSystemProperty", sdkFieldSystemProperty);

            this.Id = sdkFieldSystemProperty.SystemFieldIdentity.Id;
            this.Name = sdkFieldSystemProperty.SystemFieldIdentity.Name;
            this.Value = Agility.Sdk.Model.Rest.Variables.RestVariableConverter.ConvertObjectValueToString(sdkFieldSystemProperty.Value);
        }
    }

    [CollectionDataContract(Name = "FieldSystemPropertyCollection")]
    public class FieldSystemPropertyCollection : BaseCollection<FieldSystemProperty>
    {
        /// <summary>
        /// Appends one FieldSystemProperty per SDK property, in source order;
        /// PageProperties.ConvertToRestSdk fills its Properties through this method.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.FieldSystemPropertyCollection sdkFieldSystemProperties)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkFieldSystemProperties", sdkFieldSystemProperties);

            foreach (Agility.Sdk.Model.Capture.FieldSystemProperty sdkFieldSystemProperty in sdkFieldSystemProperties)
            {
                FieldSystemProperty fieldSystemProperty = new FieldSystemProperty();
                fieldSystemProperty.ConvertToRestSdk(sdkFieldSystemProperty);
                base.Add(fieldSystemProperty);
            }
        }
    }

    /// <summary>
    /// One OCR-recognised word with its text, bounding box, page, line and position within the
    /// line, and recognition confidence.
    /// </summary>
    [DataContract(Name = "Word")]
    public class Word
    {
        [DataMember]
        public int LineIndex { get; set; }

        [DataMember]
        public bool RightToLeft { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public int Height { get; set; }

        [DataMember]
        public int Left { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int IndexInTextLine { get; set; }

        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public double Confidence { get; set; }


        /// <summary>
        /// Copies all ten members one-to-one from the SDK word; nothing is derived or converted.
        /// </summary>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.Word sdkWord)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkWord", sdkWord);

            this.Width = sdkWord.Width;
            this.Left = sdkWord.Left;
            this.Confidence = sdkWord.Confidence;
            this.Height = sdkWord.Height;
            this.PageIndex = sdkWord.PageIndex;
            this.Top = sdkWord.Top;
            this.RightToLeft = sdkWord.RightToLeft;
            this.IndexInTextLine = sdkWord.IndexInTextLine;
            this.Text = sdkWord.Text;
            this.LineIndex = sdkWord.LineIndex;
        }
    }
}
