/*
 * Supplies localized user-interface text: each parameterless static method maps to one fixed
 * resource key and fetches its text through a single shared ResourceManager. The manager is
 * created on the first lookup from the "BATDesktop.Strings" resources embedded in this class's
 * assembly, and it is reused after that. One static culture, set through SetCulture, is passed to
 * every lookup. While that culture is null, the lookup falls back to the calling thread's current
 * UI culture. Callers need no setup step: any accessor can be called first, and a SetCulture call
 * affects only the lookups made after it.
 */
using System.Globalization;
using System.Resources;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal sealed class LocalizedStrings {
    
    /// <summary>
    /// Cached manager shared by every accessor. It stays null until the first call to
    /// GetResourceManager, so no resources are loaded until some text is actually requested, and it
    /// is never cleared afterwards.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceManager;
    
    /// <summary>
    /// Culture handed to every GetString call in this class. It starts as null, which
    /// ResourceManager treats as the calling thread's CurrentUICulture, so the text follows the UI
    /// culture until SetCulture assigns a specific one.
    /// </summary>
    private static global::System.Globalization.CultureInfo culture;

    /// <summary>
    /// There is no instance state, because every member is static. An object built through this
    /// constructor therefore offers nothing beyond the static accessors.
    /// </summary>
    internal LocalizedStrings() {
    }

    /// <summary>
    /// Returns the shared manager and creates it on first use. Every string accessor below goes
    /// through this method, so it is the single place that decides which resource set the whole
    /// class reads from.
    /// </summary>
    internal static global::System.Resources.ResourceManager GetResourceManager() {
        // The reference comparison against null keeps the check independent of any equality
        // operator. Once the field is set it is never reset, so later calls skip creation and
        // return the cached instance directly.
        if (object.ReferenceEquals(resourceManager, null)) {
            // The base name and the assembly together locate the neutral resources embedded as
            // "BATDesktop.Strings.resources" in this assembly, and culture-specific text is looked
            // up in satellite assemblies next to it. If the resx file or its namespace is renamed,
            // the manifest name changes. Lookups then throw MissingManifestResourceException
            // instead of returning text.
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BATDesktop.Strings", typeof(LocalizedStrings).Assembly);
            // Storing the manager makes every later accessor reuse it, along with the resource
            // sets it has already loaded, instead of building a new manager for each lookup.
            resourceManager = temp;
        }
        return resourceManager;
    }

    /// <summary>
    /// Returns the culture last passed to SetCulture. It is null if SetCulture was never called or
    /// was last called with null, and in that case lookups follow CurrentUICulture.
    /// </summary>
    internal static global::System.Globalization.CultureInfo GetCulture() {
        return culture;
    }

    /// <summary>
    /// Changes the culture for all later lookups in the process, because the field is static and
    /// not per-thread. Text that was already read and assigned to controls is not refreshed, so a
    /// form has to call the accessors again to show the new language. Passing null returns to the
    /// thread's UI culture.
    /// </summary>
    internal static void SetCulture(global::System.Globalization.CultureInfo value) {
        culture = value;
    }

    /// <summary>
    /// Each accessor has the same shape: a fixed key, the shared manager and the current culture.
    /// Resolution walks the culture's parent chain. For example, with culture "de-AT" it tries
    /// "de-AT", then "de", then the neutral resources, and it returns the first match it finds.
    /// </summary>
    internal static string ConnectionFormCancel() {
        // GetString returns null when the key exists in none of those resource sets. A key that is
        // mistyped here or removed from the resx therefore appears as null text at runtime, not as
        // a compile error.
        return GetResourceManager().GetString("ConnectionForm_Cancel", culture);
    }

    /// <summary>
    /// Each method name is its key with the underscores removed and the segments re-cased. For
    /// example, the key "ConnectionForm_Caption" gives ConnectionFormCaption, so the key behind a
    /// call site can be read straight off the method name.
    /// </summary>
    internal static string ConnectionFormCaption() {
        return GetResourceManager().GetString("ConnectionForm_Caption", culture);
    }

    internal static string ConnectionFormConnect() {
        return GetResourceManager().GetString("ConnectionForm_Connect", culture);
    }

    internal static string ConnectionFormDelete() {
        return GetResourceManager().GetString("ConnectionForm_Delete", culture);
    }

    internal static string ConnectionFormEdit() {
        return GetResourceManager().GetString("ConnectionForm_Edit", culture);
    }

    /// <summary>
    /// The key keeps the control-style prefix in lower case ("lblRememberedConnections"), while the
    /// method name capitalizes it. The resx entry must match the key string exactly, because
    /// ResourceManager lookups are case-sensitive unless IgnoreCase is turned on, and nothing here
    /// turns it on.
    /// </summary>
    internal static string ConnectionFormLblRememberedConnections() {
        return GetResourceManager().GetString("ConnectionForm_lblRememberedConnections", culture);
    }

    internal static string ConnectionFormNew() {
        return GetResourceManager().GetString("ConnectionForm_New", culture);
    }

    /// <summary>
    /// The two CubeInfo warning keys differ only by the "_UNS" suffix. They are separate resource
    /// entries, so each translation has to supply both for either one to be localized.
    /// </summary>
    internal static string CubeInfoWarningSqlsp2() {
        return GetResourceManager().GetString("CubeInfo_Warning_SQLSP2", culture);
    }

    internal static string CubeInfoWarningSqlsp2Uns() {
        return GetResourceManager().GetString("CubeInfo_Warning_SQLSP2_UNS", culture);
    }

    /// <summary>
    /// The key spells "CubeInfoXBO_DatabaseASDescription" with upper-case runs, while the method
    /// lower-cases them to Xbo and As. Renaming the method only affects its callers, but changing
    /// the key string also requires the same change in the resx.
    /// </summary>
    internal static string CubeInfoXboDatabaseAsDescription() {
        return GetResourceManager().GetString("CubeInfoXBO_DatabaseASDescription", culture);
    }

    internal static string CubeInfoXboLocalCubeDescription() {
        return GetResourceManager().GetString("CubeInfoXBO_LocalCubeDescription", culture);
    }

    internal static string DiscountWizardCaption() {
        return GetResourceManager().GetString("DiscountWizard_Caption", culture);
    }

    /// <summary>
    /// Enum_* keys put the enum member name after the type name, as in
    /// "Enum_AuthenticationType_atIntegrated". Each member has its own accessor, so text for
    /// another member can only be reached through a new accessor added here in the same shape.
    /// </summary>
    internal static string EnumAuthenticationTypeAtIntegrated() {
        return GetResourceManager().GetString("Enum_AuthenticationType_atIntegrated", culture);
    }

    internal static string EnumAuthenticationTypeAtSpecific() {
        return GetResourceManager().GetString("Enum_AuthenticationType_atSpecific", culture);
    }

    internal static string EnumConnectionTypeCtAs() {
        return GetResourceManager().GetString("Enum_ConnectionType_ctAS", culture);
    }

    internal static string EnumConnectionTypeCtLocalCube() {
        return GetResourceManager().GetString("Enum_ConnectionType_ctLocalCube", culture);
    }

    /// <summary>
    /// The three license-type keys are looked up independently. A translation missing one of them
    /// falls back to the neutral text for that key alone, while the other two still come from the
    /// selected culture.
    /// </summary>
    internal static string EnumLicenseTypeLtDiscount() {
        return GetResourceManager().GetString("Enum_LicenseType_ltDiscount", culture);
    }

    internal static string EnumLicenseTypeLtNormal() {
        return GetResourceManager().GetString("Enum_LicenseType_ltNormal", culture);
    }

    internal static string EnumLicenseTypeLtSerialKey() {
        return GetResourceManager().GetString("Enum_LicenseType_ltSerialKey", culture);
    }

    /// <summary>
    /// The text is returned exactly as stored. No accessor here takes arguments, so if an entry
    /// contains composite-format placeholders, the caller has to fill them, and a translation must
    /// keep the same placeholder indexes.
    /// </summary>
    internal static string ErrorWhileClosingApplicationMessage() {
        return GetResourceManager().GetString("ErrorWhileClosingApplication_Message", culture);
    }

    internal static string LicenseMessageBoxActivationSuccess() {
        return GetResourceManager().GetString("LicenseMessageBox_Activation_Success", culture);
    }

    internal static string LicenseMessageBoxBtnClose() {
        return GetResourceManager().GetString("LicenseMessageBox_btnClose", culture);
    }

    /// <summary>
    /// This entry is read like every other one, with the current culture and no arguments. Any
    /// substitution into the "Template" text happens wherever the returned string is used.
    /// </summary>
    internal static string LicenseMessageBoxBtnCloseTemplate() {
        return GetResourceManager().GetString("LicenseMessageBox_btnCloseTemplate", culture);
    }

    internal static string LicenseMessageBoxBtnOk() {
        return GetResourceManager().GetString("LicenseMessageBox_btnOk", culture);
    }

    internal static string LicenseMessageBoxLblDiscountInfo() {
        return GetResourceManager().GetString("LicenseMessageBox_lblDiscountInfo", culture);
    }

    internal static string LicenseMessageBoxText() {
        return GetResourceManager().GetString("LicenseMessageBox_Text", culture);
    }

    /// <summary>
    /// The LocalCubeOpenForm keys form one group read through the same manager and culture as the
    /// rest, so switching the culture changes this form's text on its next lookup, together with
    /// every other form's.
    /// </summary>
    internal static string LocalCubeOpenFormMessageNoCube() {
        return GetResourceManager().GetString("LocalCubeOpenForm_Message_NoCube", culture);
    }

    internal static string LocalCubeOpenFormText() {
        return GetResourceManager().GetString("LocalCubeOpenForm_Text", culture);
    }

    internal static string LocalCubeOpenFormXmlActionCancel() {
        return GetResourceManager().GetString("LocalCubeOpenForm_XML_Action_Cancel", culture);
    }

    internal static string LocalCubeOpenFormXmlActionOk() {
        return GetResourceManager().GetString("LocalCubeOpenForm_XML_Action_OK", culture);
    }

    /// <summary>
    /// These grid column headers repeat the suffixes of the Step3_XML_GridColumn_* keys, but they
    /// are separate entries. The two grids can therefore be given different wording without
    /// affecting each other.
    /// </summary>
    internal static string LocalCubeOpenFormXmlGridColumnDescription() {
        return GetResourceManager().GetString("LocalCubeOpenForm_XML_GridColumn_Description", culture);
    }

    internal static string LocalCubeOpenFormXmlGridColumnLastDataUpdate() {
        return GetResourceManager().GetString("LocalCubeOpenForm_XML_GridColumn_LastDataUpdate", culture);
    }

    internal static string LocalCubeOpenFormXmlGridColumnName() {
        return GetResourceManager().GetString("LocalCubeOpenForm_XML_GridColumn_Name", culture);
    }

    internal static string LocalCubeOpenFormXmlGridColumnType() {
        return GetResourceManager().GetString("LocalCubeOpenForm_XML_GridColumn_Type", culture);
    }

    /// <summary>
    /// The LogsUploadForm keys mix button captions (Button_*), labels (lbl*) and tab pages (tp*).
    /// Only the prefix groups them, and each one is still an independent lookup.
    /// </summary>
    internal static string LogsUploadFormButtonCancel() {
        return GetResourceManager().GetString("LogsUploadForm_Button_Cancel", culture);
    }

    internal static string LogsUploadFormButtonErrorMailing() {
        return GetResourceManager().GetString("LogsUploadForm_Button_ErrorMailing", culture);
    }

    internal static string LogsUploadFormButtonErrorUploading() {
        return GetResourceManager().GetString("LogsUploadForm_Button_ErrorUploading", culture);
    }

    internal static string LogsUploadFormButtonSelectAll() {
        return GetResourceManager().GetString("LogsUploadForm_Button_SelectAll", culture);
    }

    internal static string LogsUploadFormButtonSelectNone() {
        return GetResourceManager().GetString("LogsUploadForm_Button_SelectNone", culture);
    }

    internal static string LogsUploadFormButtonUpload() {
        return GetResourceManager().GetString("LogsUploadForm_Button_Upload", culture);
    }

    internal static string LogsUploadFormButtonView() {
        return GetResourceManager().GetString("LogsUploadForm_Button_View", culture);
    }

    /// <summary>
    /// The form caption is fetched like any label. A window title set from it keeps the language
    /// that was active when it was read.
    /// </summary>
    internal static string LogsUploadFormCaption() {
        return GetResourceManager().GetString("LogsUploadForm_Caption", culture);
    }

    internal static string LogsUploadFormErrorView() {
        return GetResourceManager().GetString("LogsUploadForm_ErrorView", culture);
    }

    internal static string LogsUploadFormLblAttachments() {
        return GetResourceManager().GetString("LogsUploadForm_lblAttachments", culture);
    }

    internal static string LogsUploadFormLblEmail() {
        return GetResourceManager().GetString("LogsUploadForm_lblEmail", culture);
    }

    internal static string LogsUploadFormLblErrorMessage() {
        return GetResourceManager().GetString("LogsUploadForm_lblErrorMessage", culture);
    }

    internal static string LogsUploadFormLblName() {
        return GetResourceManager().GetString("LogsUploadForm_lblName", culture);
    }

    internal static string LogsUploadFormLblPhone() {
        return GetResourceManager().GetString("LogsUploadForm_lblPhone", culture);
    }

    internal static string LogsUploadFormLblTellUs() {
        return GetResourceManager().GetString("LogsUploadForm_lblTellUs", culture);
    }

    internal static string LogsUploadFormLblWarranty() {
        return GetResourceManager().GetString("LogsUploadForm_lblWarranty", culture);
    }

    internal static string LogsUploadFormTpAttachments() {
        return GetResourceManager().GetString("LogsUploadForm_tpAttachments", culture);
    }

    internal static string LogsUploadFormTpDetails() {
        return GetResourceManager().GetString("LogsUploadForm_tpDetails", culture);
    }

    /// <summary>
    /// The MainForm_Menu_* keys nest by segment, for example "MainForm_Menu_Help" and
    /// "MainForm_Menu_Help_UpdateCheck". The nesting exists only in the key text, because each
    /// accessor performs one flat lookup.
    /// </summary>
    internal static string MainFormMenuAbout() {
        return GetResourceManager().GetString("MainForm_Menu_About", culture);
    }

    internal static string MainFormMenuHelp() {
        return GetResourceManager().GetString("MainForm_Menu_Help", culture);
    }

    /// <summary>
    /// The method name follows the key "MainForm_Menu_Help_Registrate" as it stands. Any rename has
    /// to keep the key string in step with the resx.
    /// </summary>
    internal static string MainFormMenuHelpRegistrate() {
        return GetResourceManager().GetString("MainForm_Menu_Help_Registrate", culture);
    }

    internal static string MainFormMenuHelpUpdateCheck() {
        return GetResourceManager().GetString("MainForm_Menu_Help_UpdateCheck", culture);
    }

    internal static string MainFormMenuTools() {
        return GetResourceManager().GetString("MainForm_Menu_Tools", culture);
    }

    internal static string MainFormMenuToolsLanguage() {
        return GetResourceManager().GetString("MainForm_Menu_Tools_Language", culture);
    }

    internal static string MainFormMenuToolsOptions() {
        return GetResourceManager().GetString("MainForm_Menu_Tools_Options", culture);
    }

    internal static string MainFormMenuToolsSkins() {
        return GetResourceManager().GetString("MainForm_Menu_Tools_Skins", culture);
    }

    internal static string MainFormMenuWorkbook() {
        return GetResourceManager().GetString("MainForm_Menu_Workbook", culture);
    }

    internal static string MainFormMenuWorkbookChangeConnection() {
        return GetResourceManager().GetString("MainForm_Menu_Workbook_ChangeConnection", culture);
    }

    internal static string MainFormMenuWorkbookClose() {
        return GetResourceManager().GetString("MainForm_Menu_Workbook_Close", culture);
    }

    internal static string MainFormMenuWorkbookConnect() {
        return GetResourceManager().GetString("MainForm_Menu_Workbook_Connect", culture);
    }

    internal static string MainFormMenuWorkbookExit() {
        return GetResourceManager().GetString("MainForm_Menu_Workbook_Exit", culture);
    }

    internal static string MainFormMenuWorkbookOpen() {
        return GetResourceManager().GetString("MainForm_Menu_Workbook_Open", culture);
    }

    internal static string MainFormMenuWorkbookSave() {
        return GetResourceManager().GetString("MainForm_Menu_Workbook_Save", culture);
    }

    internal static string MainFormMenuWorkbookSaveAs() {
        return GetResourceManager().GetString("MainForm_Menu_Workbook_SaveAs", culture);
    }

    /// <summary>
    /// The MainForm_Message_* keys and the MainForm_MSG_* keys further down are two separate
    /// prefixes. They differ only in naming, since both are read the same way.
    /// </summary>
    internal static string MainFormMessageCannotStartInstaller() {
        return GetResourceManager().GetString("MainForm_Message_CannotStartInstaller", culture);
    }

    internal static string MainFormMessageFileNotExists() {
        return GetResourceManager().GetString("MainForm_Message_FileNotExists", culture);
    }

    internal static string MainFormMessageNewVersionAvailable() {
        return GetResourceManager().GetString("MainForm_Message_NewVersionAvailable", culture);
    }

    internal static string MainFormMessageOnlyOneInstanceAllowed() {
        return GetResourceManager().GetString("MainForm_Message_OnlyOneInstanceAllowed", culture);
    }

    internal static string MainFormMessageRegisteredCopy() {
        return GetResourceManager().GetString("MainForm_Message_RegisteredCopy", culture);
    }

    internal static string MainFormMessageUpToDateVersion() {
        return GetResourceManager().GetString("MainForm_Message_UpToDateVersion", culture);
    }

    /// <summary>
    /// The upper-case key "MainForm_MSG_BAD_LCID" becomes MainFormMsgBadLcid. Only the string
    /// literal has to match the resx entry exactly.
    /// </summary>
    internal static string MainFormMsgBadLcid() {
        return GetResourceManager().GetString("MainForm_MSG_BAD_LCID", culture);
    }

    internal static string MainFormMsgCubeAccessError() {
        return GetResourceManager().GetString("MainForm_MSG_CubeAccessError", culture);
    }

    internal static string MainFormMsgCubeAccessErrorQuestion() {
        return GetResourceManager().GetString("MainForm_MSG_CubeAccessError_Question", culture);
    }

    /// <summary>
    /// The "_QuestionLC" key is a separate entry from "_Question". The two are fetched
    /// independently, so each needs its own translation.
    /// </summary>
    internal static string MainFormMsgCubeAccessErrorQuestionLc() {
        return GetResourceManager().GetString("MainForm_MSG_CubeAccessError_QuestionLC", culture);
    }

    internal static string MainFormMsgLocViewerRestriction() {
        return GetResourceManager().GetString("MainForm_MSG_LOC_VIEWER_Restriction", culture);
    }

    internal static string MainFormNewWorkBookCaption() {
        return GetResourceManager().GetString("MainForm_NewWorkBookCaption", culture);
    }

    /// <summary>
    /// The status-bar keys each return one fragment of text. Joining them with values such as
    /// server or cube names is left to the caller, because these accessors take no input.
    /// </summary>
    internal static string MainFormStatusBarCube() {
        return GetResourceManager().GetString("MainForm_StatusBar_Cube", culture);
    }

    internal static string MainFormStatusBarDataBase() {
        return GetResourceManager().GetString("MainForm_StatusBar_DataBase", culture);
    }

    internal static string MainFormStatusBarLocalCube() {
        return GetResourceManager().GetString("MainForm_StatusBar_LocalCube", culture);
    }

    internal static string MainFormStatusBarLocalCubeVersion() {
        return GetResourceManager().GetString("MainForm_StatusBar_LocalCubeVersion", culture);
    }

    internal static string MainFormStatusBarServer() {
        return GetResourceManager().GetString("MainForm_StatusBar_Server", culture);
    }

    internal static string MainFormStatusBarServerVersion() {
        return GetResourceManager().GetString("MainForm_StatusBar_ServerVersion", culture);
    }

    internal static string MainFormToolBarStyle() {
        return GetResourceManager().GetString("MainForm_ToolBar_Style", culture);
    }

    internal static string MainFormToolBoxWorkbookConnect() {
        return GetResourceManager().GetString("MainForm_ToolBox_Workbook_Connect", culture);
    }

    internal static string MainFormToolBoxWorkbookOpen() {
        return GetResourceManager().GetString("MainForm_ToolBox_Workbook_Open", culture);
    }

    internal static string MainFormToolBoxWorkbookSave() {
        return GetResourceManager().GetString("MainForm_ToolBox_Workbook_Save", culture);
    }

    internal static string MainFormWorkbookCloseWarning() {
        return GetResourceManager().GetString("MainForm_Workbook_CloseWarning", culture);
    }

    /// <summary>
    /// Two filter entries exist: "FileDialog_Filter" and "OpenFileDialog_Filter". Each is passed
    /// through unchanged, so translators must keep whatever structure the dialog using it expects.
    /// </summary>
    internal static string MainFormWorkbookFileDialogFilter() {
        return GetResourceManager().GetString("MainForm_Workbook_FileDialog_Filter", culture);
    }

    internal static string MainFormWorkbookOpenBadFileGeneral() {
        return GetResourceManager().GetString("MainForm_Workbook_Open_BadFile_General", culture);
    }

    internal static string MainFormWorkbookOpenFileDialogFilter() {
        return GetResourceManager().GetString("MainForm_Workbook_OpenFileDialog_Filter", culture);
    }

    /// <summary>
    /// The PasswordVerifyForm keys follow the same form-then-control pattern.
    /// "PasswordVerifyForm_Text" is the form's own text, as opposed to the lbl* and chk* control
    /// entries.
    /// </summary>
    internal static string PasswordVerifyFormCancel() {
        return GetResourceManager().GetString("PasswordVerifyForm_Cancel", culture);
    }

    internal static string PasswordVerifyFormChkSavePassword() {
        return GetResourceManager().GetString("PasswordVerifyForm_chkSavePassword", culture);
    }

    internal static string PasswordVerifyFormLblLogin() {
        return GetResourceManager().GetString("PasswordVerifyForm_lblLogin", culture);
    }

    internal static string PasswordVerifyFormLblPassword() {
        return GetResourceManager().GetString("PasswordVerifyForm_lblPassword", culture);
    }

    internal static string PasswordVerifyFormLblTitle() {
        return GetResourceManager().GetString("PasswordVerifyForm_lblTitle", culture);
    }

    internal static string PasswordVerifyFormOk() {
        return GetResourceManager().GetString("PasswordVerifyForm_Ok", culture);
    }

    internal static string PasswordVerifyFormText() {
        return GetResourceManager().GetString("PasswordVerifyForm_Text", culture);
    }

    internal static string SettingsFormCancel() {
        return GetResourceManager().GetString("SettingsForm_Cancel", culture);
    }

    /// <summary>
    /// The settings labels carry a "_Text" suffix in both the key and the method name, unlike most
    /// of the other form labels. The suffix is part of the key and has to be kept.
    /// </summary>
    internal static string SettingsFormLblAutoUpdatesText() {
        return GetResourceManager().GetString("SettingsForm_lblAutoUpdates_Text", culture);
    }

    internal static string SettingsFormLblDrillthroughMaxRowsText() {
        return GetResourceManager().GetString("SettingsForm_lblDrillthroughMaxRows_Text", culture);
    }

    internal static string SettingsFormOk() {
        return GetResourceManager().GetString("SettingsForm_Ok", culture);
    }

    internal static string SettingsFormText() {
        return GetResourceManager().GetString("SettingsForm_Text", culture);
    }

    /// <summary>
    /// The Step3 grid column keys parallel the LocalCubeOpenForm_XML_GridColumn_* set. They are
    /// distinct entries and can be translated separately.
    /// </summary>
    internal static string Step3XmlGridColumnDescription() {
        return GetResourceManager().GetString("Step3_XML_GridColumn_Description", culture);
    }

    internal static string Step3XmlGridColumnLastDataUpdate() {
        return GetResourceManager().GetString("Step3_XML_GridColumn_LastDataUpdate", culture);
    }

    internal static string Step3XmlGridColumnName() {
        return GetResourceManager().GetString("Step3_XML_GridColumn_Name", culture);
    }

    internal static string Step3XmlGridColumnType() {
        return GetResourceManager().GetString("Step3_XML_GridColumn_Type", culture);
    }

    /// <summary>
    /// The UpdatesForm entries come in major/minor pairs, each with its own button, caption and
    /// text key. A translation has to supply every entry on its own for that culture to be used.
    /// </summary>
    internal static string UpdatesFormBtnClose() {
        return GetResourceManager().GetString("UpdatesForm_btnClose", culture);
    }

    internal static string UpdatesFormBtnMajorUpdate() {
        return GetResourceManager().GetString("UpdatesForm_btnMajorUpdate", culture);
    }

    internal static string UpdatesFormBtnMinorUpdate() {
        return GetResourceManager().GetString("UpdatesForm_btnMinorUpdate", culture);
    }

    internal static string UpdatesFormLblMajorUpdateCaption() {
        return GetResourceManager().GetString("UpdatesForm_lblMajorUpdateCaption", culture);
    }

    internal static string UpdatesFormLblMajorUpdateText() {
        return GetResourceManager().GetString("UpdatesForm_lblMajorUpdateText", culture);
    }

    internal static string UpdatesFormLblMinorUpdateCaption() {
        return GetResourceManager().GetString("UpdatesForm_lblMinorUpdateCaption", culture);
    }

    internal static string UpdatesFormLblMinorUpdateText() {
        return GetResourceManager().GetString("UpdatesForm_lblMinorUpdateText", culture);
    }

    internal static string UpdatesFormText() {
        return GetResourceManager().GetString("UpdatesForm_Text", culture);
    }

    /// <summary>
    /// The Wizard_Connect_* keys are grouped by step number, Step1 through Step4. The step appears
    /// only in the key and method names, and each entry is still looked up independently.
    /// </summary>
    internal static string WizardConnectCaption() {
        return GetResourceManager().GetString("Wizard_Connect_Caption", culture);
    }

    internal static string WizardConnectStep1Description() {
        return GetResourceManager().GetString("Wizard_Connect_Step1_Description", culture);
    }

    internal static string WizardConnectStep1LblConnectionTypeText() {
        return GetResourceManager().GetString("Wizard_Connect_Step1_lblConnectionType_Text", culture);
    }

    internal static string WizardConnectStep1Title() {
        return GetResourceManager().GetString("Wizard_Connect_Step1_Title", culture);
    }

    internal static string WizardConnectStep2BtnTestConnectionText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_btnTestConnection_Text", culture);
    }

    internal static string WizardConnectStep2ChkLcPassword() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_chkLCPassword", culture);
    }

    internal static string WizardConnectStep2ChkSavePassword() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_chkSavePassword", culture);
    }

    internal static string WizardConnectStep2Description() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Description", culture);
    }

    /// <summary>
    /// The Step2 error keys each return one complete message. Choosing which error applies is up to
    /// the caller, since this class only returns text.
    /// </summary>
    internal static string WizardConnectStep2ErrorBadAdditionalParams() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_BadAdditionalParams", culture);
    }

    internal static string WizardConnectStep2ErrorBadFileExtension() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_BadFileExtension", culture);
    }

    internal static string WizardConnectStep2ErrorCubeCannotConnect() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_CubeCannotConnect", culture);
    }

    /// <summary>
    /// The key is spelled "DublicateInAdditionalParams" and must stay exactly that way in both
    /// places. Correcting the spelling here alone would make the lookup return null.
    /// </summary>
    internal static string WizardConnectStep2ErrorDublicateInAdditionalParams() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_DublicateInAdditionalParams", culture);
    }

    internal static string WizardConnectStep2ErrorFileCanRemoveReadOnly() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_FileCanRemoveReadOnly", culture);
    }

    internal static string WizardConnectStep2ErrorFileNotExists() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_FileNotExists", culture);
    }

    internal static string WizardConnectStep2ErrorFileReadOnly() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_FileReadOnly", culture);
    }

    internal static string WizardConnectStep2ErrorFileSecurity() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_FileSecurity", culture);
    }

    internal static string WizardConnectStep2ErrorServerEmpty() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_ServerEmpty", culture);
    }

    internal static string WizardConnectStep2ErrorServerNotValid() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Error_ServerNotValid", culture);
    }

    /// <summary>
    /// This file-picker filter is another pass-through string and is not validated here. A
    /// malformed translation only shows up when the dialog uses it.
    /// </summary>
    internal static string WizardConnectStep2FpFilePathFilter() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_fpFilePath_Filter", culture);
    }

    internal static string WizardConnectStep2LblAdditionalParamsText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblAdditionalParams_Text", culture);
    }

    internal static string WizardConnectStep2LblAuthenticationText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblAuthentication_Text", culture);
    }

    internal static string WizardConnectStep2LblCubeText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblCube_Text", culture);
    }

    internal static string WizardConnectStep2LblDatabaseText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblDatabase_Text", culture);
    }

    internal static string WizardConnectStep2LblFilePathText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblFilePath_Text", culture);
    }

    /// <summary>
    /// The key segment "lblLCID_Text" becomes LblLcidText in the method name. As elsewhere, only
    /// the quoted key is matched against the resources.
    /// </summary>
    internal static string WizardConnectStep2LblLcidText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblLCID_Text", culture);
    }

    internal static string WizardConnectStep2LblLoginText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblLogin_Text", culture);
    }

    internal static string WizardConnectStep2LblMunsText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblMUNS_Text", culture);
    }

    internal static string WizardConnectStep2LblPasswordText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblPassword_Text", culture);
    }

    internal static string WizardConnectStep2LblServerText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblServer_Text", culture);
    }

    internal static string WizardConnectStep2LblServerVersionText() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_lblServerVersion_Text", culture);
    }

    /// <summary>
    /// The success and failure messages for a connection test are separate entries. Both are read
    /// with the culture that is active at the moment the result is reported.
    /// </summary>
    internal static string WizardConnectStep2MsgConnectionFailed() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_MSG_ConnectionFailed", culture);
    }

    internal static string WizardConnectStep2MsgConnectionSuccess() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_MSG_ConnectionSuccess", culture);
    }

    internal static string WizardConnectStep2Title() {
        return GetResourceManager().GetString("Wizard_Connect_Step2_Title", culture);
    }

    internal static string WizardConnectStep3Description() {
        return GetResourceManager().GetString("Wizard_Connect_Step3_Description", culture);
    }

    internal static string WizardConnectStep3MessageNoCube() {
        return GetResourceManager().GetString("Wizard_Connect_Step3_Message_NoCube", culture);
    }

    internal static string WizardConnectStep3Title() {
        return GetResourceManager().GetString("Wizard_Connect_Step3_Title", culture);
    }

    internal static string WizardConnectStep4ChkRememberCubeInfo() {
        return GetResourceManager().GetString("Wizard_Connect_Step4_chkRememberCubeInfo", culture);
    }

    internal static string WizardConnectStep4Description() {
        return GetResourceManager().GetString("Wizard_Connect_Step4_Description", culture);
    }

    internal static string WizardConnectStep4Overwrite() {
        return GetResourceManager().GetString("Wizard_Connect_Step4_Overwrite", culture);
    }

    internal static string WizardConnectStep4Title() {
        return GetResourceManager().GetString("Wizard_Connect_Step4_Title", culture);
    }

    /// <summary>
    /// The Wizard_Discount_* keys cover the steps of a separate wizard but share the same manager
    /// and culture field as every other group in this class.
    /// </summary>
    internal static string WizardDiscountBadMailAddress() {
        return GetResourceManager().GetString("Wizard_Discount_BadMailAddress", culture);
    }

    internal static string WizardDiscountLblEmail() {
        return GetResourceManager().GetString("Wizard_Discount_lblEmail", culture);
    }

    internal static string WizardDiscountLblName() {
        return GetResourceManager().GetString("Wizard_Discount_lblName", culture);
    }

    /// <summary>
    /// "MailAddressShouldDiffer" and "MailAddressShouldDifferYourMail" are two different entries.
    /// The longer key is not derived from the shorter one, so each needs its own text.
    /// </summary>
    internal static string WizardDiscountMailAddressShouldDiffer() {
        return GetResourceManager().GetString("Wizard_Discount_MailAddressShouldDiffer", culture);
    }

    internal static string WizardDiscountMailAddressShouldDifferYourMail() {
        return GetResourceManager().GetString("Wizard_Discount_MailAddressShouldDifferYourMail", culture);
    }

    internal static string WizardDiscountStepContactsInfoDescription() {
        return GetResourceManager().GetString("Wizard_Discount_StepContactsInfo_Description", culture);
    }

    internal static string WizardDiscountStepContactsInfoLblContact1() {
        return GetResourceManager().GetString("Wizard_Discount_StepContactsInfo_lblContact1", culture);
    }

    internal static string WizardDiscountStepContactsInfoLblContact2() {
        return GetResourceManager().GetString("Wizard_Discount_StepContactsInfo_lblContact2", culture);
    }

    internal static string WizardDiscountStepContactsInfoLblContact3() {
        return GetResourceManager().GetString("Wizard_Discount_StepContactsInfo_lblContact3", culture);
    }

    internal static string WizardDiscountStepContactsInfoText() {
        return GetResourceManager().GetString("Wizard_Discount_StepContactsInfo_Text", culture);
    }

    internal static string WizardDiscountStepLinkBtnCopyToClipboardText() {
        return GetResourceManager().GetString("Wizard_Discount_StepLink_btnCopyToClipboard_Text", culture);
    }

    internal static string WizardDiscountStepLinkBtnRefreshText() {
        return GetResourceManager().GetString("Wizard_Discount_StepLink_btnRefresh_Text", culture);
    }

    internal static string WizardDiscountStepLinkDescription() {
        return GetResourceManager().GetString("Wizard_Discount_StepLink_Description", culture);
    }

    internal static string WizardDiscountStepLinkLblCaptionText() {
        return GetResourceManager().GetString("Wizard_Discount_StepLink_lblCaption_Text", culture);
    }

    internal static string WizardDiscountStepLinkText() {
        return GetResourceManager().GetString("Wizard_Discount_StepLink_Text", culture);
    }

    internal static string WizardDiscountStepMailMessageDescription() {
        return GetResourceManager().GetString("Wizard_Discount_StepMailMessage_Description", culture);
    }

    internal static string WizardDiscountStepMailMessageFinishButton() {
        return GetResourceManager().GetString("Wizard_Discount_StepMailMessage_FinishButton", culture);
    }

    /// <summary>
    /// The mail subject is localized like any label, so it comes out in whatever culture is active
    /// when this accessor is called.
    /// </summary>
    internal static string WizardDiscountStepMailMessageLicenseMailMessageSubject() {
        return GetResourceManager().GetString("Wizard_Discount_StepMailMessage_LicenseMailMessage_Subject", culture);
    }

    internal static string WizardDiscountStepMailMessageSentFailed() {
        return GetResourceManager().GetString("Wizard_Discount_StepMailMessage_SentFailed", culture);
    }

    internal static string WizardDiscountStepMailMessageText() {
        return GetResourceManager().GetString("Wizard_Discount_StepMailMessage_Text", culture);
    }

    internal static string WizardDiscountStepPersonalInfoDescription() {
        return GetResourceManager().GetString("Wizard_Discount_StepPersonalInfo_Description", culture);
    }

    internal static string WizardDiscountStepPersonalInfoText() {
        return GetResourceManager().GetString("Wizard_Discount_StepPersonalInfo_Text", culture);
    }

    /// <summary>
    /// The WorkingForm keys close the set. Like every accessor above, they read the shared static
    /// culture on each call, so their result can change after a SetCulture call between two
    /// lookups.
    /// </summary>
    internal static string WorkingFormContactEmailValidate() {
        return GetResourceManager().GetString("WorkingForm_ContactEmailValidate", culture);
    }

    internal static string WorkingFormEmailValidate() {
        return GetResourceManager().GetString("WorkingForm_EmailValidate", culture);
    }

    internal static string WorkingFormOpenWorkbook() {
        return GetResourceManager().GetString("WorkingForm_OpenWorkbook", culture);
    }

    /// <summary>
    /// The last accessor follows the same pattern. Adding a new string means adding the resx entry
    /// and another method of this shape, with a key literal that matches exactly.
    /// </summary>
    internal static string WorkingFormTestConnection() {
        return GetResourceManager().GetString("WorkingForm_TestConnection", culture);
    }
}
