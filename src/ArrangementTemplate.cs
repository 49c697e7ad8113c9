/*
 * Defines a payment arrangement template and keeps it as one row of the ArrangementTemplate table
 * through BillingDatabase. Its thirteen data fields travel in one fixed column order, shared by
 * m_COLUMNS, Values() and Read, which ArrangementTemplateCollection also uses. Add, Update, Delete
 * and LoadByKey each open and close their own connection. All but Add need ArrangementTemplateKey
 * set first, and Add sets it.
 */
using System;
using System.Data;
using System.Data.Common;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
	/// <summary>
	/// Saved as the member's integer, so member order is part of the data: FixedAmount is 0 and
	/// Balance is 3, and inserting or reordering members changes what stored rows mean.
	/// ArrangementTimeUnit is stored the same way, Day 0 through Nested 5.
	/// </summary>
	public enum ArrangementType
	{
		FixedAmount,
		FixedPeriod,
		PaymentAmount,
		Balance
	}

	public enum ArrangementTimeUnit
	{
		Day,
		Month,
		Quarter,
		Year,
		Biweekly,
		Nested
	}

	/// <summary>
	/// Leaves out DueByDays, isPayOldestFirst and isIncludeCurrent, which the class still saves and
	/// loads.
	/// </summary>
	public interface IArrangementTemplate : IComponent
	{
		int ArrangementTemplateKey { get; set; }
		string ID { get; set; }
		ArrangementType ArrangementType { get; set; }
		int NumberOfPayments { get; set; }
		decimal ArrangedPaymentAmount { get; set; }
		ArrangementTimeUnit Frequency { get; set; }
		decimal DownPaymentAmount { get; set; }
		int DownPaymentDueDays { get; set; }
		bool isPaymentAveraged { get; set; }
		bool isPaymentsOnly { get; set; }
		bool isDefaultTemplate { get; set; }
		Result Add();
		Result Update();
		Result Delete();
		Result LoadByKey();
	}

	/// <summary>
	/// A payment arrangement template, stored as one row of ArrangementTemplate.
	/// </summary>
	public class ArrangementTemplate : IArrangementTemplate
	{
		/// <summary>
		/// Positions 0 to 12 here must match Values() and Read's indexes; the collection appends
		/// ArrangementTemplateKey as index 13.
		/// </summary>
		internal const string m_COLUMNS = "TemplateID, ArrangementType, NumberOfPayments, ArrangedPaymentAmount, "
			+ "Frequency, DueByDays, DownPaymentAmount, DownPaymentDueDays, PaymentAveraged, PaymentsOnly, "
			+ "PayOldestFirst, IncludeCurrent, DefaultTemplate";

		public UserInfo UserInfo { get; set; }
		public int ArrangementTemplateKey { get; set; }
		public string ID { get; set; } = NullDefault.StringDefault;
		public ArrangementType ArrangementType { get; set; }
		public int NumberOfPayments { get; set; }
		public decimal ArrangedPaymentAmount { get; set; }
		public ArrangementTimeUnit Frequency { get; set; }
		public int DueByDays { get; set; }
		public decimal DownPaymentAmount { get; set; }
		public int DownPaymentDueDays { get; set; }
		public bool isPaymentAveraged { get; set; }
		public bool isPaymentsOnly { get; set; }
		public bool isPayOldestFirst { get; set; }
		public bool isIncludeCurrent { get; set; }
		public bool isDefaultTemplate { get; set; }

		private object[] Values()
		{
			// The key comes last, so it binds as @p13 for Update's WHERE.
			return new object[] { ID, (int)ArrangementType, NumberOfPayments, ArrangedPaymentAmount, (int)Frequency,
				DueByDays, DownPaymentAmount, DownPaymentDueDays, isPaymentAveraged, isPaymentsOnly,
				isPayOldestFirst, isIncludeCurrent, isDefaultTemplate, ArrangementTemplateKey };
		}

		/// <summary>Reads the columns of m_COLUMNS, from the reader's first column on.</summary>
		internal void Read(IDataRecord p_objRecord)
		{
			// Read goes by position, not by name, and leaves ArrangementTemplateKey to the caller.
			// A NULL in columns 1 to 12 makes Convert throw.
			ID = p_objRecord.GetString(0);
			ArrangementType = (ArrangementType)Convert.ToInt32(p_objRecord[1]);
			NumberOfPayments = Convert.ToInt32(p_objRecord[2]);
			ArrangedPaymentAmount = Convert.ToDecimal(p_objRecord[3]);
			Frequency = (ArrangementTimeUnit)Convert.ToInt32(p_objRecord[4]);
			DueByDays = Convert.ToInt32(p_objRecord[5]);
			DownPaymentAmount = Convert.ToDecimal(p_objRecord[6]);
			DownPaymentDueDays = Convert.ToInt32(p_objRecord[7]);
			// A stored integer becomes a flag: 0 gives false, and 1 or any other number gives
			// true.
			isPaymentAveraged = Convert.ToBoolean(p_objRecord[8]);
			isPaymentsOnly = Convert.ToBoolean(p_objRecord[9]);
			isPayOldestFirst = Convert.ToBoolean(p_objRecord[10]);
			isIncludeCurrent = Convert.ToBoolean(p_objRecord[11]);
			isDefaultTemplate = Convert.ToBoolean(p_objRecord[12]);
		}

		public Result Add()
		{
			using (DbConnection objConnection = BillingDatabase.Open())
			{
				BillingDatabase.Command(objConnection, "INSERT INTO ArrangementTemplate (" + m_COLUMNS
					+ ") VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)", Values())
					.ExecuteNonQuery();
				// SQLite's last_insert_rowid() answers per connection, so it runs on this same
				// connection before disposal. The new key lets a later Update, Delete or LoadByKey
				// find this row.
				ArrangementTemplateKey = Convert.ToInt32(
					BillingDatabase.Command(objConnection, "SELECT last_insert_rowid()").ExecuteScalar());
			}
			return Result.Success;
		}

		public Result Update()
		{
			using (DbConnection objConnection = BillingDatabase.Open())
			{
				// With a key that no row has, ExecuteNonQuery returns 0 and the Error result is
				// returned.
				return BillingDatabase.Command(objConnection, "UPDATE ArrangementTemplate SET TemplateID = @p0, "
					+ "ArrangementType = @p1, NumberOfPayments = @p2, ArrangedPaymentAmount = @p3, Frequency = @p4, "
					+ "DueByDays = @p5, DownPaymentAmount = @p6, DownPaymentDueDays = @p7, PaymentAveraged = @p8, "
					+ "PaymentsOnly = @p9, PayOldestFirst = @p10, IncludeCurrent = @p11, DefaultTemplate = @p12 "
					+ "WHERE ArrangementTemplateKey = @p13", Values()).ExecuteNonQuery() > 0 ? Result.Success
					: new Result(this, 1, ResultSeverity.Error, "No arrangement template with key " + ArrangementTemplateKey + ".");
			}
		}

		public Result Delete()
		{
			using (DbConnection objConnection = BillingDatabase.Open())
			{
				// The deleted count is not checked, so Success comes back even when no row had
				// this key.
				BillingDatabase.Command(objConnection, "DELETE FROM ArrangementTemplate WHERE ArrangementTemplateKey = @p0",
					ArrangementTemplateKey).ExecuteNonQuery();
			}
			return Result.Success;
		}

		public Result LoadByKey()
		{
			using (DbConnection objConnection = BillingDatabase.Open())
			using (DbDataReader objReader = BillingDatabase.Command(objConnection, "SELECT " + m_COLUMNS
				+ " FROM ArrangementTemplate WHERE ArrangementTemplateKey = @p0", ArrangementTemplateKey).ExecuteReader())
			{
				// When no row matches, NoDataFound is returned and every property keeps its value.
				if (!objReader.Read())
				{
					return new Result(this, 1, ResultSeverity.NoDataFound,
						"No arrangement template with key " + ArrangementTemplateKey + ".");
				}
				Read(objReader);
			}
			return Result.Success;
		}
	}
}
