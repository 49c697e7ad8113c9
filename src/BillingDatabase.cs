using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Web.Hosting;

namespace Welririx.Billing
{
	/// <summary>
	/// The Billing store named by the Billing connection string; its schema file is applied on first use.
	/// </summary>
	internal static class BillingDatabase
	{
		private const string m_SCHEMAFile = "~/App_Data/Billing.sql";
		private static bool s_bSchemaApplied;

		internal static DbConnection Open()
		{
			ConnectionStringSettings objSettings = ConfigurationManager.ConnectionStrings["Billing"];
			DbConnection objConnection = DbProviderFactories.GetFactory(objSettings.ProviderName).CreateConnection();
			objConnection.ConnectionString = objSettings.ConnectionString;
			objConnection.Open();
			if (!s_bSchemaApplied)
			{
				Command(objConnection, File.ReadAllText(HostingEnvironment.MapPath(m_SCHEMAFile))).ExecuteNonQuery();
				s_bSchemaApplied = true;
			}
			return objConnection;
		}

		/// <summary>A command whose values are bound to the parameters @p0, @p1, ...</summary>
		internal static DbCommand Command(DbConnection p_objConnection, string p_sSql, params object[] p_objValues)
		{
			DbCommand objCommand = p_objConnection.CreateCommand();
			objCommand.CommandText = p_sSql;
			for (int i = 0; i < p_objValues.Length; i++)
			{
				DbParameter objParameter = objCommand.CreateParameter();
				objParameter.ParameterName = "@p" + i;
				objParameter.Value = p_objValues[i];
				objCommand.Parameters.Add(objParameter);
			}
			return objCommand;
		}
	}
}
