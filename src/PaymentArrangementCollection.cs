/*
 * Tells, through the Result alone, whether any payment arrangement row uses a given template key;
 * nothing is loaded or kept.
 */
using System.Data.Common;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
	public interface IPaymentArrangementCollection : IComponent
	{
		Result LoadPaymentArrangement(int p_iArrangementTemplateKey);
	}

	/// <summary>
	/// The payment arrangements made from a template; this part of Billing only asks whether any exist.
	/// </summary>
	public class PaymentArrangementCollection : IPaymentArrangementCollection
	{
		public UserInfo UserInfo { get; set; }

		public Result LoadPaymentArrangement(int p_iArrangementTemplateKey)
		{
			using (DbConnection objConnection = BillingDatabase.Open())
			{
				object objFound = BillingDatabase.Command(objConnection, "SELECT PaymentArrangementKey FROM "
					+ "PaymentArrangement WHERE ArrangementTemplateKey = @p0", p_iArrangementTemplateKey).ExecuteScalar();
				// ExecuteScalar gives null only when no row matches, so Success means at least one
				// arrangement refers to the template.
				return objFound != null ? Result.Success : new Result(this, 1, ResultSeverity.NoDataFound,
					"No payment arrangement uses template " + p_iArrangementTemplateKey + ".");
			}
		}
	}
}
