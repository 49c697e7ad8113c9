/*
 * Code-behind for a fixed-amount user control, holding fields for one group area, an amount box, a
 * frequency list, two radio buttons and a check box. Nothing in the class assigns these fields.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;
namespace Welririx.Billing
{
    public class PaymentArrangementFixedAmountSwapPage : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.GroupArea gaFixedPeriodSwap;
        protected Welririx.UI.Web.Controls.EditBox ebFixedAmount;
        protected Welririx.UI.Web.Controls.DropDownBox ddFrequency;
        protected Welririx.UI.Web.Controls.RadioButton rbMinimum;
        protected Welririx.UI.Web.Controls.RadioButton rbAverage;
        protected Welririx.UI.Web.Controls.CheckBox chkPaymentsOnly;

        /// <summary>
        /// Left empty, so loading runs no code of this class.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
