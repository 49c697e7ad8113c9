/*
 * Code-behind for a fixed-period user control, holding fields for one group area, three radio
 * buttons, two edit boxes and two frequency drop-downs. The class has no logic and never assigns
 * or reads these fields.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;
namespace Welririx.Billing
{
    public class PaymentArrangementFixedPeriodSwapPage : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.GroupArea gaFixedPeriodSwap;
        protected Welririx.UI.Web.Controls.RadioButton rbPayments;
        protected Welririx.UI.Web.Controls.EditBox ebPayments;
        protected Welririx.UI.Web.Controls.DropDownBox ddFPFrequency;
        protected Welririx.UI.Web.Controls.RadioButton rbPaymentAmount;
        protected Welririx.UI.Web.Controls.EditBox ebPaymentAmount;
        protected Welririx.UI.Web.Controls.DropDownBox ddAmountFrequency;
        protected Welririx.UI.Web.Controls.RadioButton rbFullAmount;

        /// <summary>
        /// Left empty, so loading runs no code of this class.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
