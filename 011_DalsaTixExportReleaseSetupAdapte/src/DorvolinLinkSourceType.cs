namespace DalsaTix.Export.ReleaseSetupAdapter
{
  /// <summary>
  /// The source kinds of a setup link (ILinkAdapter.SourceType): the same numbers as the release
  /// link types that ReleaseManager reads (DorvolinReleaseLinkType).
  /// </summary>
  public enum DorvolinLinkSourceType : short
  {
    dorvolinLinkSourceNull = 0,
    dorvolinLinkSourceKCValue = 1,
    dorvolinLinkSourceDocumentField = 2,
    dorvolinLinkSourceBatchField = 3,
    dorvolinLinkSourceDocumentClassField = 4,
    dorvolinLinkSourceUniqueDocumentId = 5,
  }
}
