/*
 * Code-behind for a page derived from InfoViewerPage. It declares fields for the form, two group
 * areas, edit boxes, a drop-down, check boxes, a label, a user control container, a navigation bar
 * and four buttons. The class never assigns or reads these fields, and its Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	public class PaymentArrangementTemplate : InfoViewerPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected Welririx.UI.Web.Controls.GroupArea gaTemplateSetup;
		protected Welririx.UI.Web.Controls.EditBox ebTemplateName;
		protected Welririx.UI.Web.Controls.DropDownBox ddType;
		/// <summary>
		/// Declared as a container rather than a specific control, and nothing here sets what it
		/// holds.
		/// </summary>
		protected Welririx.UI.Web.Controls.UserControlContainer uccArrangementType;
		protected Welririx.UI.Web.Controls.GroupArea gaDownPayment;
		protected Welririx.UI.Web.Controls.EditBox ebDownPayment;
		protected Welririx.UI.Web.Controls.EditBox ebDueIn;
		protected Welririx.UI.Web.Controls.CheckBox chkPayOldestFirst;
		protected Welririx.UI.Web.Controls.CheckBox chkIncludeCurrent;
		protected Welririx.UI.Web.Controls.CheckBox chkDefaultTemplate;
		protected Welririx.UI.Web.Controls.Label lblDays;
		protected Welririx.UI.Web.Controls.NavigationBar NvArrangementTemplate;
		protected Welririx.UI.Web.Controls.Button btnSave;
		protected Welririx.UI.Web.Controls.Button btnEdit;
		protected Welririx.UI.Web.Controls.Button btnSpace;
		protected Welririx.UI.Web.Controls.Button btnClose;

		protected void Page_Load(object sender, System.EventArgs e)
		{

        }
    }
}
