namespace Galtarix.CEBPM.DataLayer.Extensions.Properties {
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Galtarix.CEBPM.DataLayer.Extensions.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Binary_Load_This_element_is_handled_on_CDoc_level_ {
            get {
                return ResourceManager.GetString("Binary_Load_This_element_is_handled_on_CDoc_level_", resourceCulture);
            }
        }

        internal static string CDoc_ParseXml_File_type_not_supported___0__ {
            get {
                return ResourceManager.GetString("CDoc_ParseXml_File_type_not_supported___0__", resourceCulture);
            }
        }

        internal static string ClsResult_ConvertClassId_Internal_program_error__Missing_classification_id_mapping_ {
            get {
                return ResourceManager.GetString("ClsResult_ConvertClassId_Internal_program_error__Missing_classification_id_mapping_", resourceCulture);
            }
        }

        internal static string DocumentTypeXmlParser_GetElement_Required_element___0___was_not_found_in_xml_definition_ {
            get {
                return ResourceManager.GetString("DocumentTypeXmlParser_GetElement_Required_element___0___was_not_found_in_xml_definition_", resourceCulture);
            }
        }

        internal static string Fields_ParseXml_Missing_field_in_Document_Type___0_ {
            get {
                return ResourceManager.GetString("Fields_ParseXml_Missing_field_in_Document_Type___0_", resourceCulture);
            }
        }

        internal static string Folder_Folder_Path__0__does_not_exist_ {
            get {
                return ResourceManager.GetString("Folder_Folder_Path__0__does_not_exist_", resourceCulture);
            }
        }

        internal static string SourceFile_ParseXml_This_element_is_handled_on_CDoc_level_ {
            get {
                return ResourceManager.GetString("SourceFile_ParseXml_This_element_is_handled_on_CDoc_level_", resourceCulture);
            }
        }

        internal static string SourceFiles_ParseXml_This_element_is_handled_on_CDoc_level_ {
            get {
                return ResourceManager.GetString("SourceFiles_ParseXml_This_element_is_handled_on_CDoc_level_", resourceCulture);
            }
        }

        internal static string XDoc_ConvertDocumentType_ {
            get {
                return ResourceManager.GetString("XDoc_ConvertDocumentType_", resourceCulture);
            }
        }

        internal static string XDoc_XDoc_Path__0__does_not_exist_ {
            get {
                return ResourceManager.GetString("XDoc_XDoc_Path__0__does_not_exist_", resourceCulture);
            }
        }
    }
}
