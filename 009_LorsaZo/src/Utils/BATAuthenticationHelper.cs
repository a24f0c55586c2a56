using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Security;
using LorsaZo.Business.MemberShip;

namespace LorsaZo.Utils
{
	/// <summary>
	/// Хелпер для упрощения работы с механизмом Forms Authentication.
	/// </summary>
	public class BATAuthenticationHelper
	{
		private static readonly List<Business.MemberShip.Providers.AuthenticationProviderBase> _AllProviders;

		static BATAuthenticationHelper()
		{
			// Providers are tried in the order added, so the BAT provider is asked before the
			// Windows provider.
			_AllProviders = new List<Business.MemberShip.Providers.AuthenticationProviderBase>();
			_AllProviders.Add(new Business.MemberShip.Providers.BATAuthenticationProvider());
			_AllProviders.Add(new Business.MemberShip.Providers.BATWindowsAuthenticationProvider());
		}

		private readonly static System.Xml.Serialization.XmlSerializer _UserSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ApplicationUser));

		/// <summary>
		/// Аутентификация пользователя в подключенных провайдерах.
		/// </summary>
		/// <param name="aUser">Объект пользователя.</param>
		/// <returns>Является ли пользователь пользователем системы.</returns>
		public static bool Authenticate(ApplicationUser aUser)
		{
			// The first provider that accepts the user wins; no match gives false.
			foreach (Business.MemberShip.Providers.AuthenticationProviderBase aProvider in _AllProviders)
			{
				if (aProvider.Authenticate(aUser))
				{
					return true;
				}
			}
			return false;
		}

		#region Cookies
		/// <summary>
		/// Создает шифрованную Cookie для переданного объекта пользоваетля.
		/// </summary>
		/// <param name="aUser">Пользователь</param>
		/// <param name="aIsPersistent">Флаг, указывающий сохранять ли кукис на Клиенте</param>
		/// <returns>Cookie для пользователя</returns>
		public static HttpCookie AuthenticationCookieCreate(ApplicationUser aUser, bool aIsPersistent)
		{
			// Any failure in serializing or encoding yields null rather than an exception, so
			// callers must check the result.
			try
			{
				System.Text.StringBuilder aSB = new System.Text.StringBuilder();
				
				//Make xml string of data
				System.IO.TextWriter aWriter = new System.IO.StringWriter(aSB);
				// The whole ApplicationUser is written as XML and becomes the cookie value below.
				_UserSerializer.Serialize(aWriter, aUser);

				//Make base cookie
				HttpCookie aRes = System.Web.Security.FormsAuthentication.GetAuthCookie(aUser.Login, aIsPersistent);
				// GetAuthCookie supplies the forms-configuration settings such as path and
				// persistence; only the name and value are replaced.
				aRes.Name = "BATCookie";
				aRes.Value = aSB.ToString();
				return FrameworkBase.Utils.Web.HttpSecureCookie.Encode(aRes);
			}
			catch { return null; }
		}

		/// <summary>
		/// Удаляет BAT cookie на клиенте
		/// </summary>
		public static void AuthenticationCookieRemove()
		{
			// Removing from the response only drops a cookie queued in this response; the expired
			// replacement added below makes the browser delete its stored copy.
			System.Web.HttpContext.Current.Response.Cookies.Remove("BATCookie");

			HttpCookie authenticationCookie = new HttpCookie("BATCookie", string.Empty);
			authenticationCookie.Expires = new DateTime(1999, 1, 1);
			System.Web.HttpContext.Current.Response.Cookies.Add(authenticationCookie);
		}
		/// <summary>
		/// Получает информацию о пользователе из кукиса.
		/// </summary>
		/// <returns>Объект пользователя или null.</returns>
		public static ApplicationUser UserFromCookieGet()
		{
			HttpCookie aCookie = System.Web.HttpContext.Current.Request.Cookies["BATCookie"];
			if (aCookie != null)
			{
				return UserFromCookieGet(aCookie);
			}
			return null;
		}

		/// <summary>
		/// Десериализует объект ApplicationUser из переданого cookie.
		/// </summary>
		/// <param name="aCookie">Cookie в котором хранится объект ApplicationUser.</param>
		/// <returns>Зозвращает object of ApplicationUser or null.</returns>
		public static ApplicationUser UserFromCookieGet(HttpCookie aCookie)
		{
			// A cookie that fails to decode or does not deserialize to ApplicationUser returns
			// null instead of throwing.
			try
			{
				HttpCookie aSCookie = FrameworkBase.Utils.Web.HttpSecureCookie.Decode(aCookie);
				System.IO.TextReader aReader = new System.IO.StringReader(aSCookie.Value);

				return (ApplicationUser)_UserSerializer.Deserialize(aReader);
			}
			catch { return null; }
		}
		#endregion
	}
}
