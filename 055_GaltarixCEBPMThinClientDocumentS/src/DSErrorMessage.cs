/*
 * Maps each DSErrorCode to a message key string, and DocumentServicesException uses these keys to
 * build the text of exceptions created without an explicit message. The static constructor fills
 * the table once, before the class is first used. Codes up to CANNOT_GET_DOCUMENT get hand-written
 * keys. A loop over the enum then adds every later code under its own name, so a new code declared
 * with a higher value needs no edit here.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using System.Collections.Generic;

    public class DSErrorMessage
	{

    /// <summary>
    /// Held apart from Messages and not keyed by any error code, so lookups by DSErrorCode never
    /// return it.
    /// </summary>
    public const string NO_REPOSITORY_IMAGE_FOR_MIME_TYPE = "NO_REPOSITORY_IMAGE_FOR_MIME_TYPE";

    /// <summary>
    /// Callers index this dictionary directly, so looking up a code with no entry throws
    /// KeyNotFoundException instead of returning null.
    /// </summary>
    public static IDictionary<DSErrorCode, string> Messages;

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a repeated key. Any exception here makes the
		/// type unusable through TypeInitializationException, which would also break every
		/// exception built from an error code.
		/// </summary>
		static DSErrorMessage()
		{
      Messages = new Dictionary<DSErrorCode, string>();

      // Most keys equal the code name, but not all: UNKNOWN_ERROR yields INTERNAL_ERROR and
      // INVALID_BATCH_SESSION yields SESSION_NOT_VALID. Callers that resolve these keys must
      // expect the mapped string, not the enum name.
      Messages.Add(DSErrorCode.UNKNOWN_ERROR, "INTERNAL_ERROR");
      Messages.Add(DSErrorCode.INVALID_BATCH_SESSION, "SESSION_NOT_VALID");
      Messages.Add(DSErrorCode.SESSION_ALREADY_LOADED, "SESSION_ALREADY_LOADED");
      Messages.Add(DSErrorCode.INVALID_FIELD, "INVALID_FIELD");
      Messages.Add(DSErrorCode.INVALID_FIELD_VALUE, "INVALID_FIELD_VALUE");
      Messages.Add(DSErrorCode.FILE_TYPE_NOT_MULTIPAGE, "FILE_TYPE_NOT_MULTIPAGE");
      Messages.Add(DSErrorCode.INVALID_FILE_PATH, "INVALID_FILE_PATH");
      Messages.Add(DSErrorCode.FOLDER_LOCKED_BY_ANOTHER_USER, "FOLDER_LOCKED_BY_ANOTHER_USER");
      Messages.Add(DSErrorCode.DOCUMENT_LOCKED_BY_ANOTHER_USER, "DOCUMENT_LOCKED_BY_ANOTHER_USER");
      Messages.Add(DSErrorCode.DOCUMENT_TYPE_NOT_FOUND, "DOCUMENT_TYPE_NOT_FOUND");
      Messages.Add(DSErrorCode.ROOT_FOLDER_ALREADY_EXISTS, "ROOT_FOLDER_ALREADY_EXISTS");
      Messages.Add(DSErrorCode.ROOT_FOLDER_REQUIRES_TYPE_XML, "ROOT_FOLDER_REQUIRES_TYPE_XML");
      Messages.Add(DSErrorCode.ROOT_FOLDER_CANNOT_SET_TYPE, "ROOT_FOLDER_CANNOT_SET_TYPE");
      Messages.Add(DSErrorCode.DOCUMENT_IS_READ_ONLY, "DOCUMENT_IS_READ_ONLY");
      Messages.Add(DSErrorCode.CANNOT_SPLIT_ROOT_FOLDER, "CANNOT_SPLIT_ROOT_FOLDER");
      Messages.Add(DSErrorCode.ERROR_MERGE_DOCUMENTS, "ERROR_MERGE_DOCUMENTS");
      Messages.Add(DSErrorCode.ERROR_CREATE_DOCUMENT, "ERROR_CREATE_DOCUMENT");
      Messages.Add(DSErrorCode.ERROR_SET_DOCUMENT_DATA, "ERROR_SET_DOCUMENT_DATA");
      Messages.Add(DSErrorCode.ERROR_UPDATE_DOCUMENT, "ERROR_UPDATE_DOCUMENT");
      Messages.Add(DSErrorCode.ERROR_UPDATE_DOCUMENT_TYPE, "ERROR_UPDATE_DOCUMENT_TYPE");
      Messages.Add(DSErrorCode.ERROR_MOVE_DOCUMENT, "ERROR_MOVE_DOCUMENT");
      Messages.Add(DSErrorCode.ERROR_COPY_DOCUMENT, "ERROR_COPY_DOCUMENT");
      Messages.Add(DSErrorCode.ERROR_DELETE_DOCUMENTS, "ERROR_DELETE_DOCUMENTS");
      Messages.Add(DSErrorCode.ERROR_SPLIT_DOCUMENT, "ERROR_SPLIT_DOCUMENT");
      Messages.Add(DSErrorCode.ERROR_SPLIT_CLASSIFY_DOCUMENTS, "ERROR_SPLIT_CLASSIFY_DOCUMENTS");
      Messages.Add(DSErrorCode.ERROR_MERGE_DOCUMENT, "ERROR_MERGE_DOCUMENT");
      Messages.Add(DSErrorCode.ERROR_UPDATE_FOLDER_PROPERTY, "ERROR_UPDATE_FOLDER_PROPERTY");
      Messages.Add(DSErrorCode.ERROR_UPDATE_FOLDER_PROPERTIES, "ERROR_UPDATE_FOLDER_PROPERTIES");
      Messages.Add(DSErrorCode.ERROR_SET_FOLDER_FIELD_VALID, "ERROR_SET_FOLDER_FIELD_VALID");
      Messages.Add(DSErrorCode.ERROR_SET_FOLDER_FIELD_VALID_CONFIRMED, "ERROR_SET_FOLDER_FIELD_VALID_CONFIRMED");
      Messages.Add(DSErrorCode.ERROR_DELETE_EXTENSION, "ERROR_DELETE_EXTENSION");
      Messages.Add(DSErrorCode.ERROR_SET_DOC_TYPE_CONFIRMED, "ERROR_SET_DOC_TYPE_CONFIRMED");
      Messages.Add(DSErrorCode.ERROR_GET_DOC_PROPERTY, "ERROR_GET_DOC_PROPERTY");
      Messages.Add(DSErrorCode.ERROR_UPDATE_DOC_PROP_VALUE, "ERROR_UPDATE_DOC_PROP_VALUE");
      Messages.Add(DSErrorCode.ERROR_UPDATE_DOC_PROP_VALUES, "ERROR_UPDATE_DOC_PROP_VALUES");
      Messages.Add(DSErrorCode.ERROR_SET_DOC_FIELD_VALID, "ERROR_SET_DOC_FIELD_VALID");
      Messages.Add(DSErrorCode.ERROR_SET_DOC_FIELD_CONFIRMED, "ERROR_SET_DOC_FIELD_CONFIRMED");
      Messages.Add(DSErrorCode.ERROR_GET_LIST_DOC_FILES, "ERROR_GET_LIST_DOC_FILES");
      Messages.Add(DSErrorCode.ERROR_GET_DOC_FILE_DATA, "ERROR_GET_DOC_FILE_DATA");
      Messages.Add(DSErrorCode.ERROR_UNREJECT_PAGE, "ERROR_UNREJECT_PAGE");
      Messages.Add(DSErrorCode.ERROR_ADD_POPULATED_TABLE_ROWS, "ERROR_ADD_POPULATED_TABLE_ROWS");
      Messages.Add(DSErrorCode.ERROR_INSERT_TABLE_ROW, "ERROR_INSERT_TABLE_ROW");
      Messages.Add(DSErrorCode.ERROR_DELETE_TABLE_ROW, "ERROR_DELETE_TABLE_ROW");
      Messages.Add(DSErrorCode.ERROR_GET_DOC_DATA_CONTAINER, "ERROR_GET_DOC_DATA_CONTAINER");
      Messages.Add(DSErrorCode.ERROR_GET_FOLDER_VALIDATION_SUMARY, "ERROR_GET_FOLDER_VALIDATION_SUMARY");
      Messages.Add(DSErrorCode.ERROR_SAVE_FOLDER_HIERARCHY, "ERROR_SAVE_FOLDER_HIERARCHY");
      Messages.Add(DSErrorCode.ERROR_GET_FIELD_VALUE, "ERROR_GET_FIELD_VALUE");
      Messages.Add(DSErrorCode.ERROR_ATOMIC_CREATE_DOC, "ERROR_ATOMIC_CREATE_DOC");
      Messages.Add(DSErrorCode.ERROR_ERROR_ACCESS_DB_CACHE, "ERROR_ERROR_ACCESS_DB_CACHE");
      Messages.Add(DSErrorCode.ERROR_GET_DATA_ITEM_FROM_DB_CACHE, "ERROR_GET_DATA_ITEM_FROM_DB_CACHE");
      Messages.Add(DSErrorCode.ERROR_GET_DATA_FROM_DB_CACHE, "ERROR_GET_DATA_FROM_DB_CACHE");
      Messages.Add(DSErrorCode.ERROR_PUT_DATA_TO_DB_CACHE, "ERROR_PUT_DATA_TO_DB_CACHE");
      Messages.Add(DSErrorCode.ERROR_REMOVE_DATA_FROM_DB_CACHE, "ERROR_REMOVE_DATA_FROM_DB_CACHE");
      Messages.Add(DSErrorCode.ERROR_CHECK_DATA_IN_DB_CACHE, "ERROR_CHECK_DATA_IN_DB_CACHE");
      Messages.Add(DSErrorCode.ERROR_CLEAR_DB_CACHE, "ERROR_CLEAR_DB_CACHE");
      Messages.Add(DSErrorCode.ERROR_PUT_BASE_FOLDER_DATA_TO_CACHE, "ERROR_PUT_BASE_FOLDER_DATA_TO_CACHE");
      Messages.Add(DSErrorCode.CANNOT_CREATE_FOLDER, "CANNOT_CREATE_FOLDER");
      Messages.Add(DSErrorCode.CANNOT_DELETE_FOLDER, "CANNOT_DELETE_FOLDER");
      Messages.Add(DSErrorCode.CANNOT_MOVE_FOLDER, "CANNOT_MOVE_FOLDER");
      Messages.Add(DSErrorCode.CANNOT_CREATE_PAGE, "CANNOT_CREATE_PAGE");
      Messages.Add(DSErrorCode.ERROR_ADD_PAGE, "ERROR_ADD_PAGE");
      Messages.Add(DSErrorCode.ERROR_UPDATE_PAGES, "ERROR_UPDATE_PAGES");
      Messages.Add(DSErrorCode.CANNOT_DELETE_PAGES, "CANNOT_DELETE_PAGES");
      Messages.Add(DSErrorCode.CANNOT_GET_DOCUMENT, "CANNOT_GET_DOCUMENT");

      // The codes after CANNOT_GET_DOCUMENT take their own names as message keys.
      foreach (DSErrorCode code in System.Enum.GetValues(typeof(DSErrorCode)))
      {
        // The comparison uses the enum's underlying numeric values, not the order of declaration.
        // A code valued at or below CANNOT_GET_DOCUMENT that is missing from the list above gets
        // no entry. A code valued above it that is also listed above is added twice, and Add
        // throws.
        if (code > DSErrorCode.CANNOT_GET_DOCUMENT)
        {
          // For example, a code named FOO whose value is greater than CANNOT_GET_DOCUMENT maps to
          // the key "FOO".
          Messages.Add(code, code.ToString());
        }
      }
    }
	}
}
