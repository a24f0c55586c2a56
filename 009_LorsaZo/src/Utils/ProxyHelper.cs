/*
 * Manages the process-wide default web proxy from the proxy settings stored in
 * BATSharedRegSettings. ProxyFromRegSettingsApply turns the stored ProxyClass into
 * WebRequest.DefaultWebProxy, and WebProxyAuthorize attaches the credentials. The two dialog entry
 * points let the user edit the settings, save them and then call ProxyFromRegSettingsApply so the
 * change takes effect at once. Both run on the UI thread of the given control, and their
 * parameterless overloads fall back to the last active form. The login dialog only appears after
 * EnsureProxySet has been set to true.
 */
using System;
using System.Windows.Forms;
using FrameworkBase;
using FrameworkBase.Exceptions;
using FormsFramework.Windows.Forms;
using System.Net;
using LorsaZo.Business;
using LorsaZo.Modules;
using System.Reflection;
using LorsaZo.AppSettings;

namespace LorsaZo.Utils
{
    public static class ProxyHelper
    {
        /// <summary>
        /// Gate for ProxyLoginFormShow: while this is false, that method returns false without
        /// showing anything. As a static bool it starts out false.
        /// </summary>
        private static bool WFEnsureProxySet;

        #region EnsureProxySet
        public static bool EnsureProxySet
        {
            get { return WFEnsureProxySet; }
            set { WFEnsureProxySet = value; }
        }
        #endregion EnsureProxySet

        /// <summary>
        /// Sets credentials on aWebProxy from the stored authentication kind. No authentication
        /// clears them, NTLM uses the current user's default network credentials, and basic auth
        /// builds them from the stored login and password. Any other kind leaves the existing
        /// credentials untouched.
        /// </summary>
        private static void WebProxyAuthorize(ProxyClass aProxy, IWebProxy aWebProxy)
        {
            switch (aProxy.Authentication)
            {
                case FrameworkBase.WebProxyAuthKind.WithoutAuthentication:
                    aWebProxy.Credentials = null;
                    break;
                case FrameworkBase.WebProxyAuthKind.NTLM:
                    aWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    break;
                case FrameworkBase.WebProxyAuthKind.BasePasswordAuth:
                    aWebProxy.Credentials = new NetworkCredential(aProxy.Login, aProxy.Password);
                    break;
            }
        }

        /// <summary>
        /// Reads the stored proxy and installs it as the default for WebRequest. A null stored
        /// proxy, or a kind not listed below, leaves the current default unchanged.
        /// </summary>
        public static void ProxyFromRegSettingsApply()
        {
            ProxyClass vProxy = BATSharedRegSettings.Instance.Proxy;
            if (vProxy != null)
            {
                switch (vProxy.Kind)
                {
                    case FrameworkBase.WebProxyKind.NoProxy:
                        WebRequest.DefaultWebProxy = null;
                        break;
                    case FrameworkBase.WebProxyKind.Other:
                        // int.Parse throws on an empty or non-numeric port such as "80a". That
                        // failure, or any WebProxy constructor failure, is wrapped with the
                        // proxy's text in ExceptionFramework, and the previous default proxy stays
                        // in place.
                        try
                        {
                            WebProxy vWebProxy = new WebProxy(vProxy.Server, int.Parse(vProxy.Port));
                            vWebProxy.BypassProxyOnLocal = vProxy.ByPassOnLocal;
                            WebProxyAuthorize(vProxy, vWebProxy);
                            WebRequest.DefaultWebProxy = vWebProxy;
                        }
                        catch (Exception vException)
                        {
                            String vStringProxy = vProxy.ToString();
                            throw new ExceptionFramework("Cannot set the proxy " + vStringProxy, vException);
                        }
                        break;
                    case FrameworkBase.WebProxyKind.System:
                        // The system proxy may come back null, and then there is nothing to attach
                        // credentials to.
                        WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
                        if (WebRequest.DefaultWebProxy != null)
                        {
                            WebProxyAuthorize(vProxy, WebRequest.DefaultWebProxy);
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Shows the full proxy settings dialog modally and returns true only when the user
        /// confirms with OK, after the new settings are saved and applied. When called off the UI
        /// thread, the method re-enters itself through Invoke. Invoke waits for the delegate to
        /// finish, so vResult is set before it is returned.
        /// </summary>
        public static bool ProxyFormShow(Control aWindow)
        {
            Boolean vResult = false;
            if (aWindow.InvokeRequired)
                aWindow.Invoke(new MethodInvoker(delegate { vResult = ProxyFormShow(aWindow); }));
            else
            {
                using (ProxyForm vForm = new ProxyForm(aWindow, BATSharedRegSettings.Instance.Proxy) { StartPosition = FormStartPosition.CenterParent })
                {
                    if (vForm.ShowDialog(aWindow) == DialogResult.OK)
                    {
                        BATSharedRegSettings.Instance.Proxy = vForm.Proxy;
                        BATSharedRegSettings.Instance.Save();
                        ProxyFromRegSettingsApply();
                        vResult = true;
                    }
                    else
                        vResult = false;
                }
            }
            return vResult;
        }

        /// <summary>
        /// Uses the last active form as the owner and returns false without showing a dialog when
        /// there is none.
        /// </summary>
        public static bool ProxyFormShow()
        {
            Control vWindow = AdvancedForm.LastActiveForm;
            if (vWindow != null)
            {
                return ProxyFormShow(vWindow);
            }
            else
                return false;
        }


        /// <summary>
        /// Shows the short dialog that asks only for credentials. On OK the user may switch to the
        /// full settings dialog, and its result is returned. Otherwise the stored proxy is replaced
        /// with a system proxy that uses the entered login.
        /// </summary>
        public static bool ProxyLoginFormShow(Control aWindow)
        {
            if (!EnsureProxySet)
            {
                return false;
            }

            Boolean vResult = false;
            if (aWindow.InvokeRequired)
                aWindow.Invoke(new MethodInvoker(delegate { vResult = ProxyLoginFormShow(aWindow); }));
            else
            {
                using (ProxyLoginForm vForm = new ProxyLoginForm())
                {
                    if (vForm.ShowDialog(aWindow) == DialogResult.OK)
                    {
                        if (vForm.ShowAllOptionsForm)
                            vResult = ProxyFormShow(aWindow);
                        else
                        {
                            // A new ProxyClass is built instead of editing the stored one. Only
                            // the system kind, basic password authentication, and the entered
                            // login and password are set here.
                            ProxyClass vProxy = new ProxyClass();
                            vProxy.Authentication = WebProxyAuthKind.BasePasswordAuth;
                            vProxy.Kind = WebProxyKind.System;
                            vProxy.Login = vForm.Login;
                            vProxy.Password = vForm.Password;

                            BATSharedRegSettings.Instance.Proxy = vProxy;
                            BATSharedRegSettings.Instance.Save();
                            ProxyFromRegSettingsApply();
                            vResult = true;
                        }
                    }
                    else
                        vResult = false;
                }
            }
            return vResult;
        }

        /// <summary>
        /// Same fallback as the parameterless ProxyFormShow: when there is no last active form, the
        /// result is false.
        /// </summary>
        public static bool ProxyLoginFormShow()
        {
            Control vWindow = AdvancedForm.LastActiveForm;
            if (vWindow != null)
            {
                return ProxyLoginFormShow(vWindow);
            }
            else
                return false;
        }

    }
}
