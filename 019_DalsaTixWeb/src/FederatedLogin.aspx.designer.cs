namespace DalsaTix.Web
{
    public partial class FederatedLogin
    {
        /// <summary>
        /// form1 control.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// messageBox control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel messageBox;

        /// <summary>
        /// messageBoxText control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Label messageBoxText;

        /// <summary>
        /// divUserName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel divUserName;

        /// <summary>
        /// txtUserName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtUserName;

        /// <summary>
        /// divEmail control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel divEmail;

        /// <summary>
        /// txtEmailAddress control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtEmailAddress;

        /// <summary>
        /// divName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel divName;

        /// <summary>
        /// txtName control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox txtName;

        /// <summary>
        /// logOnContainer control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Panel logOnContainer;

        /// <summary>
        /// LogOnButton control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button LogOnButton;
    }
}
