/*
 * Runs one MDX update statement on the context's ADOMD connection inside a transaction and commits
 * it. A cancel request can stop the running command and roll back the transaction.
 * ExecuteImplementation keeps the command and transaction in fields so that CancelImplementation,
 * which may run while execution is in progress, can reach them.
 */
namespace OlapFramework.Olap.MDX
{
	using System;
	using FrameworkBase.Utils;
	using OlapFramework.AdomdClient;
	using OlapFramework.Olap.DataPortal;

	[Serializable]
	public class UpdateCubeAction: ActionBase
	{
		[NonSerialized] private AdomdCommand adoCommand = null;
		[NonSerialized] private AdomdTransaction adoTransaction = null;

		private string fUpdateCubeQuery;

		public UpdateCubeAction(OlapConnectionInfo aConnectionInfo, string aDatabase) : base(aConnectionInfo, aDatabase)
		{
		}

		public string UpdateCubeQuery
		{
			get => fUpdateCubeQuery;
			set => fUpdateCubeQuery = value;
		}

		protected override void CancelImplementation(OlapExecutionContext aContext)
		{
			try
			{
				if (adoCommand != null)
				{
					adoCommand.Cancel();
				}
			}
			catch (Exception)
			{
			}

			try
			{
				if ((adoTransaction != null) && (!adoTransaction.IsCompleted))
				{
					adoTransaction.Rollback();
				}
			}
			catch (Exception)
			{
			}
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			adoTransaction = null;
			try
			{
				adoTransaction =aContext.AdomdConnection.BeginTransaction();
				// The query is passed through StringUtils.MDXEncode before it is sent. The command
				// is assigned to the field inside the using statement, so a cancel can reach it
				// while ExecuteNonQuery is running.
				using (adoCommand = new AdomdCommand(StringUtils.MDXEncode(UpdateCubeQuery), aContext.AdomdConnection))
				{
					adoCommand.ExecuteNonQuery();
				}
				adoTransaction.Commit();
			}
			catch
			{
				// Any failure, including one from Commit, triggers a rollback. Errors from the
				// rollback itself are swallowed, so the rethrow still carries the original
				// exception.
				try
				{
					adoTransaction.Rollback();
				}
				catch
				{
				}
				throw;
			}
		}
	}
}
