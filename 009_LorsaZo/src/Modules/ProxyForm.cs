/*
 * Shows a copy of a proxy business object in an edit control that is built from a configuration
 * file, and hands the edited copy back only after a save without errors. The constructor binds a
 * clone, so the object passed in stays untouched until then. Changing the Kind or Authentication
 * value, and the initial binding, run through befUpdateProxyEditors or
 * befSetProxyLoginPasswordEnabled. These turn the Server, Port, ByPassOnLocal, Authentication,
 * Login and Password editors on or off. Callers read the result through Proxy after the dialog
 * closes.
 */
namespace LorsaZo.Modules
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Reflection;
	using System.Windows.Forms;
	using LorsaZo.Business;
	using FormsFramework;
	using FormsFramework.Common;
	using FormsFramework.Common.EventArguments;
	using FormsFramework.Windows.Forms;
	using FormsFramework.Windows.Forms.DMC;
	using FrameworkBase.Business;
	using FrameworkBase;
	using FrameworkBase.Log;


	/// <summary>
	/// Formulář zobrazí proxy serveru
	/// </summary>
	public class ProxyForm : AdvancedForm
	{
		private ProxyClass _proxy;
		private BusinessObjectDMC _dmcProxy;

		/// <summary>
		/// Uses the assembly that contains LorsaZoDefs as the resource assembly.
		/// </summary>
		public ProxyForm(Control aOwner, ProxyClass aProxyBO): this(aOwner, aProxyBO, typeof(LorsaZoDefs).Assembly)
		{
		}

		public ProxyForm(Control aOwner, ProxyClass aProxyBO, Assembly aResourceAssembly)
		{
			// Must run first, because it creates _dmcProxy and hooks its events.
			InitializeComponent();

			this._dmcProxy.ConfigurationFile = "Config.LoginForm.Proxy.xml";

			// A null aProxyBO becomes a new ProxyClass. The control edits only the clone, so if
			// the dialog is cancelled, Proxy still returns this original.
			this._dmcProxy.DataSource = (IBusinessObject)(this._proxy = aProxyBO ?? new ProxyClass()).Clone();
			this._dmcProxy.ResourceAssembly = aResourceAssembly;
			// The EventDataBound handler wired in InitializeComponent sets the starting enabled
			// state from the bound Kind.
			this._dmcProxy.DataBind();

			string myStackTrace = (new System.Diagnostics.StackTrace()).ToString();
			Tracer.Write(TraceLevel.Info, "ProxyForm.ctor: aProxyBO = " + this._proxy.ToString(), "Stack Trace:\n" + myStackTrace);

			AcceptButton = this._dmcProxy.AcceptButton;
			CancelButton = this._dmcProxy.CancelButton;
			ClientSize = this._dmcProxy.ClientSize;
			// Works because InitializeComponent sets StartPosition to Manual. The form opens 20
			// pixels right of and below the owner's corner, so aOwner must not be null.
			this.Left = aOwner.Left + 20;
			this.Top = aOwner.Top + 20;

			this.ResourceID = "ProxyForm_Text";
		}


		/// <summary>
		/// Uloží data do proměnné proxy.
		/// </summary>
		/// <param name="e"></param>
		private void befEventAfterSave(EventArgsBOAfter e)
		{
			// When the save has errors, _proxy keeps the object from the constructor.
			if(e.BusinessObject.HasErrors)
			{				
				this.DialogResult = DialogResult.Cancel;
			}
			else
			{
				// Only here does the edited clone replace _proxy.
				this._proxy = (ProxyClass)this._dmcProxy.DataSource;
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				string myStackTrace = (new System.Diagnostics.StackTrace()).ToString();
				Tracer.Write(TraceLevel.Info, "ProxyForm.ctor: aProxyBO = " + this._dmcProxy.DataSource.ToString(), "Stack Trace:\n" + myStackTrace);
			}
		}


		/// <summary>
		/// Definuje chovaní políček v závislosti na nově nastavené hodnotě přepínače.
		/// </summary>
		/// <param name="e"></param>
		private void befEventValueChanged(EventArgsBOValueChanged e)
		{
			// Only Kind and Authentication change which editors are enabled; other columns are
			// ignored.
			switch(e.Column)
			{
				case "Kind":
					befUpdateProxyEditors(e, (WebProxyKind)e.Value);
					break;

				case "Authentication":
					// Writes the new value to the object so that later befUpdateProxyEditors
					// calls, which read proxy.Authentication, see it.
					WebProxyAuthKind authKind = (WebProxyAuthKind)e.Value;
					((ProxyClass)e.BusinessObject).Authentication = authKind;
					befSetProxyLoginPasswordEnabled(e, authKind == WebProxyAuthKind.Basic);
					break;
			}
		}


		private void befSetServerPortEnabled(EventArgsBOData e, bool value)
		{
			// The chained assignment sets Server and Port to the same value.
			e.EditorsEnabled["Server"] = e.EditorsEnabled["Port"] = value;
		}


		private void befSetBypassOnLocalEnabled(EventArgsBOData e, bool value)
		{
			e.EditorsEnabled["ByPassOnLocal"] = value;
		}


		private void befSetAuthentizationEnabled(EventArgsBOData e, bool value)
		{
			e.EditorsEnabled["Authentication"] = value;
		}

		private void befUpdateProxyEditors(EventArgsBOData e, WebProxyKind newKind)
		{
			ProxyClass proxy = (ProxyClass)e.BusinessObject;
			// Example: InternetExplorer with Basic turns on Authentication, Login and Password,
			// and turns off Server, Port and ByPassOnLocal. Custom with non-Basic turns on
			// everything except Login and Password. Any other kind turns everything off.
			bool custom = newKind == WebProxyKind.Custom;
			bool user = newKind == WebProxyKind.InternetExplorer;

			befSetBypassOnLocalEnabled(e, custom);
			befSetAuthentizationEnabled(e, custom || user);
			befSetServerPortEnabled(e, custom);
			bool credentialsEnabled = (custom || user) && proxy.Authentication == WebProxyAuthKind.Basic;
			befSetProxyLoginPasswordEnabled(e, credentialsEnabled);
		}


		private void befSetProxyLoginPasswordEnabled(EventArgsBOData e, bool value)
		{
			e.EditorsEnabled["Login"] = e.EditorsEnabled["Password"] = value;
		}


		/// <summary>
		/// Vrací proxy
		/// </summary>
		public ProxyClass Proxy
		{
			get { return this._proxy; }
		}


		/// <summary>
		/// Vytvoří komponenty formuláře nastaví jejich vlastnosti.
		/// </summary>
		private void InitializeComponent()
		{
			this._dmcProxy = new BusinessObjectDMC();
			this.SuspendLayout();
			// 
			// _dmcProxy
			// 
			this._dmcProxy.DataSource = null;
			this._dmcProxy.Dock = System.Windows.Forms.DockStyle.Top;
			this._dmcProxy.Location = new Point(0, 0);
			this._dmcProxy.Name = "_dmcProxy";
			this._dmcProxy.Size = new Size(370, 342);
			this._dmcProxy.SizeMode = SizeMode.Strech;
			this._dmcProxy.TabIndex = 0;
			this._dmcProxy.EventAfterSave += new EventHandlerBOAfter(this.befEventAfterSave);
			this._dmcProxy.EventValueChanged += new EventHandlerEditFormBOValueChanged(this.befEventValueChanged);
			this._dmcProxy.EventDataBound += (e) =>
													{
														if (e.EditorsEnabled.Contains("Server"))
														{
															befUpdateProxyEditors(e, ((ProxyClass)e.BusinessObject).Kind);
														}
													};
			//
			// ProxyForm
			//
			this.ClientSize = new System.Drawing.Size(370, 342);
			this.ControlBox = true;
			this.Controls.Add(this._dmcProxy);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "ProxyForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
		}
	}
}
