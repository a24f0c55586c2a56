/*
 * Fixed data for checking and installing a set of prerequisites: class GUIDs to look up in the
 * registry, download addresses and local installer file names for 32- and 64-bit systems, names of
 * zip resources, and the paths where installed components are expected. Only constants and static
 * read-only fields are held here. The GUID values have no braces because
 * RegistryManager.GuidRegisteredCheck wraps them as CLSID\{...}, and their mixed letter case does
 * not matter since registry key names are matched without regard to case.
 */
using System;
using System.IO;

namespace InstallFramework.Utils
{
	public static class ASPrerequisitesInfo
	{
		/// <summary>
		/// Grouped by prefix: GUID_ for registry checks, DOWNLOAD_ for installer addresses,
		/// INSTALL_ for installer file names, RES_ for zip resource names. Most items come as
		/// _WIN32 and _WIN64 pairs sharing a suffix, e.g. DOWNLOAD_NC2008_WIN64 and
		/// INSTALL_NC2008_WIN64. DSO8 and PTS8 have only a single form, and AS2000 and AS2005 have
		/// only a GUID. REG_PATH_SHARED_DLLS is a subkey path with no hive, so the caller chooses
		/// the root key.
		/// </summary>
		public const string 
			GUID_ADOMD10 = "B9776FC2-70D8-4664-A0DF-998114524D67",
			GUID_AS2000 = "a07ccd0c-8148-11d0-87bb-00c04fc33942",
			GUID_AS2005 = "176941F9-18E8-47D6-860D-006FF2655608",
			GUID_DSO8 = "19166132-FD21-40A1-89A0-38CCB25B78CB",
			GUID_MSXML = "2933BF90-7B36-11d2-B20E-00C04F983E60",
			GUID_NC2008 = "53F9C3BC-275F-4FA5-B3E6-25EDCD512023",
			GUID_PTS8 = "8A285C52-8687-11D3-AB5D-00C04F9407B9",
			//http://www.microsoft.com/download/en/details.aspx?id=6524
			DOWNLOAD_ADOMD10_WIN32 = "http://download.microsoft.com/download/0/E/6/0E67502A-22B4-4C47-92D3-0D223F117190/SQLSERVER2008_ASADOMD10.msi",
			//http://www.microsoft.com/download/en/details.aspx?id=6525
			DOWNLOAD_ADOMD10_WIN64 = "http://download.microsoft.com/download/A/D/0/AD021EF1-9CBC-4D11-AB51-6A65019D4706/SQLSERVER2008_ASADOMD10.msi",
			//http://www.microsoft.com/download/en/details.aspx?id=6524
			DOWNLOAD_AMO_WIN32 = "http://download.microsoft.com/download/0/E/6/0E67502A-22B4-4C47-92D3-0D223F117190/SQLSERVER2008_ASAMO10.msi",
			//http://www.microsoft.com/downloads/en/details.aspx?FamilyID=f05b43a6-f3fc-4ac6-8ef7-f23182d1ce15&displaylang=en
			DOWNLOAD_AMO_WIN64 = "http://download.microsoft.com/download/A/D/0/AD021EF1-9CBC-4D11-AB51-6A65019D4706/SQLSERVER2008_ASAMO10.msi",
			//http://www.microsoft.com/download/en/details.aspx?id=2726
			DOWNLOAD_MSXML6_WIN32 = "http://download.microsoft.com/download/e/a/f/eafb8ee7-667d-4e30-bb39-4694b5b3006f/msxml6_x86.msi",
			//http://www.microsoft.com/downloads/details.aspx?familyid=394631ED-04B5-4590-B80F-859659F3F7D0
			DOWNLOAD_MSXML6_WIN64 = "http://download.microsoft.com/download/e/a/f/eafb8ee7-667d-4e30-bb39-4694b5b3006f/msxml6_x64.msi",
			//http://www.microsoft.com/download/en/details.aspx?id=6524
			DOWNLOAD_OLE_DB_WIN32 = "http://download.microsoft.com/download/0/E/6/0E67502A-22B4-4C47-92D3-0D223F117190/SQLSERVER2008_ASOLEDB10.msi",
			//http://www.microsoft.com/downloads/details.aspx?familyid=8866c038-c92a-48f9-8981-a55a0f4f9b69&displaylang=en&Hash=aqVUBN3YVNiblAWeoZWppSDmSWejwkyJkLBfpnJxIiI%3d
			DOWNLOAD_OLE_DB_WIN64 = "http://download.microsoft.com/download/A/D/0/AD021EF1-9CBC-4D11-AB51-6A65019D4706/SQLSERVER2008_ASOLEDB10.msi",
			//http://www.microsoft.com/download/en/details.aspx?displaylang=en&id=9340 - Native Client - Feature Pack for SQL Server 2008
			DOWNLOAD_NC2008_WIN32 = "http://download.microsoft.com/download/0/E/6/0E67502A-22B4-4C47-92D3-0D223F117190/sqlncli.msi",
			//http://www.microsoft.com/download/en/details.aspx?displaylang=en&id=6522
			DOWNLOAD_NC2008_WIN64 = "http://download.microsoft.com/download/A/D/0/AD021EF1-9CBC-4D11-AB51-6A65019D4706/sqlncli.msi",
			//http://www.microsoft.com/downloads/details.aspx?familyid=96C2FA14-0FC8-43EF-AB1B-2681750C6328
			DOWNLOAD_PTS8 = "http://download.microsoft.com/download/2/7/c/27c60d49-6dbe-423e-9a9e-1c873f269484/ptslite.exe",
			INSTALL_ADOMD10_WIN32 = "SQLSERVER2008_ASADOMD10_x86.msi",
			INSTALL_ADOMD10_WIN64 = "SQLSERVER2008_ASADOMD10_x64.msi",
			INSTALL_AMO_WIN32 = "SQLSERVER2008_ASAMO10_x86.msi",
			INSTALL_AMO_WIN64 = "SQLSERVER2008_ASAMO10_x64.msi",
			INSTALL_MSXML6_WIN32 = "msxml6_x86.msi",
			INSTALL_MSXML6_WIN64 = "msxml6_x64.msi",
			INSTALL_OLE_DB_WIN32 = "SQLSERVER2008_ASOLEDB10_x86.msi",
			INSTALL_OLE_DB_WIN64 = "SQLSERVER2008_ASOLEDB10_x64.msi",
			INSTALL_NC2008_WIN32 = "sqlncli_x86.msi",
			INSTALL_NC2008_WIN64 = "sqlncli_x64.msi",
			INSTALL_PTS8 = "ptslite.exe",
			REG_PATH_SHARED_DLLS = @"Software\Microsoft\Windows\CurrentVersion\SharedDLLs",
			RES_ADOMD10_WIN32 = "SQLSERVER2008_ASADOMD10_x86.zip",
			RES_ADOMD10_WIN64 = "SQLSERVER2008_ASADOMD10_x64.zip",
			RES_AMO_WIN32 = "SQLSERVER2008_ASAMO10_x86.zip",
			RES_AMO_WIN64 = "SQLSERVER2008_ASAMO10_x64.zip",
			RES_DSO8 = "dso8.zip",
			RES_MSXML6_WIN32 = "msxml6.zip",
			RES_MSXML6_WIN64 = "msxml6_x64.zip",
			RES_NC2008_WIN32 = "sqlncli_x86.zip",
			RES_NC2008_WIN64 = "sqlncli_x64.zip",
			RES_OLE_DB_WIN32 = "SQLSERVER2008_ASOLEDB10_x86.zip",
			RES_OLE_DB_WIN64 = "SQLSERVER2008_ASOLEDB10_x64.zip",
			RES_PTS8 = "ptslite.zip";
		/// <summary>
		/// Computed once, when the class is first used, from the running process's Program Files
		/// folder and system directory. In a 32-bit process on 64-bit Windows, ProgramFiles
		/// resolves to the 32-bit Program Files folder. PATH_DSO names a folder and the others name
		/// files. E.g. with Program Files at C:\Program Files, PATH_AMO is C:\Program
		/// Files\Microsoft SQL Server\100\SDK\Assemblies\Microsoft.AnalysisServices.DLL.
		/// </summary>
		public static readonly string 
			PATH_ADOMD = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Microsoft.NET\ADOMD.NET\100\Microsoft.AnalysisServices.AdomdClient.dll"),
			PATH_AMO = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Microsoft SQL Server\100\SDK\Assemblies\Microsoft.AnalysisServices.DLL"),
			PATH_DSO = String.Format(@"{0}\Common Files\Microsoft Shared\DSO", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)),
			PATH_MSXML6 = String.Format(@"{0}\MsXml6.dll", Environment.SystemDirectory),
			PATH_OLE_DB = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Microsoft Analysis Services\AS OLEDB\10\msolap100.dll");
	}
}
