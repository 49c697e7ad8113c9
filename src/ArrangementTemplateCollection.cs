/*
 * Loads arrangement templates into a list, reusing ArrangementTemplate's column list and Read and
 * adding the key as a fourteenth column. Each public load passes only a WHERE condition and its
 * values to LoadWhere. LoadWhere clears the list before querying, so each load replaces earlier
 * results, and rows arrive in key order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Billing
{
	public interface IArrangementTemplateCollection : IComponent, IEnumerable<IArrangementTemplate>
	{
		int Count { get; }
		Result Load();
		Result LoadArrangementTemplateID(string p_sTemplateID);
		Result LoadArrangementTemplateDefault(bool p_bDefault, int p_iExceptKey);
	}

	/// <summary>
	/// Arrangement templates loaded from the store; each load replaces what the collection held.
	/// </summary>
	public class ArrangementTemplateCollection : IArrangementTemplateCollection
	{
		private readonly List<IArrangementTemplate> m_lstTemplates = new List<IArrangementTemplate>();

		public UserInfo UserInfo { get; set; }

		public int Count { get { return m_lstTemplates.Count; } }

		public Result Load()
		{
			// 1 = 1 is always true, so an unfiltered load can share LoadWhere.
			return LoadWhere("1 = 1");
		}

		/// <summary>Templates whose name is the given one in any case.</summary>
		public Result LoadArrangementTemplateID(string p_sTemplateID)
		{
			// SQLite's NOCASE folds only ASCII letters, so 'Plan A' matches 'plan a', but letters
			// outside ASCII must match in case.
			return LoadWhere("TemplateID = @p0 COLLATE NOCASE", p_sTemplateID);
		}

		/// <summary>Templates with the given default flag, but for the one with the given key.</summary>
		public Result LoadArrangementTemplateDefault(bool p_bDefault, int p_iExceptKey)
		{
			// With true and 7, Success means some template other than key 7 is marked default.
			return LoadWhere("DefaultTemplate = @p0 AND ArrangementTemplateKey <> @p1", p_bDefault, p_iExceptKey);
		}

		private Result LoadWhere(string p_sCondition, params object[] p_objValues)
		{
			m_lstTemplates.Clear();
			using (DbConnection objConnection = BillingDatabase.Open())
			using (DbDataReader objReader = BillingDatabase.Command(objConnection, "SELECT " + ArrangementTemplate.m_COLUMNS
				+ ", ArrangementTemplateKey FROM ArrangementTemplate WHERE " + p_sCondition
				+ " ORDER BY ArrangementTemplateKey", p_objValues).ExecuteReader())
			{
				while (objReader.Read())
				{
					ArrangementTemplate objTemplate = new ArrangementTemplate { UserInfo = UserInfo };
					objTemplate.Read(objReader);
					// Read does not set the key, which sits in the appended column 13.
					objTemplate.ArrangementTemplateKey = objReader.GetInt32(13);
					m_lstTemplates.Add(objTemplate);
				}
			}
			return Count > 0 ? Result.Success
				: new Result(this, 1, ResultSeverity.NoDataFound, "No arrangement templates found.");
		}

		public IEnumerator<IArrangementTemplate> GetEnumerator()
		{
			return m_lstTemplates.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
