/*
 * Fills a name/value collection with every address returned by NetworkManager.LocalIPAddressesGet,
 * using each address as both its name and its value.
 */
using FrameworkBase.Collections;
using InstallFramework.Utils;

namespace InstallFramework.Business
{
	internal class IPAddresses : NameValueCollectionEx
	{
		#region - Constructors -

		public IPAddresses()
		{
			foreach (string lAddress in NetworkManager.LocalIPAddressesGet())
			{
				Add(lAddress, lAddress);
			}
		}

		#endregion
	}
}
