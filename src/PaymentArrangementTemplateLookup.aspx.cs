/*
 * Declares the server controls for the arrangement template lookup page: a form, a group area, a
 * grid with key and name columns, and a navigation bar. The page itself does no work when it
 * loads.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;

namespace Welririx.Billing
{
	public class PaymentArrangementTemplateLookup : Welririx.UI.Web.Controls.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected Welririx.UI.Web.Controls.GroupArea gaArrangementTemplate;
		protected Welririx.UI.Web.Controls.Grid grdArrangementTemplate;
		protected Welririx.UI.Web.Controls.GridColumn gdArrangementTempKey;
		protected Welririx.UI.Web.Controls.GridColumn gdTemplateName;
		protected Welririx.UI.Web.Controls.NavigationBar nvPaymentArrangementTemplate;
		
		/// <summary>
		/// Nothing runs here. The grid's data is loaded and refreshed by
		/// PaymentArrangementTemplateLookupApplet.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{		
		}
	}
}
