/*
 * Holds one batch's session state as a data contract: tenant, configuration XML, folder and
 * document-type settings, name templates, online-learning folders and process identifiers.
 * InternalSessionData is registered as its protobuf-net subtype under tag 100. Most tracked
 * properties share one setter pattern: an equal value is ignored, and otherwise the field is
 * replaced and SetDirty(true) is called. SessionDataManager.PutSessionData writes an instance only
 * while IsDirty is set and then calls ResetDirty. CommonInfo is built lazily from the current
 * values and cached, and the constructors seed an instance from a batch id, a CommonInfo or
 * another SessionData.
 */
using System;
using ProtoBuf;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Utils = Galtarix.CEBPM.ThinClient.DocumentServices.Common.Utils;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
  /// <summary>
  /// Public Session data class.
  /// <para />
  /// Holds information (document, folder and activity) 
  /// about the current processed batch
  /// </summary>
  [Serializable]
  [DataContract]
#pragma warning disable 618
  [ProtoInclude( 100, typeof( InternalSessionData ) )]
#pragma warning restore 618
  public class SessionData : BaseInfo
  {
    public const string KEY = "Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionData";
    public const string DO_NOT_CREATE = "Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionData_do not create";

    /// <summary>
    /// Static, so one value is shared by every SessionData in the process; it is not part of the
    /// data contract.
    /// </summary>
    public static string DefaultDocumentTypeXml { get; set; }

    /// <summary>
    /// Cache behind the CommonInfo property; it stays null until the getter is first read or the
    /// setter assigns it.
    /// </summary>
    private CommonInfo _commonInfo;

    private string _tenantId;
    private string _configXml;
    private bool _isSingleDocument;
    private string _folderTypeXml;
    private IList<string> _folderNameTemplates;
    private string _baseFolderId;
    private string _parentFolderId;
    private string _documentTypeClsGroupId;
    private string _documentTypeXml;
    private string _defaultDocTypeGUID;
    private string _defaultDocTypeName;
    private IDictionary<string, string> _documentNameTemplates;
    private string _documentId;
    private IGaltarixReporting _reporting;
    private IDictionary<string, string> _docTypeOnlineLearningFolderIdMap;
    private string _classificationOnlineLearningFolderId;
    private string _activityVariantName;

    /// <summary>
    /// The Order values 1 to 22 fix the element order for DataContractSerializer, and protobuf-net
    /// uses them as field numbers, so changing or reusing one stops sessions stored earlier from
    /// reading back correctly.
    /// </summary>
    [DataMember( Order = 1 )]
    public string TenantId
    {
      get { return _tenantId; }
      set
      {
        // The static string.Equals treats two nulls as equal and compares ordinally, so assigning
        // the same tenant twice calls SetDirty only once; every tracked setter below follows this
        // pattern.
        if ( string.Equals( _tenantId, value ) ) return;
        _tenantId = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 2 )]
    public string ConfigXml
    {
      get { return _configXml; }
      set
      {
        if ( string.Equals( _configXml, value ) ) return;
        _configXml = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 3 )]
    public bool IsSingleDocument
    {
      get { return _isSingleDocument; }
      set
      {
        if ( _isSingleDocument == value ) return;
        _isSingleDocument = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 4 )]
    public string FolderTypeXml
    {
      get { return _folderTypeXml; }
      set
      {
        if ( string.Equals( _folderTypeXml, value ) ) return;
        _folderTypeXml = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 5 )]
    public IList<string> FolderNameTemplates
    {
      get { return _folderNameTemplates; }
      set
      {
        // Lists are compared with Common.Utils.Equals instead of by reference, and the field holds
        // whatever SetupList returns for the value, not necessarily the value itself.
        if ( Common.Utils.Equals<string>( _folderNameTemplates, value ) ) return;
        _folderNameTemplates = SetupList<string>( value );
        SetDirty( true );
      }
    }

    /// <summary>
    /// Base folder Id of the current user
    /// </summary>
    [DataMember( Order = 6 )]
    public string BaseFolderId
    {
      get { return _baseFolderId; }
      set
      {
        if ( string.Equals( _baseFolderId, value ) ) return;
        _baseFolderId = value;
        SetDirty( true );
      }
    }

    /// <summary>
    /// Parent folder Id of the folder being processed
    /// </summary>
    [DataMember( Order = 7 )]
    public string ParentFolderId
    {
      get { return _parentFolderId; }
      set
      {
        if ( string.Equals( _parentFolderId, value ) ) return;
        _parentFolderId = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 8 )]
    public string DocumentTypeClsGroupId
    {
      get { return _documentTypeClsGroupId; }
      set
      {
        if ( string.Equals( _documentTypeClsGroupId, value ) ) return;
        _documentTypeClsGroupId = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 9 )]
    public string DocumentTypeXml
    {
      get { return _documentTypeXml; }
      set
      {
        if ( string.Equals( _documentTypeXml, value ) ) return;
        _documentTypeXml = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 10 )]
    public string DefaultDocTypeGUID
    {
      get { return _defaultDocTypeGUID; }
      set
      {
        if ( string.Equals( _defaultDocTypeGUID, value ) ) return;
        _defaultDocTypeGUID = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 11 )]
    public string DefaultDocTypeName
    {
      get { return _defaultDocTypeName; }
      set
      {
        if ( string.Equals( _defaultDocTypeName, value ) ) return;
        _defaultDocTypeName = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 12 )]
    public IDictionary<string, string> DocumentNameTemplates
    {
      get { return _documentNameTemplates; }
      set
      {
        // Dictionaries follow the same rule through Common.Utils.Equals and SetupDictionary.
        if ( Common.Utils.Equals( _documentNameTemplates, value ) ) return;
        _documentNameTemplates = SetupDictionary( value );
        SetDirty( true );
      }
    }

    [DataMember( Order = 13 )]
    public string DocumentId
    {
      get { return _documentId; }
      set
      {
        if ( string.Equals( _documentId, value ) ) return;
        _documentId = value;
        SetDirty( true );
      }
    }

    public IGaltarixReporting Reporting
    {
      get { return _reporting; }
      set
      {
        // There is no equality check here, so even reassigning the same instance calls SetDirty.
        // Reporting is not a data member; PutSessionData stores its SerializeBatch output in
        // ReportingBatchSession instead.
        _reporting = value;
        // The back-link is set only when the reporting object has no session yet, so one already
        // tied to another session keeps that session.
        if ( _reporting != null && _reporting.Session == null )
          _reporting.Session = this;
        SetDirty( true );
      }
    }

    [DataMember( Order = 14 )]
    public IDictionary<string, string> DocTypeOnlineLearningFolderIdMap
    {
      get { return _docTypeOnlineLearningFolderIdMap; }
      set
      {
        if ( Common.Utils.Equals( _docTypeOnlineLearningFolderIdMap, value ) ) return;
        _docTypeOnlineLearningFolderIdMap = SetupDictionary( value );
        SetDirty( true );
      }
    }

    [DataMember( Order = 15 )]
    public string ClassificationOnlineLearningFolderId
    {
      get { return _classificationOnlineLearningFolderId; }
      set
      {
        if ( string.Equals( _classificationOnlineLearningFolderId, value ) ) return;
        _classificationOnlineLearningFolderId = value;
        SetDirty( true );
      }
    }

    [DataMember( Order = 16 )]
    public string ActivityVariantName
    {
      get { return _activityVariantName; }
      set
      {
        if ( string.Equals( _activityVariantName, value ) ) return;
        _activityVariantName = value;
        SetDirty( true );
      }
    }

    /// <summary>
    /// Session of the user, resource, process and licence category the batch is loaded for, and
    /// the activity instance it runs in; CommonInfo carries them on.
    /// </summary>
    [DataMember( Order = 17 )]
    public string SessionId { get; set; }

    /// <summary>
    /// These auto-properties, unlike the tracked ones above, never call SetDirty, so changing only
    /// them does not make the instance dirty.
    /// </summary>
    [DataMember( Order = 18 )]
    public byte[] ResourceId { get; set; }

    [DataMember( Order = 19 )]
    public string ProcessId { get; set; }

    [DataMember( Order = 20 )]
    public double ProcessVersion { get; set; }

    [DataMember( Order = 21 )]
    public string CategoryId { get; set; }

    [DataMember( Order = 22 )]
    public Guid ActivityInstanceId { get; set; }

    /// <summary>
    /// Classification group of the batch's activity (id, version, name and category).
    /// </summary>
    [IgnoreDataMember]
    public Galtarix.TaldeRo.DocumentServices.Api.ClassificationGroupData ClassificationGroup { get; private set; }

    /// <summary>
    /// ClassificationGroup has a private setter and IgnoreDataMember, so this method is the only
    /// way to set it, it always marks the instance dirty, and the data contract does not carry it.
    /// </summary>
    public void SetClassificationGroup( Galtarix.TaldeRo.DocumentServices.Api.ClassificationGroupData classificationGroup )
    {
      ClassificationGroup = classificationGroup;
      SetDirty( true );
    }

    public void SetFolderNameTemplates( IList<string> folderNameTemplates )
    {
      // This goes through the property, so the equality check and SetDirty apply as for a direct
      // assignment.
      FolderNameTemplates = folderNameTemplates;
    }

    public void SetDocumentNameTemplates( IDictionary<string, string> documentNameTemplates )
    {
      DocumentNameTemplates = documentNameTemplates;
    }

    public void SetDocumentTypeXmlMap( IDictionary<string, string> documentTypeXmlMap )
    {
      DocumentTypeXmlMap = documentTypeXmlMap;
    }

    public void SetDocumentTypeVariantMap( IDictionary<Tuple<string, string>, VariantInfo> documentTypeVariantMap )
    {
      DocumentTypeVariantMap = documentTypeVariantMap;
    }

    /// <summary>
    /// The document types that may be chosen in the batch.
    /// </summary>
    public void SetAvailableDocumentTypes( IList<DocumentType> documentTypes )
    {
      DocumentTypes = documentTypes;
    }

    /// <summary>
    /// Maps the default document type's XML under the session's default type name, so documents
    /// falling back to that type find it; without a default type name there is nothing to map.
    /// </summary>
    public void AddDefaultDocumentTypeXml( string documentTypeXml )
    {
      if ( string.IsNullOrEmpty( DefaultDocTypeName ) ) return;
      // The map is created on first use, and the indexer overwrites an entry with the same name,
      // so calling this again replaces the XML instead of throwing.
      if ( DocumentTypeXmlMap == null ) DocumentTypeXmlMap = new Dictionary<string, string>();
      DocumentTypeXmlMap[DefaultDocTypeName] = documentTypeXml;
    }

    public CommonInfo CommonInfo
    {
      get
      {
        // Built once from the current values, then reused. For example, if CommonInfo is read and
        // FolderNameTemplates is then given a new list, CommonInfo still holds the old list until
        // the setter clears the cache. The collection references are shared, not rebuilt.
        return _commonInfo ??
               ( _commonInfo = new CommonInfo
               {
                 BatchId = BatchId,
                 UserId = UserId,
                 JobId = JobId,
                 StationId = StationId,
                 ActivityType = ActivityType,
                 ActivityNodeId = ActivityNodeId,
                 ActivityEmbeddedProcessCount = ActivityEmbeddedProcessCount,
                 documentNameTemplates = DocumentNameTemplates,
                 folderNameTemplates = FolderNameTemplates,
                 DocumentTypes = DocumentTypes,
                 DocumentTypeXmlMap = DocumentTypeXmlMap,
                 DocumentTypeVariantMap = DocumentTypeVariantMap,
                 ActivityInstanceId = ActivityInstanceId,
                 ResourceId = ResourceId,
                 ProcessId = ProcessId,
                 ProcessVersion = ProcessVersion
               } );
      }
      // Assigning null makes the next read rebuild CommonInfo from the current property values.
      set { _commonInfo = value; }
    }

    protected SessionData()
    {
    }

    public SessionData( string batchId )
    {
      BatchId = batchId;
    }

    public SessionData( CommonInfo info )
    {
      // info must not be null. The values are copied through the setters, so any value that
      // differs from the default marks this class's part dirty. ReportingBatchSession is carried
      // over, but no Reporting object is attached.
      BatchId = info.BatchId;
      UserId = info.UserId;
      JobId = info.JobId;
      StationId = info.StationId;
      ActivityType = info.ActivityType;
      ActivityNodeId = info.ActivityNodeId;
      ActivityEmbeddedProcessCount = info.ActivityEmbeddedProcessCount;
      DocumentNameTemplates = info.documentNameTemplates;
      FolderNameTemplates = info.folderNameTemplates;
      DocumentTypes = info.DocumentTypes;
      DocumentTypeXmlMap = info.DocumentTypeXmlMap;
      ReportingBatchSession = info.ReportingBatchSession;
      DocumentTypeVariantMap = info.DocumentTypeVariantMap;
    }

    protected SessionData( SessionData data )
    {
      // Copies batch, folder, document-type, template and online-learning state. It does not copy
      // SessionId, ResourceId, ProcessId, ProcessVersion, CategoryId, ActivityInstanceId,
      // Reporting or ClassificationGroup, so the new instance starts with these at their defaults.
      ActivityType = data.ActivityType;
      ActivityNodeId = data.ActivityNodeId;
      ActivityEmbeddedProcessCount = data.ActivityEmbeddedProcessCount;
      ParentFolderId = data.ParentFolderId;
      BaseFolderId = data.BaseFolderId;
      BatchId = data.BatchId;
      ConfigXml = data.ConfigXml;
      DefaultDocTypeGUID = data.DefaultDocTypeGUID;
      DefaultDocTypeName = data.DefaultDocTypeName;
      DocumentId = data.DocumentId;
      DocumentNameTemplates = data.DocumentNameTemplates;
      DocumentTypeClsGroupId = data.DocumentTypeClsGroupId;
      DocumentTypeXml = data.DocumentTypeXml;
      DocumentTypeXmlMap = data.DocumentTypeXmlMap;
      FolderNameTemplates = data.FolderNameTemplates;
      FolderTypeXml = data.FolderTypeXml;
      IsSingleDocument = data.IsSingleDocument;
      JobId = data.JobId;
      StationId = data.StationId;
      TenantId = data.TenantId;
      UserId = data.UserId;
      ReportingBatchSession = data.ReportingBatchSession;
      DocTypeOnlineLearningFolderIdMap = data.DocTypeOnlineLearningFolderIdMap;
      ClassificationOnlineLearningFolderId = data.ClassificationOnlineLearningFolderId;
      DocumentTypes = data.DocumentTypes;
      ActivityVariantName = data.ActivityVariantName;
      DocumentTypeVariantMap = data.DocumentTypeVariantMap;
      DocumentVariantName = data.DocumentVariantName;
    }

    /// <summary>
    /// Overriding the base ToString method  for debug purposes
    /// </summary>
    /// <returns>Description of the contained in the instance of this class.</returns>
    public override string ToString()
    {
      // Enum.GetName returns null for a value that is not defined, which concatenates as empty
      // text. Only the listed identifiers appear; templates, maps and XML are left out.
      return
      @"TenantId=" + TenantId +
      @", BatchId=" + BatchId +
      @", UserId=" + UserId +
      @", StationId=" + StationId +
      @", JobId=" + JobId +
      @", ActivityType=" + Enum.GetName( typeof( ActivityType ), ActivityType ) +
      @", ActivityNodeId=" + ActivityNodeId +
      @", ActivityEmbeddedProcessCount=" + ActivityEmbeddedProcessCount +
      @", IsSingleDocument=" + IsSingleDocument +
      @", BaseFolderId=" + BaseFolderId +
      @", DocumentId=" + DocumentId;
    }
  }
}
