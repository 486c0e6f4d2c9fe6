using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// Holds all the constants associated with form deployment
    /// </summary>
    public static class FormDeployerConstants
    {
        #region Loader Constants

        /// <summary>
        /// Defines the start of ExtJS loader configuration.
        /// </summary>
        public const string LoaderSetConfig = "Ext.Loader.setConfig({";

        /// <summary>
        /// Defines the loader configuration to enable loading explicty
        /// </summary>
        public const string LoaderSetEnabled = "enabled: true,";

        /// <summary>
        /// Defines the start of load path settings
        /// </summary>
        public const string LoaderSetPath = "paths: {";

        /// <summary>
        /// Define additional namespace for capture controls
        /// </summary>
        public const string CaptureNamespace = "CEBPM : './Forms/Controls/Capture',";

        /// <summary>
        /// Define the namespace for the deployed forms
        /// </summary>
        public const string DeployedForms = "DeployedForms : '{0}Deployed/{1}',";

        /// <summary>
        /// Adds form path to the loader.
        /// </summary>
        public const string LoaderAddFormsPath = "Forms : '{0}Forms',";

        /// <summary>
        /// Add path for mobile plugins
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Plugin", Justification = "The name is correct.")]
        public const string LoaderAddMobilePluginPath = "'Ext.ux' : '{0}Forms/Plugins/Extjs/ux'";

        /// <summary>
        /// Add plugin/ux path to the loader.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Plugin", Justification = "The name is correct.")]
        public const string LoaderAddPluginPath = "'Ext.ux' : '{0}Forms/Plugins/Extjs/ux'";

        /// <summary>
        /// Ends the path settings of loader configuration.
        /// </summary>
        public const string LoaderEndPath = "},";

        /// <summary>
        /// Disabled the caching of javascript files to the loader.
        /// </summary>
        public const string LoaderDisableCaching = "disableCaching:false";

        /// <summary>
        /// Ends the ExtJS loader configuration.
        /// </summary>
        public const string LoaderEndSetConfig = "});";
        #endregion

        #region  Panel Constants

        /// <summary>
        /// Adds body padding value to the panel.
        /// </summary>
        public const string BodyPaddingValue = "bodyPadding:10";

        /// <summary>
        /// Returns the layout of the panel.
        /// </summary>
        public const string ItemsLayout = "layout:'{0}',";

        /// <summary>
        /// Returns the border layout of the panel.
        /// </summary>
        public const string BorderLayout = "border";

        /// <summary>
        /// Returns the anchor layout of the panel.
        /// </summary>
        public const string AnchorLayout = "anchor";

        /// <summary>
        /// Returns the auto layout of the panel.
        /// </summary>
        public const string AutoLayout = "auto";

        /// <summary>
        /// Adds anchor settings for the form items.
        /// </summary>
        public const string ItemsAnchorSettings = "anchor: '100%, 100%',";

        /// <summary>
        /// Adds renderTo settings to the form panel.
        /// </summary>
        public const string ItemsRenderTo = "renderTo:'mainDIV',";

        /// <summary>
        /// Adds width to the panel.
        /// </summary>
        public const string ItemsWidth = "width:'100%',";

        /// <summary>
        /// Adds height to the data panel.
        /// </summary>
        public const string ItemsHeight = "height:'100%',";
        #endregion

        #region Form Data Helper

        /// <summary>
        /// Initializes the control data helper into the form
        /// </summary>
        public const string FormDataHelperInit = "thisForm.dataHelper = Ext.create('Forms.ControlDataHelper', {});";
        #endregion

        #region Form Append to view

        /// <summary>
        /// Appends the form into the viewport.
        /// </summary>
        public const string AddItemContainerToForm = "this.add(itemContainer);";

        /// <summary>
        /// Returns an end brace.
        /// </summary>
        public const string EndBrace = "}";

        /// <summary>
        /// Returns an end squre brace.
        /// </summary>
        public const string EndSquareBrace = "]";

        /// <summary>
        /// Returns an end of object character.
        /// </summary>
        public const string EndOfObject = "});";
        #endregion

        #region Controller Constants

        /// <summary>
        /// Defines the root forms path
        /// </summary>
        public const string RootPath = "../";

        /// <summary>
        /// Returns the start of controllers array.
        /// </summary>
        public const string StartControllers = " controllers: [";

        /// <summary>
        /// Returns field controller.
        /// </summary>
        public const string FieldController = "'CEBPM.controller.FieldController',";

        /// <summary>
        /// Returns combo box field controller.
        /// </summary>
        public const string ComboBoxFieldController = "'CEBPM.controller.ComboBoxFieldController',";

        /// <summary>
        /// Returns main toolbar controller.
        /// </summary>
        public const string MainToolBarController = "'CEBPM.controller.MainToolbarController',";

        /// <summary>
        /// Returns ImagePanel controller.
        /// </summary>
        public const string ImagePanelController = "'CEBPM.controller.ImagePanelController',";

        /// <summary>
        /// Returns Thumbnail controller.
        /// </summary>
        public const string ThumbnailController = "'CEBPM.controller.ThumbnailController',";

        /// <summary>
        /// Returns the scan client controller.
        /// </summary>
        public const string ScanClientController = "'CEBPM.controller.ScanClientController'";

        /// <summary>
        /// Returns the scan activty controller.
        /// </summary>
        public const string ScanActivityController = "'CEBPM.controller.ScanActivityController'";

        /// <summary>
        /// Returns ImageCapture controller.
        /// </summary>
        public const string UploadImageController = "'CEBPM.controller.UploadImageController',";

        /// <summary>
        /// Returns the validation activity controller.
        /// </summary>
        public const string ValidationActivityController = "'CEBPM.controller.ValidationActivityController'";

        /// <summary>
        /// Returns the table controller.
        /// </summary>
        public const string TableController = "'CEBPM.controller.TableController',";

        /// <summary>
        /// Returns the batch edit controller
        /// </summary>
        public const string BatchEditController = "'CEBPM.controller.BatchEditController',";

        /// <summary>
        /// Returns the verification activity controller.
        /// </summary>
        public const string VerificationActivityController = "'CEBPM.controller.VerificationActivityController'";

        /// <summary>
        /// Returns the document review activity controller.
        /// </summary>
        public const string DocumentReviewActivityController = "'CEBPM.controller.DocumentReviewActivityController'";

        /// <summary>
        /// Returns get controller js.
        /// </summary>
        public const string LoadControllerJS = "\t\tthisForm.activityController = Forms.Common.Common.GetCurrentApplicationObject().getApplication().getController({0});";

        /// <summary>
        /// Returns the annotation controller.
        /// </summary>
        public const string AnnotationController = "'CEBPM.controller.AnnotationController'";

        /// <summary>
        /// Ends controller.
        /// </summary>
        public const string EndControllers = " ],";
        #endregion

        #region Forms onload methods constants

        /// <summary>
        /// Returns onLoadSignature
        /// </summary>
        public const string OnLoadSignature = "onFormLoad_{0}";

        /// <summary>
        /// Onload on load function.
        /// </summary>
        public const string OnFormLoadCall = "onFormLoad_{0}(userData);";

        /// <summary>
        /// Calls the immediate populate activity tab in scan control activity.
        /// </summary>
        public const string CallPopulateActivityTab = "scanControlPopulateActivityTab();";

        /// <summary>
        /// Calls the immediate populate activity tab in scan control activity.
        /// </summary>
        public const string CallPopulateActivityTabWithCallback = "scanControlPopulateActivityTab(applyValuesCallback);";
        #endregion

        #region Field Class Layout Constants

        /// <summary>
        /// Represents layout property name inside the class.
        /// </summary>
        public const string ClassLayoutPlaceholder = "@ClassLayout@";

        /// <summary>
        /// Represents width property name inside the class
        /// </summary>
        public const string ClassWidthPlaceholder = "@ClassWidth@";

        /// <summary>
        /// Indicates that the width property.
        /// </summary>
        public const string ClassWidth = "\t width:'100%',";

        /// <summary>
        /// Indicates that the class is fit layout.
        /// </summary>
        public const string ClassLayoutFit = "\t layout:'fit',";

        /// <summary>
        /// Indicates that the class is auto layout.
        /// </summary>
        public const string ClassLayoutAuto = "\t layout:'auto',";

        /// <summary>
        /// Indicates that the class is hbox layout.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Hbox", Justification = "The spelling is correct.")]
        public const string ClassLayoutHbox = "\t layout:'hbox',";

        /// <summary>
        /// Represents capture methods placeholder in the capture controller.
        /// </summary>
        public const string CaptureMethodsPlaceholder = "@CaptureMethods@";

        #endregion
    }
}
