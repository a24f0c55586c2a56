/*
 * Defines the user and web-access business types. These are a user collection loaded by a stored
 * procedure, serializable saved logins with a list of them that can be searched by URL, and fixed
 * lookup collections built in memory. The proxy and proxy-authentication collections are filled at
 * construction with one item per enum name, each given a display name from a resource string in
 * the LorsaZoDefs assembly. The credential types write and read their own values through
 * ISerializable, so the keys used in each GetObjectData must match those read by the matching
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data;
using System.Runtime.Serialization;
using LorsaZo.Business.XML;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FrameworkBase;
using LorsaZo.AppSettings;
using System.Web;
using System.Reflection;

#region Users
namespace LorsaZo.Business
{
    /// <summary>
    /// Collection of UserClass items; its only setup is naming the stored procedure that the base
    /// collection uses to select all users.
    /// </summary>
    [Serializable]
    public class UsersClass : BATBusinessCollectionBase
    {
    #region constructors
        public UsersClass()
            : base(typeof(UserClass))
        {
            SelectSP = "sprUsers_SelectAll";
        }
    #endregion
    }
}
#endregion

#region WebCredentialClass
namespace LorsaZo.Business
{
    /// <summary>
    /// Holds one saved login for a URL; it is serialized through GetObjectData and the
    /// SerializationInfo constructor rather than by default field serialization.
    /// </summary>
    [Serializable]
    public class WebCredentialClass : ISerializable
    {
        #region private
        #region fields
        private string _Login;
        private string _Password;
        private bool _RememberPassword;
        private string _Url;
        #endregion fields
        #endregion private

        #region public
        #region static
        #endregion static

        #region instance
        public WebCredentialClass()
        { }
        /// <summary>
        /// Deserialization constructor: each key read here must match a key written by
        /// GetObjectData. RememberPassword is stored under "SavePassword", so renaming either side
        /// alone stops previously serialized data from being read.
        /// </summary>
        public WebCredentialClass(SerializationInfo aInfo, StreamingContext aContext)
            : this()
        {
            Login = aInfo.GetString("Login");
            Password = aInfo.GetString("Password");
            RememberPassword = aInfo.GetBoolean("SavePassword");
            Url = aInfo.GetString("Url");
        }
        public void GetObjectData(SerializationInfo aInfo, StreamingContext aContext)
        {
            aInfo.AddValue("Login", Login, typeof(string));
            aInfo.AddValue("Password", Password, typeof(string));
            aInfo.AddValue("SavePassword", RememberPassword, typeof(bool));
            aInfo.AddValue("Url", Url, typeof(string));
        }

        #endregion instance
        #region properties
        public string Login
        {
            get { return _Login; }
            set { _Login = value; }
        }
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }
        public bool RememberPassword
        {
            get { return _RememberPassword; }
            set { _RememberPassword = value; }
        }
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }
        #endregion properties
        #endregion public
    }
}
#endregion WebCredentialClass

#region WebCredentialsClass
namespace LorsaZo.Business
{
    /// <summary>
    /// List of credentials that serializes itself as a "Count" entry followed by one entry per
    /// item, keyed by its index as a string ("0", "1", ...).
    /// </summary>
    [Serializable]
    public class WebCredentialsClass : System.Collections.Generic.List<WebCredentialClass>, ISerializable
    {
        #region private
        #region fields
        #endregion fields
        #region properties
        #endregion properties
        #region methods
        #endregion methods
        #endregion private

        #region public
        #region constructors
        public WebCredentialsClass()
        { }
        /// <summary>
        /// Rebuilds the list by reading the count and then each item by its index key in ascending
        /// order, so items come back in the order they were written.
        /// </summary>
        public WebCredentialsClass(SerializationInfo aInfo, StreamingContext aContext)
            : this()
        {
            int count = aInfo.GetInt16("Count");
            for (int i = 0; i < count; i++)
                Add((WebCredentialClass)aInfo.GetValue(i.ToString(), typeof(WebCredentialClass)));
        }
        #endregion constructors

        /// <summary>
        /// Returns the first credential whose Url equals aUrl, ignoring case under the invariant
        /// culture, or null when none matches. Because the static string.Equals is used, a null
        /// aUrl matches an item whose Url is also null.
        /// </summary>
        public WebCredentialClass FindByUrl(string aUrl)
        {
            return Find(delegate(WebCredentialClass Item) { return string.Equals(Item.Url, aUrl, StringComparison.InvariantCultureIgnoreCase); });
        }
        #endregion public

        #region interface ISerializable
        /// <summary>
        /// Writes the count first, then each item under its index; three items give the keys
        /// "Count", "0", "1" and "2".
        /// </summary>
        public void GetObjectData(SerializationInfo aInfo, StreamingContext aContext)
        {
            aInfo.AddValue("Count", Count, typeof(int));
            for (int i = 0; i < Count; i++)
                aInfo.AddValue(i.ToString(), this[i], typeof(WebCredentialClass));
        }
        #endregion interface ISerializable
    }
}
#endregion WebCredentialsClass

namespace LorsaZo.Business
{
    /// <summary>
    /// Fixed collection of proxy kinds, built in the constructor from the WebProxyKind enum rather
    /// than fetched.
    /// </summary>
    [Serializable]
    public class WebProxiesClass : FrameworkBase.Business.DataPortableBusinessCollection
    {
        #region private
        #region public
        #region constructors
        public WebProxiesClass()
            : base(typeof(WebProxyClass))
        {
            IsAutoFetched = false;
            Assembly assembly = typeof(LorsaZoDefs).Assembly;
            // One item per enum name: the loop index becomes the item ID and, cast to
            // WebProxyKind, the key for its display name. With three names the IDs are 0, 1 and 2.
            for (int proxyKind = 0; proxyKind < Enum.GetNames(typeof(WebProxyKind)).Length; proxyKind++)
            {
                WebProxyClass proxy = new WebProxyClass(proxyKind);
                proxy.Name = ResourceUtils.StringGet((WebProxyKind)proxyKind, assembly);
                Add(proxy.ID, proxy);
            }
        }
        #endregion
        #endregion
        #endregion
    }
    /// <summary>
    /// Read-only business object carrying an ID and a display name for one proxy authentication
    /// kind.
    /// </summary>
    [Serializable]
    [DBTable("", "")]
    public class WebProxyAuthKindClass : BATNonEditableBOBase
    {
        #region private
        #region public
        string _Name;
        #endregion
        #endregion
        #region public
        #region constructors
        public WebProxyAuthKindClass(int aID)
            : base(aID)
        { }
        #endregion
        #region properties
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        #endregion
        #endregion
    }
}

namespace LorsaZo.Business
{
    /// <summary>
    /// Fixed collection of proxy authentication kinds, filled from the WebProxyAuthKind enum in the
    /// same way as WebProxiesClass.
    /// </summary>
    [Serializable]
    public class WebProxyAuthKindsClass : FrameworkBase.Business.DataPortableBusinessCollection
    {
        #region private
        #region public
        #region constructors
        public WebProxyAuthKindsClass()
            : base(typeof(WebProxyAuthKindClass))
        {
            IsAutoFetched = false;
            Assembly assembly = typeof(LorsaZoDefs).Assembly;
            for (int authKind = 0; authKind < Enum.GetNames(typeof(WebProxyAuthKind)).Length; authKind++)
            {
                WebProxyAuthKindClass authKindClass = new WebProxyAuthKindClass(authKind);
                authKindClass.Name = ResourceUtils.StringGet((WebProxyAuthKind)authKind, assembly);
                Add(authKindClass.ID, authKindClass);
            }
        }
        #endregion
        #endregion
        #endregion
    }
    /// <summary>
    /// Read-only business object carrying an ID and a display name for one proxy kind.
    /// </summary>
    [Serializable]
    [DBTable("", "")]
    public class WebProxyClass : BATNonEditableBOBase
    {
        #region private
        #region public
        string _Name;
        #endregion
        #endregion
        #region public
        #region constructors
        public WebProxyClass(int aID)
            : base(aID)
        { }
        #endregion
        #region properties
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// Name/value list of the servers in the shared file settings, with each server name used as
    /// both key and value.
    /// </summary>
    public class WebServicesClass : NameValueCollectionEx
    {
        #region private
        #endregion
        #region public
        #region constructors
        public WebServicesClass()
        {
            foreach (string Server in BATSharedFileSettings.Instance.Servers)
                Add(Server, Server);
        }
        #endregion
        #region methods
        #endregion
        #endregion
    }
}
