using System.Data;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// One step of DataPortableBusinessObject.TransactionExecute: a business object's save/delete, or a single statement.
	/// </summary>
	public class TransactionStep
	{
		#region Variables
		private readonly IDataPortableObject _Object;
		private readonly DataPortalCommand _Command;
		private readonly DataPortalParameter[] _Parameters;
		private readonly int _Index;
		#endregion

		#region Construction
		/// <summary>
		/// The object's requests for aCommand are taken now.
		/// </summary>
		public TransactionStep(IDataPortableObject aObject, DataPortalCommand aCommand)
		{
			_Object = aObject;
			_Command = aCommand;
			_Parameters = aObject.DataPortalParametersGet(aCommand, out _Index);
		}

		public TransactionStep(DataPortalCommand aCommand, string aCommandText, CommandType aCommandTextType, DBParameterCollection aDBParameters, object aTag)
		{
			_Command = aCommand;
			_Parameters = new DataPortalParameter[] { new DataPortalParameter(aCommand, aCommandText, aCommandTextType, aDBParameters, aTag) };
		}
		#endregion

		#region Methods
		/// <summary>
		/// The step's parameter aParameterName takes the ID that aMaster's own request returns.
		/// </summary>
		public void ForeignKeySet(string aParameterName, TransactionStep aMaster)
		{
			_Parameters[_Index].ForeignKeySet(aParameterName, aMaster.MainParameter);
		}
		#endregion

		#region Properties
		internal IDataPortableObject Object { get { return _Object; } }
		internal DataPortalCommand Command { get { return _Command; } }
		internal DataPortalParameter[] Parameters { get { return _Parameters; } }
		internal int Index { get { return _Index; } }
		internal DataPortalParameter MainParameter { get { return _Parameters[_Index]; } }
		#endregion
	}
}
