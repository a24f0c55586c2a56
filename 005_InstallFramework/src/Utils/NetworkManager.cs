/*
 * Builds string lists for selection. One list holds the local machine name followed by the
 * upper-cased names of the domains reported by the current domain's controllers. The other holds
 * the host's IP addresses after a fixed first entry.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Security.Principal;
using System.DirectoryServices.ActiveDirectory;

namespace InstallFramework.Utils
{
	public static class NetworkManager
	{
		#region Methods
		public static StringCollection DomainsGet()
		{
			StringCollection Result = new StringCollection();
			Result.Add(Environment.MachineName);

			try
			{
				foreach (DomainController Controller in Domain.GetCurrentDomain().DomainControllers)
				{
					// Names are upper-cased before the case-sensitive Contains check, so a domain
					// reported by several controllers is added only once.
					if (!Result.Contains(Controller.Domain.Name.ToUpper()))
					{
						Result.Add(Controller.Domain.Name.ToUpper());
					}
				}
			}
			catch (Exception aException)
			{
				#region Logging
				FrameworkBase.Log.Tracer.Write
					(
					InstallFramework.Windows.Forms.InstallApplication.ErrorLevel, 
					"NetworkManager.DomainsGet.catch.1",
					"Failed to get domains",
					aException
					);  
				#endregion

				// Any failure, such as the machine not belonging to a domain, discards the machine
				// name already added and returns null instead of a partial list.
				return null;
			}

			return Result;
		}

		public static StringCollection LocalIPAddressesGet()
		{
			StringCollection Result = new StringCollection();
			// This fixed entry always comes first, before every resolved address; exceptions from
			// the DNS calls are not caught here.
			Result.Add("All unassigned");
			foreach (IPAddress Item in Dns.GetHostAddresses(Dns.GetHostName()))
			{
				Result.Add(Item.ToString());
			}
			return Result;
		}
		#endregion
	}
}
