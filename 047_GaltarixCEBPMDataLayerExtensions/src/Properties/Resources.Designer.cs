namespace Galtarix.CEBPM.DataLayer.Extensions.Logical.Properties {
    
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
                    resourceMan = new global::System.Resources.ResourceManager("Galtarix.CEBPM.DataLayer.Extensions.Logical.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string Border_HasIntersectionWith_The_percentage_must_lie_between_0_and_1 {
            get {
                return ResourceManager.GetString("Border_HasIntersectionWith_The_percentage_must_lie_between_0_and_1", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_EnsureConsistency_The_document_does_not_contain_a_field_with_Id__0_ {
            get {
                return ResourceManager.GetString("LogicalLayerApi_EnsureConsistency_The_document_does_not_contain_a_field_with_Id__0_", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_EnsureConsistency_The_document_does_not_contain_the_field {
            get {
                return ResourceManager.GetString("LogicalLayerApi_EnsureConsistency_The_document_does_not_contain_the_field", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_GetField_Document_field__0__not_found_ {
            get {
                return ResourceManager.GetString("LogicalLayerApi_GetField_Document_field__0__not_found_", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_GetField_Folder_field__0__not_found_ {
            get {
                return ResourceManager.GetString("LogicalLayerApi_GetField_Folder_field__0__not_found_", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_GetFieldsParentFolder_The_field__0____1___is_inherited__but_the_parent_folder_is_null_ {
            get {
                return ResourceManager.GetString("LogicalLayerApi_GetFieldsParentFolder_The_field__0____1___is_inherited__but_the_parent_folder_is_null_", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_GetTableCell_This_field_is_not_a_table_field_ {
            get {
                return ResourceManager.GetString("LogicalLayerApi_GetTableCell_This_field_is_not_a_table_field_", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_SetFieldVerified_Verification_can_only_be_performed_on_valid_documents_ {
            get {
                return ResourceManager.GetString("LogicalLayerApi_SetFieldVerified_Verification_can_only_be_performed_on_valid_documents_", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_SetFieldVerified_Verification_can_only_be_performed_on_valid_folders_ {
            get {
                return ResourceManager.GetString("LogicalLayerApi_SetFieldVerified_Verification_can_only_be_performed_on_valid_folders_", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_SetVerified_The_verified_property_cannot_be_changed_on_fields_that_marked_as_read_only_for_verification_ {
            get {
                return ResourceManager.GetString("LogicalLayerApi_SetVerified_The_verified_property_cannot_be_changed_on_fields_that_marked_as_read_only_for_verification_", resourceCulture);
            }
        }

        internal static string LogicalLayerApi_SetVerified_The_verified_property_cannot_be_changed_on_table_cells_ {
            get {
                return ResourceManager.GetString("LogicalLayerApi_SetVerified_The_verified_property_cannot_be_changed_on_table_cells_", resourceCulture);
            }
        }

        internal static string TableInterpolation_Interpolate_Table_must_contain_at_least_one_row {
            get {
                return ResourceManager.GetString("TableInterpolation_Interpolate_Table_must_contain_at_least_one_row", resourceCulture);
            }
        }
    }
}
