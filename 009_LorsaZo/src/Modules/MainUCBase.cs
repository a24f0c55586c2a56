/*
 * Builds the main application surface as a user control: a menu bar with application, module,
 * tools and help menus, a style toolbar, a status bar and one tab page per registered module. The
 * constructor fills these in a fixed order: create the components, register every menu entry as a
 * keyed action, build module tabs, then languages, localisation and help. Menu clicks and tab
 * changes go through the ActionCollection to ActionPerform, which branches on the key's type to
 * show a module, apply a skin or switch a language. Exit and logout share a close-suppression
 * state: a counter and two flags that CanClose reads before it asks the user.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using LorsaZo.Business;
using LorsaZo.Help;
using LorsaZo.Modules;
using LorsaZo.Windows.Forms;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.Module;
using FormsFramework.Windows.Forms;
using FormsFramework.Utils.Hooks;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using FormsFramework.Utils;
using System.Text;
using FormsFramework;
using LorsaZo.AppSettings;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using FrameworkBase.Exceptions;

namespace LorsaZo.Modules
{
	public partial class MainUCBase : AdvancedUserControl, IActionListener
	{
		#region Internal Types

		/// <summary>
		/// Exposes the window handle of the parent process as an IWin32Window; the handle is looked
		/// up once, in the constructor, and never refreshed.
		/// </summary>
		public class Win32WindowWrapper : IWin32Window
		{
			#region Fields

			private IntPtr processWindowHandle = IntPtr.Zero;

			#endregion Fields


			#region Constructors

			public Win32WindowWrapper()
			{
				processWindowHandle = ProcessUtils.ParentProcessWindowHandleGet(Process.GetCurrentProcess());
			}

			#endregion Constructors

			#region IWin32Window Members

			public IntPtr Handle
			{
				get { return processWindowHandle; }
			}

			#endregion IWin32Window Members
		}

		private partial struct SkinStyleKey
		{
			/// <summary>
			/// Wraps a skin style's integer value so that ActionPerform can tell skin actions apart
			/// from other action keys by type alone.
			/// </summary>
			private readonly int _value;

			public SkinStyleKey(int aValue)
			{
				_value = aValue;
			}

			public int ValueGet()
			{
				return _value;
			}
		}

		#endregion Internal Types


		#region Fields

		/// <summary>
		/// Resource keys for menu captions and the closing question; the caption text is looked up
		/// at run time.
		/// </summary>
		private const string Common_Menu_Options = "Common_Menu_Options";
		private const string Common_Menu_Styles = "Common_Menu_Styles";
		private const string MainForm_Form_Menu_Tools = "MainForm_Form_Menu_Tools";
		private const string MainUCBase_ClosingQuestion = "MainUCBase_ClosingQuestion";

		/// <summary>
		/// Win32 window-position messages that WndProc filters when the control is hosted in a
		/// browser.
		/// </summary>
		private const int WM_WINDOWPOSCHANGING = 0x0046;
		private const int WM_WINDOWPOSCHANGED = 0x0047;

		/// <summary>
		/// Static keys into the inherited Events list, one per custom event, so each event is
		/// stored there rather than in a delegate field.
		/// </summary>
		private static readonly object _EventExit = new object();
		private static readonly object _EventLogout = new object();
		/// <summary>
		/// Action key names; language actions pair these with an LCID, or with -1 for the "use
		/// interface language" entry.
		/// </summary>
		private const string ACTION_ADD_NEW_LANGUAGE = "AddNewLanguage";
		private const string ACTION_REPORT_LANGUAGE = "ReportLanguage";
		private const string ACTION_UI_LANGUAGE = "UILanguage";
		/// <summary>
		/// Shared 16x16 glyphs; ActionImagesInit reads indexes 0 to 2.
		/// </summary>
		private static readonly Images _actionImages = AdvancedImageCollection.ImageCollectionGet(typeof(MainUCBase), new System.Drawing.Size(16, 16)).Images;
		private readonly ActionCollection _Actions;
		private readonly string _ErrorMessage = String.Empty;
		/// <summary>
		/// Set only on the browser-hosted path, from the result of Initialize; Dispose detaches
		/// handlers only when it is true.
		/// </summary>
		private readonly bool _isInitialized;
		private readonly ImageCollection _images;
		private readonly bool _Loaded;
		/// <summary>
		/// Owner for modal dialogs, taken from the constructor parameter or cached by ModalHandle.
		/// </summary>
		private IWin32Window _modalHandle;
		/// <summary>
		/// Set while a logout is in progress so CanClose does not ask the closing question.
		/// </summary>
		private bool _isLogoutCanClose;
		private bool _IsRunAsUser;
		private readonly BATPrivateRegSettings _settings = BATPrivateRegSettings.Instance;
		/// <summary>
		/// Raised around form closing in logout and exit so that close handlers calling CanClose
		/// skip the question.
		/// </summary>
		private bool _supressCanCloseCheck;
		/// <summary>
		/// Counts module show calls that are still in progress; CanClose returns false while it is
		/// above zero.
		/// </summary>
		private int _supressClose;
		/// <summary>
		/// Created only in a browser host, in OnHandleCreated, and disposed in Dispose.
		/// </summary>
		private WindowHook _wndHook;
		private BarDockControl _barDockControlTop;
		private BarDockControl _barDockControlBottom;
		private BarDockControl _barDockControlLeft;
		private BarDockControl _barDockControlRight;
		private Bar _barStyles;
		private Bar _barMainMenu;
		private Bar _barStatus;
		/// <summary>
		/// Holds every tab's CollapsiblePanel so that collapsing or expanding one applies to all of
		/// them.
		/// </summary>
		private readonly ArrayList _collapsiblePanels = new ArrayList();
		private readonly FormsFramework.Windows.Forms.AdvancedForm _form;
		private AdvancedBarButtonItem _miAbout;
		private AdvancedBarButtonItem _miAddLanguage;
		private AdvancedBarSubItem _miApplication;
		private AdvancedBarButtonItem _miDefaultLanguage;
		private AdvancedBarButtonItem _miExit;
		private AdvancedBarSubItem _miHelp;
		private AdvancedBarButtonItem _miLogout;
		private AdvancedBarSubItem _miTools;
		private AdvancedBarSubItem _miLanguage;
		private AdvancedBarSubItem _miStyle;
		private AdvancedBarButtonItem _miOptions;
		private AdvancedBarSubItem _miModule;
		private RepositoryItemImageComboBox _riStyle;
		private BarStaticItem _sbUserLogin;
		private BarStaticItem _sbServer;
		private AdvancedTabControl _tcMain;
		private AdvancedBarEditItem _tiStyle;
		private AdvancedBarSubItem _miReportLanguage;
		#endregion


		#region Constructors

		/// <summary>
		/// When aParameter is not null it must be an object array with at least two entries: index
		/// 0 is cast to the modal owner, and index 1 is the language LCID passed on to Initialize.
		/// </summary>
		protected MainUCBase (FormsFramework.Windows.Forms.AdvancedForm aForm, MethodInvoker aEventLoginCancelled, object aParameter)
		{
			Process p;

			try
			{
				p = Process.GetCurrentProcess();

				Tracer.Write(System.Diagnostics.TraceLevel.Info, "MainUCBase constructor", string.Format("new Process {0} with ID={1} started", p.ProcessName, p.Id));
			}
			catch (Exception ex)
			{
				Tracer.WriteError("MainUCBase constructor", ex);
			}

			// Stays null when no parameter is given, so Initialize then receives null.
			object languageLCID = null;

			if(aParameter != null)
			{
				object[] p_Params = (object[])aParameter;
				
				_modalHandle = (IWin32Window)p_Params[0];
				languageLCID = p_Params[1];
			}


			// Points the application base at the assembly of the concrete derived type, not at
			// this base class.
			ApplicationBase.EntryAssembly = this.GetType().Assembly;
			try
			{
				_Loaded = false;

				_form = aForm;
            
				// A null form means the control runs inside a browser. Only then are
				// MideLia.Initialize and the overridable Initialize called.
				bool isHostedInBrowser = (_form == null);
				MideLia.IsHostedInBrowser = isHostedInBrowser;

				if (isHostedInBrowser)
					MideLia.Initialize();

				if (_form == null)
				{
					// If a derived Initialize returns false, the constructor stops here: no
					// components or actions are created, Actions is null and Loaded stays false.
					if (!(_isInitialized = Initialize(aEventLoginCancelled, languageLCID))) return;
				}

				MideLia.LoginFormSet(null);

				if (_form == null)
					MideLia.MainUCSet(this);

				// Must run before anything below, because every later step uses the bar items and
				// tab control it creates.
				InitializeComponent();

				ActionImagesInit();

				// The collection is handed this control, which implements IActionListener; it must
				// exist before ModuleTabsCreate and LanguagesInit, which add actions to it.
				_Actions = new ActionCollection(this);

				// Tab images are resolved from the derived type at 50x50; collapsing the side
				// panels clears them and expanding restores this collection.
				_images = AdvancedImageCollection.ImageCollectionGet(DerivedType, new System.Drawing.Size(50, 50));
				_tcMain.Images = _images;

				// Forces the bar manager to finish its setup so the bar option changes below apply
				// to live bars.
				BarManager.ForceInitialize();

				// Windows.Forms.Control does not remember its not visible _forms, for example, to continue work in browser environment, only one way left - disable this

				_barMainMenu.OptionsBar.DrawDragBorder = _barStyles.OptionsBar.DrawDragBorder = !MideLia.IsHostedInBrowser;

				ModuleTabsCreate();
            
				StatusBarInitialize();

				// Builds the language menus that the following LanguageUpdate call, through
				// LanguagesMenuEnsure, expects to exist.
				LanguagesInit();

				((IMultiLanguage)this).LanguageUpdate();

				// Runs last so the help download entries are inserted above the About item that
				// InitializeComponent already created.
				HelpInitialize();

				// Reached only if no step threw; any exception leaves Loaded false and
				// ErrorMessage set.
				_Loaded = true;
			}
			catch (Exception e)
			{
				// The exception is not rethrown: the control stays half built, and callers must
				// check Loaded or ErrorMessage.
				_ErrorMessage = "Error occured. " + e.Message;

				// The base implementation does nothing; derived classes override it to report the
				// failure.
				ExceptionShow(e);
			}
		}

		#endregion Constructors


		#region Protected Properties

		/// <summary>
		/// Derived classes override this so that resources and tab images load from their own
		/// assembly.
		/// </summary>
		protected virtual Type DerivedType
		{
			get { return typeof(MainUCBase); }
		}

		protected override Assembly ResourceAssembly
		{
			get { return DerivedType.Assembly; }
		}

		/// <summary>
		/// Returning true in a derived class stops the warning that follows a report language
		/// change.
		/// </summary>
		protected virtual bool SupressReportLCIDChangedWarning
		{
			get
			{
				return false;
			}
		}
		#endregion Protected Properties


		#region Private Methods

		private void ActionImagesInit()
		{
			_miLogout.Glyph = _actionImages[0];
			_miExit.Glyph = _actionImages[1];
			_miAbout.Glyph = _actionImages[2];
		}

		/// <summary>
		/// Switches tab headers to vertical and drops their images, collapses every tracked panel,
		/// and saves the new state.
		/// </summary>
		private void CollapsiblePanelCollapseEvent(object aSender, EventArgs aEventArgs)
		{
			_tcMain.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Vertical;
			_tcMain.Images = null;

			foreach (CollapsiblePanel panel in _collapsiblePanels)
				panel.IsExpanded = false;

			CollapsiblePanelIsExpandedSettingSet(false);
		}

		/// <summary>
		/// Restores horizontal tab headers with their images, expands every panel, and saves the
		/// state.
		/// </summary>
		private void CollapsiblePanelExpandEvent(object aSender, EventArgs aEventArgs)
		{
			_tcMain.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;

			var tabControl = this._tcMain;
			tabControl.Images = this._images;

			foreach (CollapsiblePanel panel in _collapsiblePanels)
				panel.IsExpanded = true;

			CollapsiblePanelIsExpandedSettingSet(true);
		}

		/// <summary>
		/// Failures while saving are swallowed, so the new value is kept in memory only until a
		/// later save succeeds.
		/// </summary>
		private void CollapsiblePanelIsExpandedSettingSet(bool aIsExpanded)
		{
			BATPrivateRegSettings settings = this._settings;
			settings.CollapsiblePanelIsExpanded = aIsExpanded;
			try
			{
				settings.Save();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Inserting each item before the current first link reverses the order once more. Example:
		/// A, B, C is reversed to C, B, A; inserting yields C, About, then B, C, About, and finally
		/// A, B, C, About.
		/// </summary>
		private void HelpInitialize()
		{
			HelpDownloadMenuManager manager = new HelpDownloadMenuManager(this);
			BarItem[] lMenuItems = manager.ItemsGet(BarManagerHolder);

			// Добавляем подменю динамически и в обратном порядке
			Array.Reverse(lMenuItems);
			// Captured before insertion; it is also the index of the first link that was already
			// in the menu, which gets the separator.
			int lItemsCount = lMenuItems.Length;
			foreach (BarItem lItem in lMenuItems)
				_miHelp.InsertItem(_miHelp.ItemLinks[0], lItem);

			// Если после добавления любого количества подменю их становится больше 0
			// и общее количество подпунктов в меню РУКОВОДСТВО превышает количество_подменю, то
			// добавляем разделитель перед 1-м динамически добавленным подменю
			if ((lItemsCount > 0) && (_miHelp.ItemLinks.Count > lItemsCount))
				_miHelp.ItemLinks[lMenuItems.Length].BeginGroup = true;
		}

		/// <summary>
		/// Creates and wires every bar, menu item, editor and the tab control. The Id values and
		/// layout are fixed setup values, and the menu structure is built from the LinksPersistInfo
		/// lists.
		/// </summary>
		private void InitializeComponent()
		{
			BarManager = new BarManager();
			_barStatus = new Bar();
			_sbUserLogin = new BarStaticItem();
			_sbServer = new BarStaticItem();
			_barMainMenu = new Bar();
			_miApplication = BarManagerHolder.AdvancedBarSubItemCreate();
			_miLogout = BarManagerHolder.AdvancedBarButtonItemCreate();
			_miExit = BarManagerHolder.AdvancedBarButtonItemCreate();
			_miModule = BarManagerHolder.AdvancedBarSubItemCreate();
			_miTools = BarManagerHolder.AdvancedBarSubItemCreate();
			_miLanguage = BarManagerHolder.AdvancedBarSubItemCreate();
			_miStyle = BarManagerHolder.AdvancedBarSubItemCreate();
			_miOptions = BarManagerHolder.AdvancedBarButtonItemCreate();
			_miHelp = BarManagerHolder.AdvancedBarSubItemCreate();
			_miAbout = BarManagerHolder.AdvancedBarButtonItemCreate();
			_barStyles = new Bar();
			_tiStyle = BarManagerHolder.AdvancedBarEditItemCreate();
			_riStyle = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			_barDockControlTop = new BarDockControl();
			_barDockControlBottom = new BarDockControl();
			_barDockControlLeft = new BarDockControl();
			_barDockControlRight = new BarDockControl();
			_tcMain = new AdvancedTabControl();
			((System.ComponentModel.ISupportInitialize)(BarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_riStyle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_tcMain)).BeginInit();
			this.SuspendLayout();
			// 
			// BarManager
			// 
			this.BarManager.AllowCustomization = false;
			this.BarManager.AllowQuickCustomization = false;
			this.BarManager.AllowMoveBarOnToolbar = false;
			this.BarManager.Bars.AddRange(new Bar[] {_barStatus,
																												_barMainMenu,
																												_barStyles});
			this.BarManager.DockControls.Add(_barDockControlTop);
			this.BarManager.DockControls.Add(_barDockControlBottom);
			this.BarManager.DockControls.Add(_barDockControlLeft);
			this.BarManager.DockControls.Add(_barDockControlRight);
			this.BarManager.Form = this;
			this.BarManager.Items.AddRange(new BarItem[] {_miApplication,
																												_miExit,
																												_miLogout,
																												_tiStyle,
																												_sbUserLogin,
																												_sbServer,
																												_miModule,
																												_miHelp,
																												_miAbout,
																												_miTools,
																												_miLanguage,
																												_miStyle,
																												_miOptions});
			this.BarManager.MainMenu = _barMainMenu;
			this.BarManager.MaxItemId = 21;
			this.BarManager.RepositoryItems.AddRange(new RepositoryItem[] {_riStyle});
			this.BarManager.ShowFullMenus = true;
			this.BarManager.StatusBar = _barStatus;
			// 
			// _barStatus
			// 
			_barStatus.BarName = "Status Bar";
			_barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			_barStatus.DockCol = 0;
			_barStatus.DockRow = 1;
			_barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			_barStatus.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(_sbUserLogin),
				new LinkPersistInfo(_sbServer)
			});
			_barStatus.OptionsBar.AllowQuickCustomization = false;
			_barStatus.OptionsBar.DrawDragBorder = false;
			_barStatus.OptionsBar.UseWholeRow = true;
			_barStatus.Text = "Status Bar";
			// 
			// _sbUserLogin
			// 
			_sbUserLogin.Id = 14;
			_sbUserLogin.Name = "_sbUserLogin";
			_sbUserLogin.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// _sbServer
			// 
			_sbServer.Id = 15;
			_sbServer.Name = "_sbServer";
			_sbServer.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// _barMainMenu
			// 
			_barMainMenu.BarName = "MainMenu";
			_barMainMenu.DockCol = 0;
			_barMainMenu.DockRow = 1;
			_barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
			_barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			_barMainMenu.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(_miApplication),
				new LinkPersistInfo(_miModule),
				new LinkPersistInfo(_miTools),
				new LinkPersistInfo(_miHelp)});
			_barMainMenu.OptionsBar.AllowQuickCustomization = false;
			_barMainMenu.OptionsBar.DisableCustomization = true;
			_barMainMenu.OptionsBar.MultiLine = true;
			_barMainMenu.OptionsBar.UseWholeRow = true;
			_barMainMenu.Text = "Main Menu";
			// 
			// _miApplication
			// 
			_miApplication.ResourceID = "MainForm_Form_Menu_Application";
			_miApplication.Id = 3;
			this._miApplication.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
			new LinkPersistInfo(this._miLogout), new LinkPersistInfo(this._miExit)});
			_miApplication.Name = "_miApplication";
			// 
			// _miLogout
			// 
			_miLogout.ResourceID = "MainForm_Form_Menu_Logout";
			_miLogout.Id = 5;
			_miLogout.Name = "_miLogout";
			_miLogout.ItemClick += new ItemClickEventHandler(MiLogout_ItemClick);
			// 
			// _miExit
			// 
			_miExit.ResourceID = "MainForm_Form_Menu_Exit";
			_miExit.Id = 4;
			_miExit.Name = "_miExit";
			_miExit.ItemClick += new ItemClickEventHandler(MiExit_ItemClick);
			// 
			// _miModule
			// 
			_miModule.ResourceID = "MainForm_Form_Menu_Module";
			_miModule.Id = 16;
			_miModule.Name = "_miModule";
			// 
			// _miTools
			// 
			_miTools.ResourceID = MainForm_Form_Menu_Tools;
			_miTools.Id = 16;
			_miTools.Name = "_miTools";
			this._miTools.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
			new LinkPersistInfo(this._miLanguage), new LinkPersistInfo(this._miStyle),
			new LinkPersistInfo(this._miOptions)});
			// 
			// _miLanguage
			// 
			_miLanguage.ResourceID = "MainForm_Form_Menu_Language";
			_miLanguage.Id = 20;
			_miLanguage.Name = "_miLanguage";
			// 
			// _miStyle
			// 
			_miStyle.Caption = "&Style";
			_miStyle.Id = 140;
			_miStyle.Name = "_miStyle";
			// 
			// _miOptions
			// 
			_miOptions.ResourceID = Common_Menu_Options;
			// Сначала пытаемся взять ресьюрсы из той же сборки в которой находится тип
			_miOptions.ResourceAssembly = typeof(MainUCBase).Assembly;
			_miOptions.Id = 40;
			_miOptions.Name = "_miOptions";
			_miOptions.ItemClick += new ItemClickEventHandler(MiOptions_ItemClick);
			// 
			// _miHelp
			// 
			_miHelp.ResourceID = "MainForm_Form_Menu_Help";
			_miHelp.Id = 17;
			this._miHelp.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
			new LinkPersistInfo(this._miAbout)});
			_miHelp.Name = "_miHelp";
			// 
			// _miAbout
			// 
			_miAbout.ResourceID = "MainForm_Form_Menu_About";
			_miAbout.Id = 18;
			_miAbout.Name = "_miAbout";
			_miAbout.ItemClick += new ItemClickEventHandler(MiAbout_ItemClick);
			// 
			// _barStyles
			// 
			_barStyles.BarName = "Styles";
			_barStyles.DockCol = 0;
			_barStyles.DockRow = 2;
			_barStyles.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			_barStyles.FloatLocation = new System.Drawing.Point(145, 169);
			_barStyles.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
																																new LinkPersistInfo(BarLinkUserDefines.Width, _tiStyle, "", false, true, true, 150)});
			_barStyles.OptionsBar.AllowQuickCustomization = false;
			_barStyles.OptionsBar.DisableCustomization = true;
			_barStyles.Text = "Styles";
			// 
			// _tiStyle
			// 
			_tiStyle.Caption = "Style";
			_tiStyle.Edit = _riStyle;
			_tiStyle.Id = 8;
			_tiStyle.Name = "_tiStyle";
			// 
			// _riStyle
			// 
			_riStyle.AutoHeight = false;
			_riStyle.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																	new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			_riStyle.Name = "_riStyle";
			_riStyle.EditValueChanged += new EventHandler(RiStyle_EditValueChanged);
			// 
			// _tcMain
			// 
			this._tcMain.AppearancePage.Header.Options.UseTextOptions = true;
			this._tcMain.AppearancePage.Header.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this._tcMain.AppearancePage.Header.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this._tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tcMain.HeaderAutoFill = DevExpress.Utils.DefaultBoolean.False;
			this._tcMain.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
			this._tcMain.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
			this._tcMain.Location = new System.Drawing.Point(0, 48);
			this._tcMain.Name = "_tcMain";
			this._tcMain.ShowTabHeader = TabHeaderShow.Default;
			this._tcMain.Size = new System.Drawing.Size(980, 677);
			this._tcMain.TabIndex = 8;
			this._tcMain.Tag = "";
			// 
			// MainUCBase
			// 
			this.Controls.Add(this._tcMain);
			this.Controls.Add(this._barDockControlLeft);
			this.Controls.Add(this._barDockControlRight);
			this.Controls.Add(this._barDockControlBottom);
			this.Controls.Add(this._barDockControlTop);
			this.Name = "MainUCBase";
			this.Size = new System.Drawing.Size(980, 744);
			((System.ComponentModel.ISupportInitialize)(BarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_riStyle)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_tcMain)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The UI-language submenu is built only when more than one language exists. Otherwise the
		/// report-language entries go straight into the Language menu, and _miReportLanguage points
		/// at that menu.
		/// </summary>
		private void LanguagesInit()
		{
			LanguagesClass languages = new LanguagesClass();
			
			if (languages.Count > 1)
			{
				foreach (LanguageClass language in languages.Values)
				{

					var lBtn = BarManagerHolder.AdvancedBarButtonItemCreate();

					// Check buttons that share a GroupIndex behave as a radio group, so group 1
					// keeps one UI language checked.
					lBtn.GroupIndex = 1;
					lBtn.Hint = lBtn.Caption = language.Name;
					lBtn.ButtonStyle = BarButtonStyle.Check;


					_miLanguage.AddItem(lBtn);

					// Each UI language is keyed by a pair of the action name and the language ID,
					// which ActionPerform later applies as a CultureInfo LCID.
					Actions.Add(new FormsFramework.Common.Actions.Action(new Pair<string, int>(ACTION_UI_LANGUAGE, language.ID), new ActionItemBarItem(lBtn)));
				}
				// Checks the entry whose ID equals the current UI culture's LCID.
				Actions.Selected(new Pair<string, int>(ACTION_UI_LANGUAGE, Thread.CurrentThread.CurrentUICulture.LCID), true);
			
				_miReportLanguage = BarManagerHolder.AdvancedBarSubItemCreate();
				_miLanguage.AddItem(_miReportLanguage).BeginGroup = true;
			}
			else
				_miReportLanguage = _miLanguage;

			// From here on, items go into the report-language submenu, or into _miLanguage itself
			// when there is at most one UI language.
			_miReportLanguage.ResourceID = "MainForm_Form_Menu_Language_ReportLanguage";
			_miDefaultLanguage = BarManagerHolder.AdvancedBarButtonItemCreate();
			_miDefaultLanguage.ResourceID = "MainForm_Form_Menu_Language_UseInterfaceLanguage";
			_miReportLanguage.AddItem(_miDefaultLanguage);
			_miDefaultLanguage.ButtonStyle = BarButtonStyle.Check;
			_miDefaultLanguage.GroupIndex = 4;

			// The -1 LCID marks "use interface language" and shares radio group 4 with the
			// concrete report languages.
			Actions.Add(new FormsFramework.Common.Actions.Action(new FrameworkBase.Utils.Pair<string, int>(ACTION_REPORT_LANGUAGE, -1), new ActionItemBarItem(_miDefaultLanguage)));

			// Only the first report language link starts a new group, which puts a separator under
			// the default entry.
			bool begin = true; 
			foreach(int LCID in AppSettings.BATSharedFileSettings.Instance.ReportLCIDs)
			{
				CultureInfo ci = new CultureInfo(LCID);

				AdvancedBarButtonItem btn = BarManagerHolder.AdvancedBarButtonItemCreate();
				btn.ButtonStyle = BarButtonStyle.Check;
				btn.Caption = ci.EnglishName;
				btn.GroupIndex = 4;

				_miReportLanguage.AddItem(btn).BeginGroup = begin;
				begin = false;

				Actions.Add(new FormsFramework.Common.Actions.Action(new FrameworkBase.Utils.Pair<string, int>(ACTION_REPORT_LANGUAGE, LCID), new ActionItemBarItem(btn)));
			}
			// Stays last in the submenu; later report languages are inserted before its link.
			_miAddLanguage = BarManagerHolder.AdvancedBarButtonItemCreate();
			_miAddLanguage.ResourceID = "MainForm_Form_Menu_Language_AddLanguage";
			_miAddLanguage.GroupIndex = 3;

			_miReportLanguage.AddItem(_miAddLanguage).BeginGroup = true;

			Actions.Add(new FormsFramework.Common.Actions.Action(ACTION_ADD_NEW_LANGUAGE, new ActionItemBarItem(_miAddLanguage)));

			// Checks the report language stored in the shared settings.
			Actions.Selected(new Pair<string, int>(ACTION_REPORT_LANGUAGE, AppSettings.BATSharedFileSettings.Instance.ReportLCID), true);
		}

		/// <summary>
		/// Runs on every language update and adds buttons for report LCIDs that are in the settings
		/// but have no action yet, for example ones added elsewhere since startup.
		/// </summary>
		private void LanguagesMenuEnsure()
		{
			List<int> reportLCIDs = AppSettings.BATSharedFileSettings.Instance.ReportLCIDs;
			
			foreach(int rlcid in reportLCIDs)
				if (!_Actions.ContainsKey(new Pair<string, int>(ACTION_REPORT_LANGUAGE, rlcid)))
				{
					CultureInfo ci = new CultureInfo(rlcid);

					AdvancedBarButtonItem btn = BarManagerHolder.AdvancedBarButtonItemCreate();

					btn.ButtonStyle = BarButtonStyle.Check;
					btn.Caption = ci.EnglishName;
					btn.GroupIndex = 4;

					// The count is read after insertion. With only the default and Add entries
					// present, the new link makes 3, so the first report language gets a
					// separator.
					_miReportLanguage.InsertItem(_miAddLanguage.Links[0], btn).BeginGroup = (_miReportLanguage.ItemLinks.Count <= 3);

					Actions.Add(new FormsFramework.Common.Actions.Action(new Pair<string, int>(ACTION_REPORT_LANGUAGE, rlcid), new ActionItemBarItem(btn)));
				}

			// Refreshes the checked state of both radio groups from the current culture and the
			// saved report LCID.
			Actions.Selected(new Pair<string, int>(ACTION_UI_LANGUAGE, Thread.CurrentThread.CurrentUICulture.LCID), true);
			Actions.Selected(new Pair<string, int>(ACTION_REPORT_LANGUAGE, AppSettings.BATSharedFileSettings.Instance.ReportLCID), true);
		}

		/// <summary>
		/// Name doubles as the resource key, so the caption can be looked up again after a language
		/// change.
		/// </summary>
		private AdvancedBarButtonItem MenuItemCreate(ModuleInfo aModuleInfo)
		{
			var lResult = BarManagerHolder.AdvancedBarButtonItemCreate();
			
			lResult.ButtonStyle = BarButtonStyle.Check;
			lResult.ResourceID = lResult.Name = aModuleInfo.NameResourceID;
			lResult.ImageIndex = aModuleInfo.ImageIndex;

			return lResult;
		}

		private void MiAbout_ItemClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			using (Form aboutForm = new AboutForm())
				aboutForm.ShowDialog(this);
		}

		private void MiGarbageCollect_ItemClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			SystemUtils.FullGarbageCollect();
		}

		/// <summary>
		/// OnSettingsChanged is raised only when the dialog returns OK.
		/// </summary>
		private void MiOptions_ItemClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			using (SettingsForm form = new SettingsForm())
				if (form.ShowDialog(this) == DialogResult.OK)
					OnSettingsChanged();
		}

		private void MiTestException_ItemClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			// Test Timer's exception sending and Exit form
			System.Threading.Thread.Sleep(1000);

			var ex = new ExceptionFramework("Здорофф :) Йа помилко!");
			ex.ZipAttachments.AddFromByteArray("Test.txt", Encoding.UTF8.GetBytes("Text in file"));

			throw ex;
		}

		private void MiTestMessageBox_ItemClick(object aSender, DevExpress.XtraBars.ItemClickEventArgs aEventArgs)
		{
			var res = AdvancedMessageBox.Show(this, "Test MessageBox");
		}

		/// <summary>
		/// Both the closing question and the logout must succeed before the control exits.
		/// </summary>
		private void MiExit_ItemClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			if (CanClose() && LogoutTry())
				ExitPerform();
		}

		private void MiLogout_ItemClick(object aSender, ItemClickEventArgs aEventArgs)
		{
			// Set before CanClose so the closing question is skipped for a logout; both branches
			// reset it.
			_isLogoutCanClose = true;
			if (CanClose() && LogoutTry())
			{
				// Disposes this control before its form is closed, and before subscribers of
				// EventLogout are called.
				Dispose(true);

				GC.Collect();

				try
				{
					// Retry as the form's result lets the form's owner tell a logout from a plain
					// close.
					_supressCanCloseCheck = true;

					if (this._form != null)
					{
						_form.DialogResult = DialogResult.Retry;
						this._form.Close();
					}
				}
				finally
				{
					_supressCanCloseCheck = false;
					_isLogoutCanClose = false;
				}

				// Handlers are taken from the Events list under the static key; nothing is raised
				// when no handler is attached.
				if (Events[_EventLogout] != null)
					((MethodInvoker) Events[_EventLogout])();
			}
			else
				_isLogoutCanClose = false;
		}

		/// <summary>
		/// The tab page and the check menu item for a module are both registered under the same
		/// ModuleInfo key, so enabling, hiding or selecting that key affects both.
		/// </summary>
		private void ModuleTabsCreate()
		{
			_tcMain.BeginUpdate();
			try
			{
				foreach (ModuleInfo moduleInfo in ModuleInfoCollection.Instance)
				{
					var lPage = TabPageCreate(moduleInfo);

					_tcMain.TabPages.Add(lPage);

					var lMenuItem = MenuItemCreate(moduleInfo);

					_miModule.AddItem(lMenuItem);

					Actions.Add(new FormsFramework.Common.Actions.Action(moduleInfo, new ActionItemXtraTabPage(lPage)));
					Actions.Add(new FormsFramework.Common.Actions.Action(moduleInfo, new ActionItemBarItem(lMenuItem)));
					Actions.Enable(moduleInfo, moduleInfo.Enabled);
					Actions.Visible(moduleInfo, moduleInfo.Visible);
					// When several modules are marked default, the last one in collection order
					// ends up selected.
					if (moduleInfo.IsDefault)
						_tcMain.SelectedTabPage = lPage;
				}

				// Hides the Module menu when no modules are registered.
				_miModule.Visibility = ModuleInfoCollection.Instance.Count > 0 ? BarItemVisibility.Always : BarItemVisibility.Never;
			}
			finally
			{
				_tcMain.EndUpdate();
			}
		}

		/// <summary>
		/// In a browser host the window hook reactivates the bar manager whenever the window is
		/// activated.
		/// </summary>
		private void PrivateWindowActivated(WindowHookAction aAction)
		{
			if (aAction == WindowHookAction.whaActivated && this.BarManager != null)
				this.BarManager.Activate();
		}

		private void ReportLCIDChangedWarningShow()
		{
			if (!this.SupressReportLCIDChangedWarning)
				AdvancedMessageBox.Show(this, ResourceUtils.StringGet("MainForm_ReportLCIDChangedWarning", this.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Updates the checked menu entry, the global look and feel, the stored skin and the style
		/// combo in that order, then saves the shared settings.
		/// </summary>
		private void SkinPerform(SkinStyle aSkinStyle)
		{
			ActionCollection actions = Actions;
			actions.Selected(new SkinStyleKey((int)aSkinStyle));

			AdvancedBarEditItem tiStyle = _tiStyle;
			AdvancedDefaultLookAndFeel.SkinStyle = AppSettings.BATSharedFileSettings.Instance.Skin = aSkinStyle;
			tiStyle.EditValue = aSkinStyle;

			BATSharedFileSettings.Instance.Save();
		}

		/// <summary>
		/// Casts the sender to the combo editor and its EditValue to SkinStyle; the combo items are
		/// created with SkinStyle values in SkinStylesInitialize.
		/// </summary>
		private void RiStyle_EditValueChanged(object aSender, EventArgs aEventArgs)
		{
			SkinPerform((SkinStyle)((DevExpress.XtraEditors.ImageComboBoxEdit)aSender).EditValue);
		}

		/// <summary>
		/// Enum values are iterated as ints and cast to SkinStyle for captions, so the values of
		/// each group enum must also be valid SkinStyle values.
		/// </summary>
		private void SkinStylesGroupAdd(Type aEnumType, bool aBeginGroup)
		{
			foreach (int skinStyle in Enum.GetValues(aEnumType))
			{
				AdvancedBarButtonItem item = BarManagerHolder.AdvancedBarButtonItemCreate();
				item.ButtonStyle = BarButtonStyle.Check;
				item.Caption = ResourceUtils.StringGet((SkinStyle)skinStyle);
				item.GroupIndex = 2;

				// Only the first item of a group can start a new group; the flag is then cleared.
				if (aBeginGroup)
				{
					_miStyle.AddItem(item).BeginGroup = true;
					aBeginGroup = false;
				}
				else
					_miStyle.AddItem(item);

				Actions.Add(new FormsFramework.Common.Actions.Action(new SkinStyleKey(skinStyle), new ActionItemBarItem(item)));
			}
		}

		/// <summary>
		/// Rebuilds the style combo and the Style submenu from scratch; it is called on every
		/// language update so the captions pick up the new language.
		/// </summary>
		private void SkinStylesInitialize()
		{
			_riStyle.Items.BeginUpdate();
			_riStyle.Items.Clear();

			OperatingSystem os = Environment.OSVersion;

			// The version is packed as major shifted left 16 bits OR minor. Example: 5.1 gives
			// 0x50001, which passes; 5.0 gives 0x50000, which is smaller, so WindowsXP is left
			// out.
			bool isLonghornSupported = (os.Platform == PlatformID.Win32NT) && !((os.Version.Major << 16 | os.Version.Minor) < /*Windows XP*/(5 << 16 | 1));

			foreach (SkinStyle skinStyle in Enum.GetValues(typeof(SkinStyle)))
			{
				if (isLonghornSupported || skinStyle != SkinStyle.WindowsXP)
					_riStyle.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(ResourceUtils.StringGet(skinStyle), skinStyle));
			}
			_riStyle.Items.EndUpdate();

			SkinStyle skin = AppSettings.BATSharedFileSettings.Instance.Skin;
			_tiStyle.EditValue = skin;

			_miStyle.BeginUpdate();
			_miStyle.Caption = ResourceUtils.StringGet(Common_Menu_Styles, typeof(MainUCBase).Assembly);
			// Removes the old links before the groups are added again, so a rebuild does not
			// duplicate menu entries.
			_miStyle.ItemLinks.Clear();

			// The Office and Windows groups start with a separator; the standard and bonus groups
			// run on without one.
			SkinStylesGroupAdd(typeof(StandartSkinStyle), false);
			SkinStylesGroupAdd(typeof(BonusSkinStyle), false);
			SkinStylesGroupAdd(typeof(OfficeSkinStyle), true);
			SkinStylesGroupAdd(typeof(WindowsSkinStyle), true);
			_miStyle.EndUpdate();

			Actions.Selected(new SkinStyleKey((int)skin));
		}

		private void StatusBarInitialize()
		{
			_sbUserLogin.Caption = ResourceUtils.StringFormat(ResourceAssembly, "MainForm_Form_Status_Login", MideLia.LoginInfo);
			_sbServer.Caption = ResourceUtils.StringFormat(ResourceAssembly, "MainForm_Form_Status_Server", MideLia.Server);
		}

		/// <summary>
		/// Each page gets a left-docked CollapsiblePanel, starts in the saved expanded state and is
		/// tracked for group collapse and expand.
		/// </summary>
		private XtraTabPage TabPageCreate(ModuleInfo aModuleInfo)
		{
			XtraTabPage result = new XtraTabPage();
			result.Name = aModuleInfo.NameResourceID;
			result.ImageIndex = aModuleInfo.ImageIndex;

			CollapsiblePanel collapsiblePanel = new CollapsiblePanel();
			collapsiblePanel.EventCollapse += new EventHandler(CollapsiblePanelCollapseEvent);
			collapsiblePanel.EventExpand += new EventHandler(CollapsiblePanelExpandEvent);
			collapsiblePanel.Dock = System.Windows.Forms.DockStyle.Left;
			collapsiblePanel.IsExpanded = _settings.CollapsiblePanelIsExpanded;
			result.Controls.Add(collapsiblePanel);
			_collapsiblePanels.Add(collapsiblePanel);

			return result;
		}

		#endregion Private Methods


		#region Protected Methods

		/// <summary>
		/// Detaches the handlers and disposes the actions only on the browser path, where
		/// _isInitialized is set; the window hook is disposed in both cases, and base.Dispose
		/// always runs.
		/// </summary>
		protected override void Dispose(bool aDisposing)
		{
			try
			{
				if (aDisposing)
				{
					if (_isInitialized)
					{
						foreach (CollapsiblePanel panel in _collapsiblePanels)
						{
							panel.EventCollapse -= new EventHandler(CollapsiblePanelCollapseEvent);
							panel.EventExpand -= new EventHandler(CollapsiblePanelExpandEvent);
						}
						_miLogout.ItemClick -= new ItemClickEventHandler(MiLogout_ItemClick);
						_miExit.ItemClick -= new ItemClickEventHandler(MiExit_ItemClick);
						_miAbout.ItemClick -= new ItemClickEventHandler(MiAbout_ItemClick);

						_riStyle.EditValueChanged -= new EventHandler(RiStyle_EditValueChanged);

						((IDisposable)_Actions).Dispose();
					}

					if (_wndHook != null)
						_wndHook.Dispose();
				}
			}
			finally
			{
				base.Dispose(aDisposing);
			}
		}

		protected virtual void ExceptionShow(Exception aException)
		{
			
		}

		/// <summary>
		/// Called only when there is no hosting form; returning false stops the constructor early.
		/// </summary>
		protected virtual bool Initialize(MethodInvoker aEventLoginCancelled, object aParameter)
		{
			return true;
		}

		/// <summary>
		/// Reapplies every culture-dependent text: bar names, DevExpress editor and grid
		/// localizers, tab captions, the language and style menus and the status bar.
		/// </summary>
		protected override void LanguageUpdate()
		{
			BarManager.BeginUpdate();
			try
			{
				_barStatus.Text = ResourceUtils.StringGet("StatusBar_Name", typeof(MainUCBase).Assembly);
				_barStyles.Text = ResourceUtils.StringGet("Styles_Name", typeof(MainUCBase).Assembly);
			}
			finally
			{
				BarManager.EndUpdate();
			}

			base.LanguageUpdate();

			DevExpress.XtraEditors.Controls.Localizer.Active = new AdvancedLocalizer();

			DevExpress.XtraGrid.Localization.GridLocalizer.Active = new AdvancedGridLocalizer();

			// Tab page names are resource keys set in TabPageCreate, so each caption is looked up
			// again under the new culture.
			foreach (XtraTabPage tabPage in _tcMain.TabPages)
			{
				tabPage.Text = ResourceUtils.StringGet(tabPage.Name, this.ResourceAssembly);
			}

			LanguagesMenuEnsure();

			SkinStylesInitialize();

			StatusBarInitialize();
		}

		/// <summary>
		/// Must be paired with ModuleShowEnd: the counter raised here blocks CanClose until it
		/// drops back to zero.
		/// </summary>
		protected void ModuleShowBegin(ModuleInfo aModuleInfo, int aModuleIndex)
		{
			Tracer.DebugWrite("ModuleShowBegin");

			++_supressClose;

			// Computed before the show call, because showing may create the module and set Module.
			bool isCreation = (aModuleInfo.Module == null);

			// Uses the tab page at the given index rather than the selected one, and anchors
			// module bars at the first link of the Tools menu.
			ModuleInfoCollection.ModuleShowBegin(aModuleInfo, new ModuleShowInfo(
				new ModuleBarInfo(this.BarManager, _barMainMenu, _miTools.Links[0]),
				_tcMain.TabPages[aModuleIndex],
				aModuleInfo.ReadOnly));
			OnModuleChanging(isCreation, aModuleInfo.Module);

			Tracer.DebugWrite("ModuleShowBegin End");
		}

		/// <summary>
		/// Decrements the close-suppression counter raised by ModuleShowBegin.
		/// </summary>
		protected void ModuleShowEnd(ModuleInfo aModuleInfo)
		{
			Tracer.DebugWrite("ModuleShowEnd");

			ModuleInfoCollection.ModuleShowEnd(aModuleInfo);
			--_supressClose;

			Tracer.DebugWrite("ModuleShowEnd End");
		}

		protected override void OnHandleCreated(EventArgs aEventArgs)
		{
			if (MideLia.IsHostedInBrowser)
				_wndHook = new WindowHook(new WindowHookProc(PrivateWindowActivated));

			base.OnHandleCreated(aEventArgs);
		}

		protected override void OnHandleDestroyed(EventArgs aEventArgs)
		{
			base.OnHandleDestroyed(aEventArgs);
		}

		/// <summary>
		/// Empty hook; derived classes learn whether a module was newly created or only shown
		/// again.
		/// </summary>
		protected virtual void OnModuleChanging(bool aModuleCreation, ModuleBase aModule)
		{
		}

		protected virtual void OnSettingsChanged()
		{
		}

		/// <summary>
		/// In a browser host, position changes larger than the owner window's client area are
		/// swallowed. Example: client 800x600 and a request of 1024x768 is dropped; 1024x500 passes
		/// on, because both dimensions must exceed the client area.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message aMessage)
		{
			if ((aMessage.Msg == WM_WINDOWPOSCHANGING || aMessage.Msg == WM_WINDOWPOSCHANGED) && MideLia.IsHostedInBrowser)
			{
				Win32Utils.WINDOWINFO wi = new Win32Utils.WINDOWINFO();
				Win32Utils.GetWindowInfo(ModalHandle.Handle, wi);
				Rectangle cr = new Rectangle(wi.rcClient.left, wi.rcClient.top, Math.Abs(wi.rcClient.left - wi.rcClient.right), Math.Abs(wi.rcClient.top - wi.rcClient.bottom));
				Win32Utils.WINDOWPOS wp = (Win32Utils.WINDOWPOS)aMessage.GetLParam(typeof(Win32Utils.WINDOWPOS));
				if (wp.height > cr.Height && wp.width > cr.Width)
					return;
			}
			base.WndProc(ref aMessage);
		}

		#endregion Protected Methods


		#region Public Methods

		/// <summary>
		/// Returns false while any module show is in progress; otherwise it returns true without
		/// asking when either suppression flag is set, and asks a Yes/No question only as the last
		/// step.
		/// </summary>
		public virtual bool CanClose()
		{
			return _supressClose == 0 && (_supressCanCloseCheck || _isLogoutCanClose || AdvancedMessageBox.Show(this, ResourceUtils.StringGet(MainUCBase_ClosingQuestion, typeof(LorsaZoDefs).Assembly), null,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
		}

		/// <summary>
		/// Disposes the control, closes the hosting form with the closing question suppressed, runs
		/// a collection and then raises EventExit.
		/// </summary>
		public void ExitPerform()
		{
			Dispose(true);

			try
			{
				_supressCanCloseCheck = true;
				if (_form != null)
					_form.Close();
			}
			finally
			{
				_supressCanCloseCheck = false;
			}

			GC.Collect();

			if (Events[_EventExit] != null)
				((MethodInvoker) Events[_EventExit])();
		}

		public bool LogoutTry()
		{
			return LogoutTry(true);
		}

		/// <summary>
		/// Returns true when logout succeeds. When it fails and aCanStop is true, the user chooses
		/// whether to go on; when aCanStop is false, the error is only shown and true is still
		/// returned.
		/// </summary>
		public bool LogoutTry(bool aCanStop)
		{
			string errorMessage;
			if (MideLia.UserLogout(out errorMessage))
				return true;
			// The message is formatted with the active-users cleanup timeout, and the logout error
			// text is passed to the message box.
			if (aCanStop)
				return AdvancedMessageBox.Show(this, String.Format(ResourceUtils.StringGet("MainUCBase_LogoutTryCatch", typeof(LorsaZoDefs).Assembly), LorsaZoDefs.ACTIVE_USERS_CLEANUP_TIMEOUT),
					null, MessageBoxButtons.YesNo, MessageBoxIcon.Error, errorMessage) == DialogResult.Yes;
			
			AdvancedMessageBox.Show(this, String.Format(ResourceUtils.StringGet("MainUCBase_LogoutTryFinally", typeof(LorsaZoDefs).Assembly), LorsaZoDefs.ACTIVE_USERS_CLEANUP_TIMEOUT), 
				null, MessageBoxButtons.OK, MessageBoxIcon.Error, errorMessage);
			return true;
		}

		#endregion Public Methods


		#region Public Properties

		public ActionCollection Actions
		{
			get { return _Actions; }
		}

		public string ErrorMessage
		{
			get { return _ErrorMessage; }
		}

		public bool Loaded
		{
			get { return _Loaded; }
		}

		/// <summary>
		/// In a browser host with no stored owner, it first tries a parent OwnerWindow property
		/// through reflection and caches the result. Otherwise it builds a Win32WindowWrapper,
		/// which is not cached, so each call creates a new one. Outside a browser it returns the
		/// stored owner or the base value.
		/// </summary>
		public override IWin32Window ModalHandle
		{
			get
			{
				if (MideLia.IsHostedInBrowser && _modalHandle == null)
				{
					//OwnerWindow - Win32 Main Window Handle of MDI / SDI Applications

					object parentOwnerWindow;

					if (Reflector.InstancePropertyTryGet(this.Parent, "OwnerWindow", out parentOwnerWindow))
						return _modalHandle = (IWin32Window) parentOwnerWindow;

					IWin32Window win32Window;

					try
					{
						win32Window = new Win32WindowWrapper(); // if Windows.Forms.Control is switched away from BATWinFramework, this statement will throw an exception
					}
					catch
					{
						// If the parent-process lookup throws, it falls back to the stored or base
						// owner.
						return _modalHandle ?? base.ModalHandle;
					}

					return win32Window;
				}

				return _modalHandle ?? base.ModalHandle;
			}
		}

		/// <summary>
		/// Setting true hides the Logout item; setting false shows it again.
		/// </summary>
		public bool IsRunAsUser
		{
			get { return _IsRunAsUser; }
			set
			{
				AdvancedBarButtonItem item = this._miLogout;
				item.Visibility = (_IsRunAsUser = value) ? BarItemVisibility.Never : BarItemVisibility.Always;
			}
		}
		#endregion Public Properties


		#region Events

		/// <summary>
		/// Raised by ExitPerform after the hosting form is closed.
		/// </summary>
		public event MethodInvoker EventExit
		{
			add { Events.AddHandler(_EventExit, value); }
			remove { Events.RemoveHandler(_EventExit, value); }
		}

		public event MethodInvoker EventLogout
		{
			add { Events.AddHandler(_EventLogout, value); }
			remove { Events.RemoveHandler(_EventLogout, value); }
		}

		#endregion Events


		#region IActionListener Members

		/// <summary>
		/// Does nothing unless the collection allows the key, and always returns null. The key's
		/// runtime type picks the branch: module, skin, language pair, or the add-language string.
		/// </summary>
		object IActionListener.ActionPerform(object aKey, object aState)
		{
			if (Actions.IsAllowed(aKey))
			{
				if (aKey is ModuleInfo)
				{
					// Module bars are anchored at the first Tools link, so nothing is shown while
					// Tools has no links.
					if (_miTools.Links.Count == 0)
						return null;

					try
					{
						BarManager.BeginUpdate();
						this.SuspendLayout();

						ModuleInfo moduleInfo = (ModuleInfo) aKey;

						bool isCreation = moduleInfo.Module == null;

						// Module bars can be dragged only outside a browser host, matching the
						// drag borders set in the constructor.
						ModuleBarInfo barInfo = new ModuleBarInfo(BarManager, _barMainMenu, _miTools.Links[0]);
						barInfo.AllowDrag = !MideLia.IsHostedInBrowser;

						// Shows the module in the currently selected tab page, unlike
						// ModuleShowBegin, which takes an index.
						ModuleInfoCollection.ModuleShow(moduleInfo, new ModuleShowInfo(barInfo, _tcMain.SelectedTabPage, moduleInfo.ReadOnly));
						OnModuleChanging(isCreation, moduleInfo.Module);
					}
					finally
					{
						this.ResumeLayout(true);
						BarManager.EndUpdate();
					}
				}
				else if (aKey is SkinStyleKey)
				{
					SkinStyleKey skinKey = (SkinStyleKey)aKey;
					
					SkinPerform((SkinStyle)skinKey.ValueGet());
				}
				else if (aKey is Pair<string, int>)
				{
					Pair<string, int> pair = (Pair<string, int>)aKey;
					switch (pair.First)
					{
						// Stores the report LCID, where -1 means "use interface language", saves
						// the settings and may warn the user.
						case ACTION_REPORT_LANGUAGE:
							AppSettings.BATSharedFileSettings.Instance.ReportLCID = pair.Second;
							AppSettings.BATSharedFileSettings.Instance.Save();

							this.ReportLCIDChangedWarningShow();

							break;
						case ACTION_UI_LANGUAGE:

							// Sets UI culture, thread culture and the framework culture to the
							// same LCID.
							FrameworkBase.FrameworkBaseDefs.CurrentCulture = Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = new CultureInfo(pair.Second);

							// Walks up to the top-most parent so the whole control tree, not just
							// this control, is relocalised.
							Control c = this;
							while (c.Parent != null)
								c = c.Parent;

							FormUtils.LanguageUpdate(c);

							BATSharedFileSettings.Instance.LCID = pair.Second;
							BATSharedFileSettings.Instance.Save();

							break;
					}
				}
				else if ((aKey as string) == ACTION_ADD_NEW_LANGUAGE)
				{
					// The dialog starts with the current report LCID. On OK the chosen LCID is
					// saved, gets a menu button if it has no action yet, and is then checked.
					ChooseLanguageForm languageForm = new ChooseLanguageForm(BATSharedFileSettings.Instance.ReportLCID);

					try
					{
						if (languageForm.ShowDialog(this) == DialogResult.OK)
						{
							Pair<string, int> idObj = new Pair<string, int>(ACTION_REPORT_LANGUAGE, languageForm.SelectedLCID); 

							AppSettings.BATSharedFileSettings.Instance.ReportLCID = idObj.Second;
							AppSettings.BATSharedFileSettings.Instance.Save();

							if (!_Actions.ContainsKey(idObj))
							{
								CultureInfo ci = new CultureInfo(languageForm.SelectedLCID);

								var btn = BarManagerHolder.AdvancedBarButtonItemCreate();

								btn.Caption = ci.EnglishName;
								btn.ButtonStyle = BarButtonStyle.Check;
								btn.GroupIndex = 4;

								// Same separator rule as LanguagesMenuEnsure: the link count after
								// insertion equals 3 only when this is the first concrete report
								// language.
								_miReportLanguage.InsertItem(_miAddLanguage.Links[0], btn).BeginGroup = (_miReportLanguage.ItemLinks.Count == 3);
								
								Actions.Add(new FormsFramework.Common.Actions.Action(idObj, new ActionItemBarItem(btn)));
							}

							Actions.Selected(idObj, true);

							ReportLCIDChangedWarningShow();
						}
					}
					finally
					{
						if (languageForm != null)
							languageForm.Dispose();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Reports read-only whenever the control is disabled.
		/// </summary>
		bool IActionListener.ReadOnly
		{
			get { return !Enabled; }
		}
		#endregion IActionListener Members
	}
}
