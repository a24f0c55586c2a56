using System.Data.SqlClient;
using System;
using FrameworkBase.Business.DataPortal;
using LorsaZo.Utils;

namespace LorsaZo.Service
{
	public class BATDataPortalService : DataPortalWebServiceBase
	{
		#region Constructors
		
		/// <summary>Constructor</summary>
		public BATDataPortalService() {}
		
		#endregion
		#region Methods

		protected override void ConfigValidate()
		{
			// Base validation runs first, then the server-specific settings.
			base.ConfigValidate();
			ConfigUtils.ServerConfigValidate();
		}
		
		protected override bool IsExceptionSuppressedCheck( Exception aException )
		{
			// The base decision wins. Only when it does not suppress does the inner SqlException
			// get examined.
			if( base.IsExceptionSuppressedCheck( aException ) ) return true;
			
			// vyhodnotím, či po mne nechce nejaký exception suppress...
			// najskôr skusim zistiť, či je to SqlException
			SqlException mSqlException = FrameworkBase.Utils.ExceptionUtils.InnerSqlExceptionFind( aException );
			// tak a teraz len vyhodnotím, či jeho message je v zozname SuppressedExceptionNumbers
			if( mSqlException != null )
				return LorsaZoDefs.SUPPRESSED_SQL_EXCEPTION_NUMBERS.Contains(mSqlException.Message);

			// Exceptions without an inner SqlException are never suppressed here.
			return false;
		}
		#endregion
	}
}
