/*
 * Shows a dialog for defining a named calculated set: the user picks a hierarchy and then chooses
 * members in an embedded member selector control. The constructor stores the OLAP metadata
 * collections, loads the action-panel buttons for either a new or an existing set, and initializes
 * the selector with the requested hierarchy or, if none is given, the first one. When the
 * hierarchy changes, the selector is reloaded with the same shared configuration node. Save checks
 * the required fields, the selector's state, a test MDX run and name uniqueness, in that order,
 * before closing with OK. Afterwards the result is read through Configuration, SetName, Hierarchy
 * and Back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Controls;
using FrameworkBase.Utils;
using FormsFramework;
using FormsFramework.Common;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms;
using OlapFramework.AdomdClient;
using OlapFramework.Exceptions;
using OlapFramework;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using LorsaZo.Olap.Selector;
using LorsaZo.EventArguments;
using LorsaZo.Olap.Designer;

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
   public class SetMemberSelectorForm : AdvancedForm
   {
      readonly OlapSetCollectionBase fAllSets;
      readonly SelectorCalculatedMemberCollection fCalculatedMembers;
      readonly OlapDimensionCollectionBase fDimensions;
      readonly string fID;

      readonly OlapMeasureCollectionBase fMeasures;
      /// <summary>
      /// Created on first use by GetMemberSelectorConfiguration, then the same node is passed to
      /// every selector DataInit call.
      /// </summary>
      XmlNode fMemberSelectorConfiguration;
      readonly DesignerPropertyCollection fProperties;
      readonly OlapSetType fSetType;
      readonly string fUniqueID;
      bool fViewOnly;
      IContainer components;

      ActionPanel apMain;
      AdvancedLabel lblMemberName;
      AdvancedTextEdit txtMemberName;
      AdvancedLabel lblHierarchy;
      OlapFormsFramework.Windows.Forms.OlapEdit oeHierarchy;
      MemberSelectorUC ucMemberSelector;
      /// <summary>
      /// Set to true only by the Back button and to false by Cancel; Save leaves it unchanged.
      /// </summary>
      bool fBack;

      public SetMemberSelectorForm(OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures,
         SelectorCalculatedMemberCollection aCalculatedMembers, DesignerPropertyCollection aProperties,
         OlapSetCollectionBase aAllSets, string aUniqueID, string aID, string aHierarchy, OlapSetType aSetType,
         XmlNode aXmlConfiguration, bool aIsNew)
      {
         fDimensions = aDimensions;
         fMeasures = aMeasures;
         fCalculatedMembers = aCalculatedMembers;
         fProperties = aProperties;
         fAllSets = aAllSets;
         fUniqueID = aUniqueID;
         fID = aID;
         fSetType = aSetType;

         InitializeComponent();

         SuspendLayout();
         try
         {
            txtMemberName.Text = StringGet("Common_SetNameDefault");
            Text = StringGet("SetMemberSelectorForm_FormSetCaption_Text");

            MandatoryControlsPrepare(new Control[] { txtMemberName, oeHierarchy });

            // The button layout resource depends on aIsNew, so new and edited sets get different
            // action sets.
            apMain.ConfigurationFile = "Windows.Forms.CalculatedMembers.Config." + (aIsNew ? "CalculatedMemberButtonsNew.xml" : "CalculatedMemberButtonsEdit.xml");
            apMain.ResourceAssembly = ResourceAssembly;
            apMain.DataBind();
            // The Next action starts disabled, and nothing in this class enables it again.
            apMain.Actions.Enable("Next", false);
         }
         finally
         {
            ResumeLayout(true);
         }

         oeHierarchy.DataInit(aDimensions, OlapEditMode.oemHierarchies);

         if (aDimensions.Count > 0)
         {
            OlapHierarchyObjectBase selectedHierarchy = null;

            // When a hierarchy ID is given, every dimension's hierarchies are searched; if none
            // matches, selectedHierarchy stays null and the selector is not initialized.
            if (!string.IsNullOrEmpty(aHierarchy))
            {
               foreach (OlapDimensionObjectBase olapDimension in aDimensions.Values)
               {
                  foreach (OlapHierarchyObjectBase olapHierarchy in olapDimension.Children.Values)
                  {
                     if (olapHierarchy.ID == aHierarchy)
                     {
                        selectedHierarchy = olapHierarchy;
                        break;
                     }
                  }
               }
            }
            else
            {
               // With no ID given, the first hierarchy of the first dimension is used, which
               // requires that dimension to have at least one child.
               selectedHierarchy = (OlapHierarchyObjectBase)aDimensions[0].Children[0];
            }

            if (selectedHierarchy != null)
            {
               ucMemberSelector.Initialize(true, false, false, true);
               ucMemberSelector.DataInit(selectedHierarchy, GetMemberSelectorConfiguration(), aXmlConfiguration, aDimensions, aMeasures,
                  aCalculatedMembers, aProperties, false, false, false, null);

               // The handler is detached while the selection is set, so that
               // OeHierarchyEditValueChanged does not run DataInit again with a null configuration
               // and discard aXmlConfiguration.
               oeHierarchy.EditValueChanged -= OeHierarchyEditValueChanged;
               oeHierarchy.SelectedItem = selectedHierarchy;
               oeHierarchy.EditValueChanged += OeHierarchyEditValueChanged;
            }
         }

         // These are read only after DataBind, once the action panel has created its buttons.
         AcceptButton = apMain.AcceptButton;
         CancelButton = apMain.CancelButton;
      }

      /// <summary>
      /// Reloads the selector for the newly chosen hierarchy, passing null instead of saved XML so
      /// no earlier member selection is restored.
      /// </summary>
      void OeHierarchyEditValueChanged(object sender, EventArgs e)
      {
         OlapHierarchyObjectBase olapHierarchy = oeHierarchy.SelectedItem as OlapHierarchyObjectBase;
         if (olapHierarchy != null)
         {
            ucMemberSelector.DataInit(olapHierarchy, GetMemberSelectorConfiguration(), null, fDimensions,
               fMeasures, fCalculatedMembers, fProperties, false, false, false, null);
         }
      }

      /// <summary>
      /// Returns true only when the ID differs from this set's own fID and SetExists finds it, so
      /// an edited set that keeps its ID is not counted as a duplicate.
      /// </summary>
      bool ExistsCalculatedSet(string aSetID)
      {
         return fID != aSetID && CalculatedMemberUtils.SetExists(this, fAllSets, fUniqueID, aSetID, fSetType);
      }

      /// <summary>
      /// Runs a test query for the set; an MDX exception is reported in a message box and gives
      /// false, while any other exception propagates to the caller.
      /// </summary>
      bool IsCalculatedSetMdxValid(string aSetID)
      {
         try
         {
            MDXExecuter.Instance.TestForCalculatedSet(fAllSets, aSetID, Configuration, null);
            return true;
         }
         catch (ExceptionOlapMDXBase ex)
         {
            // Searches the exception chain for either kind of server error to get a more specific
            // message.
            Exception innerException = ExceptionUtils.InnerAnyOfFind(ex, typeof(AdomdErrorResponseException), typeof(ExceptionASReturnedErrorsInMDDataSet));
            if (innerException != null)
            {
               string errorText = null;

               if (innerException is AdomdErrorResponseException)
               {
                  errorText = innerException.Message;
               }
               else if (innerException is ExceptionASReturnedErrorsInMDDataSet)
               {
                  ExceptionASReturnedErrorsInMDDataSet doEx = (ExceptionASReturnedErrorsInMDDataSet)innerException;
                  // Uses the collected error texts when the list is non-empty, otherwise the
                  // exception message.
                  errorText = doEx.Errors != null && doEx.Errors.Count > 0 ? doEx.ErrorsTextGet() : doEx.Message;
               }

               AdvancedMessageBox.Show(this, new[] { StringGet("Common_MSG_ExceptionMDXExecution_Set"), errorText }, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
               AdvancedMessageBox.Show(this, StringGet("Common_MSG_ExceptionMDXExecution_Set"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
         }
      }

      void UcMemberSelectorEventAcceptButtonChange(object sender, EventArgsAcceptButtonChange e)
      {
         // The selector can take over the default button for a while; when Apply is false, the
         // action panel's button becomes the default again.
         AcceptButton = e.Apply ? e.AcceptButton : apMain.AcceptButton;
      }

      void UcMemberSelectorEventSaveEnable(object sender, EventArgsSaveEnable e)
      {
         apMain.Actions.Enable(FixedCommand.Save, e.SaveEnable);
      }

      XmlNode GetMemberSelectorConfiguration()
      {
         // Creates a detached "root" element once and returns the same cached node on later calls.
         return fMemberSelectorConfiguration ?? (fMemberSelectorConfiguration = ((new XmlDocument()).CreateElement("root")));
      }

      protected override void OnLocationChanged(EventArgs aEventArgs)
      {
         base.OnLocationChanged(aEventArgs);

         Rectangle workingScreen = Screen.GetWorkingArea(this);

         // Example: a working width of 1920 and Right of 1000 give spaceRight = 1920 - 1000 - 10 -
         // 366 = 544, so the find form goes to x = 1010, y = Location.Y + 53; if neither side has
         // room, it falls back to (300, 300).
         int spaceRight = workingScreen.Width - Right - 10 - 366;
         int spaceLeft = Left - 10 - 366;

         // When there is no room on the right, spaceLeft itself is used as the x coordinate.
         int x = spaceRight > 0 ? Right + 10 : (spaceLeft > 0 ? spaceLeft : 300);
         int y = spaceRight > 0 || spaceLeft > 0 ? Location.Y + 53 : 300;

         ucMemberSelector.MemberSelectorFindFormLocationSet(x, y);
      }

      #region Properties

      public bool Back
      {
         get { return fBack; }
      }

      void SetBack(bool bValue)
      {
         fBack = bValue;
      }

      public XmlNode Configuration
      {
         get { return ucMemberSelector.XmlConfiguration; }
      }

      public string Hierarchy
      {
         get { return oeHierarchy.SelectedItem.ID; }
         // An unknown ID leaves the selection unchanged; a match raises EditValueChanged, which
         // reloads the selector.
         set
         {
            foreach (OlapDimensionObjectBase dimension in fDimensions.Values)
            {
               foreach (OlapHierarchyObjectBase hierarchy in dimension.Children.Values)
               {
                  if (hierarchy.ID == value)
                  {
                     oeHierarchy.SelectedItem = hierarchy;
                     return;
                  }
               }
            }
         }
      }

      public bool HierarchyEnabled
      {
         get { return oeHierarchy.Enabled; }
         set { oeHierarchy.Enabled = value; }
      }

      public string SetName
      {
         get { return txtMemberName.Text; }
         set { txtMemberName.Text = value; }
      }

      public bool SetNameEnabled
      {
         get { return txtMemberName.Enabled; }
         set { txtMemberName.Enabled = value; }
      }

      /// <summary>
      /// Always returns an empty string.
      /// </summary>
      public string MDX
      {
         get { return String.Empty; }
      }

      public bool ViewOnly
      {
         get { return fViewOnly; }
         set
         {
            fViewOnly = value;
            txtMemberName.Properties.ReadOnly = fViewOnly;
            // While the hierarchy editor is disabled, it stays read-only whatever fViewOnly is.
            oeHierarchy.Properties.ReadOnly = HierarchyEnabled ? fViewOnly : true;
            ucMemberSelector.ViewOnly = fViewOnly;
         }
      }

      #endregion

      #region Component Designer generated code

      /// <summary>
      /// In the Save handler, view-only mode skips every check and closes with OK; otherwise the
      /// chain stops at the first failing check, and the set ID is built from SetName before the
      /// MDX test and the duplicate check run on it.
      /// </summary>
      void InitializeComponent()
      {
         apMain = new ActionPanel();
         lblMemberName = new AdvancedLabel();
         txtMemberName = new AdvancedTextEdit();
         lblHierarchy = new AdvancedLabel();
         oeHierarchy = new OlapFormsFramework.Windows.Forms.OlapEdit();
         ucMemberSelector = new MemberSelectorUC();
         ((ISupportInitialize)(apMain)).BeginInit();
         ((ISupportInitialize)(txtMemberName.Properties)).BeginInit();
         ((ISupportInitialize)(oeHierarchy.Properties)).BeginInit();
         ucMemberSelector.SuspendLayout();
         SuspendLayout();
         //
         // _apMain
         //
         apMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
         apMain.Dock = DockStyle.Bottom;
         apMain.Name = "_apMain";
         apMain.Size = new Size(411, 39);
         apMain.TabIndex = 5;
         apMain.EventButtonClick += delegate(FormsFramework.Common.EventArguments.EventArgsCustomButtonClick e)
         {
            if (e.CommandKey.Equals("Back"))
            {
               SetBack(true);

               DialogResult = DialogResult.Cancel;
               Close();
            }
            else if (e.CommandKey.Equals(FixedCommand.Save))
            {
               if (!fViewOnly)
               {
                  if (!(MandatoryControlsCheck() && ucMemberSelector.DataValidityCheck() && ucMemberSelector.CanClose()))
                  {
                     return null;
                  }

                  string underlyingSetId = OlapFrameworkDefs.CALCULATED_SET_ID_GET(SetName);
                  if (!IsCalculatedSetMdxValid(underlyingSetId) || ExistsCalculatedSet(underlyingSetId))
                  {
                     return null;
                  }
               }

               DialogResult = DialogResult.OK;
               Close();
            }
            else if (e.CommandKey.Equals(FixedCommand.Cancel))
            {
               SetBack(false);

               DialogResult = DialogResult.Cancel;
               Close();
            }
            return null;
         };
         //
         // _lblMemberName
         //
         this.lblMemberName.Anchor = AnchorStyles.Left | AnchorStyles.Top;
         this.lblMemberName.AutoSize = false;
         this.lblMemberName.Location = new Point(9, 11);
         this.lblMemberName.Name = "_lblMemberName";
         this.lblMemberName.ResourceID = "Common_Caption_SetName";
         this.lblMemberName.Size = new Size(80, 13);
         this.lblMemberName.TabIndex = 0;
         //
         // _txtMemberName
         //
         this.txtMemberName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                     | AnchorStyles.Right)));
         this.txtMemberName.AutoSize = false;
         this.txtMemberName.Location = new Point(105, 9);
         this.txtMemberName.Size = new Size(297, 20);
         this.txtMemberName.Name = "_txtMemberName";
         this.txtMemberName.TabIndex = 1;
         //
         // _lblHierarchy
         //
         this.lblHierarchy.Anchor = AnchorStyles.Left | AnchorStyles.Top;
         this.lblHierarchy.AutoSize = false;
         this.lblHierarchy.Location = new Point(9, 37);
         this.lblHierarchy.Name = "_lblHierarchy";
         this.lblHierarchy.ResourceID = "Common_Caption_Hierarchy";
         this.lblHierarchy.Size = new Size(80, 13);
         this.lblHierarchy.TabIndex = 2;
         //
         // _oeHierarchy
         //
         oeHierarchy.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
         oeHierarchy.Location = new Point(105, 35);
         oeHierarchy.Name = "_oeHierarchy";
         oeHierarchy.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
         oeHierarchy.Properties.ReadOnly = false;
         oeHierarchy.Size = new Size(297, 20);
         oeHierarchy.TabIndex = 3;
         oeHierarchy.EditValueChanged += OeHierarchyEditValueChanged;
         //
         // _ucMemberSelector
         //
         ucMemberSelector.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
         ucMemberSelector.AutoSize = true;
         ucMemberSelector.Location = new Point(0, 61);
         ucMemberSelector.Name = "_ucMemberSelector";
         ucMemberSelector.Size = new Size(411, 534);
         ucMemberSelector.TabIndex = 4;
         ucMemberSelector.EventAcceptButtonChange += UcMemberSelectorEventAcceptButtonChange;
         ucMemberSelector.EventSaveEnable += UcMemberSelectorEventSaveEnable;
         //
         // SetMDXForm
         //
         AutoScaleDimensions = new SizeF(6F, 13F);
         AutoScaleMode = AutoScaleMode.Font;
         ClientSize = new Size(411, 634);
         Controls.Add(this.lblMemberName);
         Controls.Add(this.txtMemberName);
         Controls.Add(this.lblHierarchy);
         Controls.Add(this.oeHierarchy);
         Controls.Add(this.ucMemberSelector);
         Controls.Add(this.apMain);
         MinimizeBox = false;
         MinimumSize = new Size(411, 600);
         Name = "SetMDXForm";
         ShowInTaskbar = false;
         StartPosition = FormStartPosition.CenterParent;
         ((ISupportInitialize)(apMain)).EndInit();
         ((ISupportInitialize)(txtMemberName.Properties)).EndInit();
         ((ISupportInitialize)(oeHierarchy.Properties)).EndInit();
         ucMemberSelector.ResumeLayout(false);
         ResumeLayout(false);
         PerformLayout();
      }

      #endregion

      #region Dispose

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }
      #endregion

   }
}
