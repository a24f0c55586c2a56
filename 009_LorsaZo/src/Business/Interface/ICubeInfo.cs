/*
 * Contract of a stored cube connection. ConnectionInfoGet turns its fields into an
 * OlapConnectionInfo, with or without an ASAccessInfo.
 */
using OlapFramework.Olap;

namespace LorsaZo.Business.Interface
{
	/// <summary>
	/// A cube connection: server or local cube file, database, cube and credentials.
	/// </summary>
	public interface ICubeInfo
	{
		string Alias { get; set; }
		OlapConnectionType ConnectionType { get; set; }
		string Cube { get; set; }
		string DB { get; set; }
		string FilePath { get; set; }
		/// <summary>
		/// ID has no setter, unlike the connection fields.
		/// </summary>
		int ID { get; }
		string Login { get; set; }
		string Password { get; set; }
		string Server { get; set; }
		ASServerVersion ServerVersion { get; set; }
		bool UseIntegratedSecurity { get; set; }

		OlapConnectionInfo ConnectionInfoGet();
		OlapConnectionInfo ConnectionInfoGet(ASAccessInfo aAccessInfo);
		bool IsEquel(ICubeInfo aCubeInfo);
		ASServerInfo ServerInfoGet();
		/// <summary>
		/// The out parameter carries the exception of a failed test alongside the bool result.
		/// </summary>
		bool Test(out System.Exception aException, bool aResetExecutor);
	}
}
