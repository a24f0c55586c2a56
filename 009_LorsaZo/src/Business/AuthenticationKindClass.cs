/*
 * Builds an in-memory collection of authentication kinds: one item per AuthenticationKind name, ID
 * from the enum value, Name from a resource string.
 */
using System;
using System.Reflection;

using FrameworkBase.Utils;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business
{
	[Serializable]
	[DBTable("", "")]
	public class AuthenticationKindClass : BATNonEditableBOBase
	{
		private string _Name;  // AuthenticationKind

		public AuthenticationKindClass(int aID) : base(aID) { }

		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
	}

	[Serializable]
	public class AuthenticationKindsClass : DataPortableBusinessCollection
	{
		public AuthenticationKindsClass() : base(typeof(AuthenticationKindClass))
		{
			IsAutoFetched = false;

			Assembly LAssembly = typeof(LorsaZoDefs).Assembly;
			int LID = 0;
			int LCount = Enum.GetNames(typeof(AuthenticationKind)).Length;
			// IDs run from 0 to the name count minus one and are cast back to the enum, so its
			// values must be 0, 1, 2 and so on.
			while (LID < LCount)
			{
				AuthenticationKindClass LAuthenticationKind = new AuthenticationKindClass(LID);
				LAuthenticationKind.Name = ResourceUtils.StringGet((AuthenticationKind)LID, LAssembly);
				Add(LAuthenticationKind.ID, LAuthenticationKind);

				++LID;
			}
		}
	}
}
