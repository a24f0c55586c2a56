/*
 * Base class for providers that accept a user only when its AuthenticationKind equals the kind the
 * subclass returns; subclasses call this check first and then do their own verification.
 */
using LorsaZo.Business.MemberShip.Interfaces;

namespace LorsaZo.Business.MemberShip.Providers
{
	/// <summary>
	/// Summary description for AuthenticationProvider.
	/// </summary>
	public abstract class AuthenticationProviderBase
	{
		#region Properties

		protected abstract AuthenticationKind AuthenticationKind { get; }

		#endregion Properties

		#region .ctor

		protected AuthenticationProviderBase()
		{
		}

		#endregion

		#region Methods

		public virtual bool Authenticate(IApplicationUser aApplicationUser)
		{
			return aApplicationUser.AuthenticationKind == AuthenticationKind;
		}

		#endregion Methods
	}
}
