/*
 * Builds and runs an edit form for one business object from a column configuration. DataBind
 * either rebuilds every label, asterisk, editor and button panel through Prepare (the first time,
 * or when the data source's runtime type changes) or only reloads values through DataInitialize.
 * It then calls BeginEdit on the object and raises the data-bound event. Prepare ends by calling
 * LanguageUpdate, which loads strings and runs LocationUpdate to position everything. User edits
 * go through OnEditValueChanged, which marks the form dirty, refreshes dependent lookups and lets
 * handlers rewrite values and enable states. Buttons arrive through IActionListener.ActionPerform:
 * Save, Refresh and Cancel go to DmcFixedCommandButtonClick, and string keys raise the
 * button-click event.
 */
#region Using

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Common.Module;
using FormsFramework.Designers;
using FormsFramework.Windows.Forms.DMC.Configuration;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.RepositoryItems;
using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.CSharp;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

#endregion Using


namespace FormsFramework.Windows.Forms.DMC
{
   /// <summary>
   /// Instances built by the public constructors run in stand-alone mode; the internal constructor
   /// builds a hosted instance with a ready configuration. The mode changes how Cancel is enabled
   /// and whether the form rebinds after a cancel.
   /// </summary>
   [ToolboxItem ( true )]
   [Designer ( typeof ( XL.DMC.Navigator.DMCNavigatorControlDesigner ) )]
   public sealed class BusinessObjectDMC : AdvancedUserControl, IActionListener, IMultiLanguage, IAdornmentsDesign
   {
      /// <summary>
      /// Resource keys are resolved with ResourceUtils.StringGet against the executing assembly,
      /// not against ResourceAssembly.
      /// </summary>
      private const string BusinessObjectDMC_Control_auto = "BusinessObjectDMC_Control_auto";
      private const string BusinessObjectDMC_Control_MandatoryField = "BusinessObjectDMC_Control_MandatoryField";
      private const string BusinessObjectDMC_Message_BODoesNotExist = "BusinessObjectDMC_Message_BODoesNotExist";

      /// <summary>
      /// The asterisk is red while its editor is enabled and black while it is disabled;
      /// EditorsEnable switches between the two colors.
      /// </summary>
      private static readonly Color   CLR_ASTERISK_ENABLED  = Color . Red;
      private static readonly Color   CLR_ASTERISK_DISABLED = Color . Black;
      /// <summary>
      /// ErrorsShow paints this background on every editor that has a validation message.
      /// </summary>
      private static readonly Color   CLR_EDITOR_ERROR      = Color . MistyRose;

      private                 string  _stringAuto;
      /// <summary>
      /// Hint text shown by OnMandatoryTextMouseEnter when the pointer rests on a red asterisk.
      /// </summary>
      private                 string  _stringMandatoryField;
    
     /// <summary>
     /// Taken from whichever panel passed through ButtonsAdd that reports an accept or cancel
     /// button; a later panel that has one overwrites the earlier value.
     /// </summary>
     private		IButtonControl	    _AcceptButton;
      private readonly        ActionCollection                     _Actions;
      private                 IButtonControl                       _CancelButton;
      /// <summary>
      /// May stay null until first read; the Configuration getter then builds it from
      /// ConfigurationFile.
      /// </summary>
      private                 BOConfiguration                      _Configuration;
      private                 string                               _ConfigurationFile;
      /// <summary>
      /// Keyed by column CaptionResourceID. Prepare adds an entry for every Data column, and the
      /// value is null when the column is not mandatory, so readers cast and test for null.
      /// </summary>
      private NameValueCollectionEx _MandatoryTexts = new NameValueCollectionEx ( );
      /// <summary>
      /// Maps editor name, which is the column Name, to its BOColumnDescription. It is used to find
      /// dependents, caption ids and init flags.
      /// </summary>
      private NameValueCollectionEx _EditorsDescription = new NameValueCollectionEx ( );

     /// <summary>
     /// Editors in configuration order. Iteration order here decides which erroneous editor gets
     /// focus first and the order of value-change replays.
     /// </summary>
     private ArrayList                              _Editors               = new ArrayList ( );
      /// <summary>
      /// Editor name to caption label, served by LabelGet.
      /// </summary>
      private         NameValueCollectionEx                _editorsLabelsTable    = new NameValueCollectionEx ( );
      /// <summary>
      /// Editor name to editor, served by EditorGet and the Editors property.
      /// </summary>
      private         NameValueCollectionEx                _EditorsTable          = new NameValueCollectionEx ( );
      private		IBusinessObject                      _DataSource;

      /// <summary>
      /// Mixed lookup table: labels are stored under CaptionResourceID and editors under column
      /// Name. LocationUpdate and OnMandatoryTextMouseEnter fetch controls from it by those keys.
      /// </summary>
      NameValueCollectionEx _controls                = new NameValueCollectionEx ( );
      /// <summary>
      /// Button panels keyed by creation index 0, 1, 2 and so on. LocationUpdate reads them back by
      /// the same running index, so both loops must walk the columns in the same order.
      /// </summary>
      KeyValueCollectionEx  _customButtons           = new KeyValueCollectionEx ( );

			/// <summary>
			/// When true, DataBind replays OnEditValueChanged for every editor after binding.
			/// </summary>
			private       bool _RaiseValueChangedOnDataBind;
      private         System.Reflection.Assembly           _ResourceAssembly;
      private		bool				     _ReadOnly;

      /// <summary>
      /// Starts true so that the first DataBind always runs Prepare. The DataSource setter sets it
      /// again when the object's runtime type changes.
      /// </summary>
      private	bool			_isDataSourceTypeChanged = true;
      private SizeMode _SizeMode;
      /// <summary>
      /// True for the public constructors. In this mode Save and Cancel are enabled together, and
      /// Cancel rebinds the form instead of leaving it to the host.
      /// </summary>
      private	bool				     _standAloneMode;
      /// <summary>
      /// Dirty flag. SaveActionEnable only touches actions when the requested value differs from
      /// it, and DataBind resets it directly.
      /// </summary>
      private bool                      _wasChanged;
      /// <summary>
      /// Keys into the control's Events handler list; each event property below stores its
      /// delegates under one of these objects.
      /// </summary>
      private readonly object           _EventAfterSave          = new object ( );
      private readonly object           _EventBeforeSave         = new object ( );
      private readonly object           _EventButtonClick        = new object ( );
      private readonly object           _EventClose              = new object ( );
      private readonly object           _EventLookupPrepare      = new object ( );
      private readonly object           _EventValueChanged       = new object ( );
      private readonly object           _EventDataBound          = new object ( );
      private readonly object _EventDataItemCaptionPrepare = new object ( );
      /// <summary>
      /// All constructors chain here, so _Actions and the panels exist before the ResourceAssembly
      /// setter runs, because that setter writes to _pnlButtons.
      /// </summary>
      private BusinessObjectDMC ( bool aStandAlone )
      {
         _Actions = new ActionCollection ( this );
         _standAloneMode = aStandAlone;

				InitializeComponent ( );
      }

      /// <summary>
      /// Hosted mode: the caller supplies the configuration, so the lazy load in the Configuration
      /// getter never runs.
      /// </summary>
      internal BusinessObjectDMC ( BOConfiguration aConfiguration , Assembly aResourceAssembly ): this ( false )
      { _Configuration = aConfiguration;
        ResourceAssembly = aResourceAssembly;
      }

      /// <summary>
      /// Stand-alone instance with no configuration yet; Configuration will later be built from
      /// ConfigurationFile and ResourceAssembly.
      /// </summary>
      public BusinessObjectDMC ( ) : this ( true )
      {
         ;
      }

      /// <summary>
      /// The configuration is loaded at once from the given file, so ConfigurationFile is not
      /// consulted later.
      /// </summary>
      public BusinessObjectDMC ( string aConfigurationFile, Assembly aResourceAssembly ): this ( true )
      { _Configuration = new BOConfiguration ( aConfigurationFile, aResourceAssembly );
        ResourceAssembly = aResourceAssembly;
      }

      #region Methods

      /// <summary>
      /// The panel creates its buttons bound to this control's Actions; afterwards any accept or
      /// cancel button it reports is remembered for the hosting form.
      /// </summary>
      private void ButtonsAdd ( ButtonDescription[] aButtonDescriptions , ActionPanel aActionPanel )
      { aActionPanel.ButtonsAdd ( aButtonDescriptions , Actions );
      if( aActionPanel . AcceptButton != null ) { _AcceptButton = aActionPanel . AcceptButton; }
      if( aActionPanel . CancelButton != null ) { _CancelButton = aActionPanel . CancelButton; }
      }

      /// <summary>
      /// Creates the editor for one Data column through RIBusinessObject.EditorGet. The
      /// lookup-prepare handlers are read from Events now, so handlers added after Prepare do not
      /// reach this editor. The editor is named after the column, and that name is the key used by
      /// every table and by reflection on the data source.
      /// </summary>
      private BaseEdit ColumnEditorGet ( PropertyInfo aPropertyInfo , BOColumnDescription aColumn )
      { BaseEdit lEdit = RIBusinessObject.EditorGet ( aPropertyInfo , aColumn , Actions , ResourceAssembly , (EventHandlerLookupPrepare) Events[ _EventLookupPrepare ] , NewObjectEditing );
         lEdit . Name = aColumn . Name;

         //  When property ReadOnly is true we should gray a field color. Except checkbox case, bacause 
         // it looks bad.
         bool lEditorsReadOnly = lEdit . Properties . ReadOnly || ReadOnly;
         // The editor is read-only when the factory made it so or when the whole control is
         // ReadOnly; DisplayDataGet and DisplayDataSet then skip it.
         lEdit . Properties . ReadOnly = lEditorsReadOnly;

         if( lEditorsReadOnly && !( lEdit is CheckEdit ) )
         {
            lEdit . BackColor = Color . Gainsboro;
         }

         // Text is cleared before the value is assigned so that no stale text stays when the value
         // is null.
         lEdit . Text = null;

         // This may be the localized auto text or null for a sentinel value, rather than the raw
         // property value.
         object lPropertyValue = PropertyValueGet ( aPropertyInfo );

         // A radio group selects by position: a value of 2 selects the third item. A non-numeric
         // string or a value outside the Int32 range leaves the selection as it was. A null value
         // skips this branch and reaches the final else, which assigns null.
         if( lPropertyValue != null && lEdit is RadioGroup )
         { int lIndex = -1;
            bool lConvertionDone = false;

            try
            { lIndex = Convert . ToInt32 ( lPropertyValue );
               lConvertionDone = true;
            }
            catch ( FormatException )
            { lConvertionDone = false;
            }
            catch ( OverflowException )
            { lConvertionDone = false;
            }

            if( lConvertionDone )
            { ( (RadioGroup) lEdit ) . SelectedIndex = lIndex;
            }
         }
         else if( lEdit is AdvancedComboBox )
         { AdvancedComboBox lAdvancedComboBox = (AdvancedComboBox) lEdit;

            // With an empty item list the current value is added as its own item, so it is visible
            // before any lookup items are loaded. For example, value 7 becomes an item with text
            // "7" and value 7.
            if( lPropertyValue != null && lAdvancedComboBox . Properties . Items . Count == 0 )
            {
               lAdvancedComboBox . Properties . Items . Add ( new ImageComboBoxItem ( lPropertyValue . ToString ( ) , lPropertyValue ) );

               lAdvancedComboBox . EditValue = lPropertyValue;
            }
            else
            { lAdvancedComboBox . EditValue = lPropertyValue;

               // No item matched the value, so its text is shown and SelectedValue is tried as a
               // second way to match.
               if( lPropertyValue != null && ( lAdvancedComboBox . SelectedIndex == -1 ) )
               { lAdvancedComboBox . Text = lPropertyValue . ToString ( );
               }

               if( lPropertyValue != null && ( lAdvancedComboBox . SelectedIndex == -1 ) )
               {
                  lAdvancedComboBox . SelectedValue = lPropertyValue;
               }
            }
         }
         else
         {
            lEdit . EditValue = lPropertyValue;
         }

         // Handlers are attached only after the initial value is set, so loading the value does
         // not mark the form dirty or fire value-change logic.
         lEdit . EditValueChanged += new EventHandler ( OnEditValueChanged );

			// On entry the editor shows any error hint that ErrorsShow left in its ToolTip.
			lEdit . Enter += new EventHandler ( OnEditorFocus );

         return lEdit;

      }


      /// <summary>
      /// A zero width or height in the configuration means the style default. Width 0 with height
      /// 40 gives (ITEM_WIDTH_DEFAULT, 40).
      /// </summary>
      private Size ColumnItemSizeGet ( BOColumnDescription aColumn )
      { return new Size ( ( aColumn . Width == 0 ) ? AdvancedStyles . ITEM_WIDTH_DEFAULT : aColumn . Width , ( aColumn . Height == 0 ) ? AdvancedStyles . ITEM_HEIGHT_DEFAULT : aColumn . Height );

      }

      /// <summary>
      /// Labels auto-size, so LocationUpdate can measure their widths after the captions are set.
      /// </summary>
      private AdvancedLabel ColumnLabelGet ( )
      { AdvancedLabel lLabel = new AdvancedLabel ( );

         lLabel . TextAlign = ContentAlignment . MiddleLeft;
         lLabel . AutoSize = true;

         return lLabel;
      }

      /// <summary>
      /// Returns an asterisk label only for a mandatory field: the control and the column are
      /// editable, and the property carries an AllowNull attribute whose first instance has
      /// IsAllowed false. A property without the attribute counts as optional. The "*" text itself
      /// is set later in LocationUpdate.
      /// </summary>
      private AdvancedLabel ColumnMandatoryTextGet ( PropertyInfo aPropertyInfo , BOColumnDescription aColumn )
      {
         if( ( ReadOnly ) || aColumn . ReadOnly )
         {
            return null;
         }

         object[] lAllowNullAttributes = aPropertyInfo . GetCustomAttributes ( FrameworkBaseDefs . TYPE_ALLOW_NULL_ATTRIBUTE , false );

         if( lAllowNullAttributes . Length == 0 || ( (AllowNullAttribute) lAllowNullAttributes[0] ) . IsAllowed )
         {
            return null;
         }

         AdvancedLabel lAsteriskLabel = ColumnLabelGet ( );

         lAsteriskLabel . ForeColor = CLR_ASTERISK_ENABLED;

         lAsteriskLabel . MouseEnter += new EventHandler ( OnMandatoryTextMouseEnter );

         return lAsteriskLabel;
      }

      /// <summary>
      /// Reuses the editors built by Prepare and reloads their values from the new object of the
      /// same type, using each editor's name as the property name. Values are read directly,
      /// without the sentinel and auto-text mapping of PropertyValueGet. Combo boxes get the raw
      /// value, and other editors get IValueContainer contents unwrapped.
      /// </summary>
      private void DataInitialize ( )
      {
         ErrorsHide ( );

         Type lType = DataSource . GetType ( );

         // The change handlers are attached at this point, so each assignment can run
         // OnEditValueChanged and mark the form dirty.
         foreach ( BaseEdit lEdit in _Editors )
         { if( lEdit is AdvancedComboBox )
            { ( (AdvancedComboBox) lEdit ) . SelectedValue = lType . GetProperty ( lEdit . Name ) . GetValue ( DataSource , null );
            }
            else
            { object lData = lType . GetProperty ( lEdit . Name ) . GetValue ( DataSource , null );
               lEdit . EditValue = ( lData is IValueContainer ) ? ( (IValueContainer) lData ) . Value : lData;
            }
         }

         // Resets the dirty state left by the reload above: Save stays enabled only while a new
         // object is being edited.
         SaveActionEnable ( NewObjectEditing );
      }

      /// <summary>
      /// The column's Dependents map each dependent editor's name to a property on that editor's
      /// lookup data source. The changed value is written to that property and the lookup is
      /// rebound. Example: an entry "City" -&gt; "CountryId" writes the new value into the City
      /// editor's data source CountryId and rebinds it. Names with no matching editor are skipped;
      /// a matching editor that is not one of the two combo types throws.
      /// </summary>
      private void DependEditorsUpdate ( object aValue , BOColumnDescription aColumnDescription )
      {
         foreach ( DictionaryEntry lDependent in aColumnDescription . Dependents )
         {
            foreach ( BaseEdit lEdit in _Editors )
            {
               if( lEdit . Name == (string) lDependent . Key )
               {
                  if( lEdit is AdvancedComboBoxEdit )
                  {
                     AdvancedComboBoxEdit lAdvancedComboBoxEdit = (AdvancedComboBoxEdit) lEdit;
                     lAdvancedComboBoxEdit . Properties . DataSource . GetType ( ) . GetProperty ( (string) lDependent . Value ) . SetValue ( lAdvancedComboBoxEdit . Properties . DataSource , aValue , null );

                     lAdvancedComboBoxEdit . Properties . DataBind ( );
                  }
                  else if( lEdit is AdvancedComboBox )
                  {
                     AdvancedComboBox lAdvancedComboBox = (AdvancedComboBox) lEdit;
                     lAdvancedComboBox . Properties . DataSource . GetType ( ) . GetProperty ( (string) lDependent . Value ) . SetValue ( lAdvancedComboBox . Properties . DataSource , aValue , null );

                     lAdvancedComboBox . Properties . DataBind ( );
                  }
                  else
                  {
                     throw new ExceptionFramework ( "DependEditorsUpdate: unknown type of editor = " + lEdit . GetType ( ) );
                  }
                  break;
               }
            }
         }
      }

      /// <summary>
      /// Includes disabled editors; this is the form used for event arguments.
      /// </summary>
      private NameValueCollectionEx DisplayDataGet ( )
      {
         return DisplayDataGet ( true );
      }

      /// <summary>
      /// Collects the EditValue of each editable editor, keyed by name. Read-only editors are never
      /// included. Disabled ones are included only when aCheckDisabledEditors is true, and
      /// SaveProcess passes false so that disabled fields are not loaded into the object.
      /// </summary>
      private NameValueCollectionEx DisplayDataGet ( bool aCheckDisabledEditors )
      { NameValueCollectionEx lTable = new NameValueCollectionEx ( _Editors . Count );

         foreach ( BaseEdit lEdit in _Editors )
         { if( !lEdit . Properties . ReadOnly )
            { if( lEdit . Enabled || aCheckDisabledEditors )
               { lTable . Add ( lEdit . Name , lEdit . EditValue );
               }
            }
         }

         return lTable;
      }

      /// <summary>
      /// Writes back values, typically after event handlers changed the table. Read-only editors
      /// and names missing from the table are left as they are.
      /// </summary>
      private void DisplayDataSet ( NameValueCollectionEx aDisplayData )
      {
         foreach ( BaseEdit lEdit in _Editors )
         {
            if( !lEdit . Properties . ReadOnly && aDisplayData . Contains ( lEdit . Name ) )
            {
               lEdit . EditValue = aDisplayData[ lEdit . Name ];
            }
         }
      }

      /// <summary>
      /// Save returns DataSource whether or not validation passed. Refresh refetches and rebinds,
      /// and returns null if the object no longer exists. Cancel abandons edits, deletes a new
      /// object, and raises the close event.
      /// </summary>
      private IBusinessObject DmcFixedCommandButtonClick ( FixedCommand aCommandType )
      {
         switch ( aCommandType )
         {
            case FixedCommand . Save:
               SaveProcess ( );
               return DataSource;
            case FixedCommand . Refresh:
               try
               { DataSource . Fetch ( );
                  DataBind ( );
                  break;
               }
               catch ( ExceptionBusinessObjectNotExists )
               {
                  // Exposed through ObjectWasDeletedDuringEdit; nothing in this class resets it.
                  _ObjectWasDeletedDuringEdit = true;
                  AdvancedMessageBox . Show ( this , ResourceUtils . StringGet ( BusinessObjectDMC_Message_BODoesNotExist , Assembly . GetExecutingAssembly ( ) ) , null , MessageBoxButtons . OK , MessageBoxIcon . Error );
                  ( this as IActionListener ) . ActionPerform ( FixedCommand.Cancel, null );
                  return null;
               }
            case FixedCommand . Cancel:
               DataSource . CancelEdit ( );
               // A new object is removed on cancel, deferred when the object supports it, so
               // nothing half-created remains.
               if( this . NewObjectEditing )
               { if( DataSource is IDeferredDeletableObject)
                  { (DataSource as IDeferredDeletableObject).DeferredDelete();
                  }
                  else
                  { this.DataSource.Delete();
                  }
               }

               // Stand-alone forms redisplay the restored values; a hosted form or a deleted
               // object is left as it is.
               if( _standAloneMode && !DataSource . IsDeleted )
               { DataBind ( );
               }

               SaveActionEnable ( false );

				 	 if ( Events[_EventClose] != null )
					 {
						 ( (EventHandlerBOAfter) Events[_EventClose] ) . Invoke ( new EventArgsBOAfter ( DataSource ) );
					 }
               break;
         }

         return DataSource;
      }

      /// <summary>
      /// Clears error hints and colors. Check boxes take their parent's background. Other editable,
      /// enabled editors return to the default color, and read-only editors keep the gray set at
      /// creation.
      /// </summary>
      private void ErrorsHide ( )
      {
         foreach ( BaseEdit lEdit in _Editors )
         { lEdit . ToolTip = null;
            if( lEdit is CheckEdit )
            { lEdit . BackColor = lEdit . Parent . BackColor;
            }
            else if( !lEdit . Properties . ReadOnly && lEdit . Enabled )
            { lEdit . BackColor = Color.Empty;
            }
         }
      }

      /// <summary>
      /// aErrors maps editor name to message. The first erroneous editor in _Editors order gets
      /// focus, and its hint pops up right away. Editors without a message are restored like in
      /// ErrorsHide.
      /// </summary>
      private void ErrorsShow ( NameValueCollectionEx aErrors )
      {
         bool lFirstError = true;

         foreach ( BaseEdit lEdit in _Editors )
         {
             object lMessage;

             if ( aErrors.Find(lEdit.Name, out lMessage) )
             {
                 lEdit.ToolTip = (string)lMessage;
                  lEdit.BackColor = CLR_EDITOR_ERROR;

                  if( lFirstError )
                  { lEdit . Select ( );

                     lFirstError = false;
                  }

                  // Only the focused editor shows its hint now; the others show theirs on Enter
                  // through OnEditorFocus.
                  if( lEdit . Focused )
                  {
						   ToolTipController.DefaultController.ShowHint ( lEdit . ToolTip , lEdit , ToolTipLocation . RightTop );
                  }
               }
               else
               {
                  lEdit . ToolTip = null;
                  if( !lEdit . Properties . ReadOnly && lEdit . Enabled )
                  {
                     lEdit . BackColor = ( lEdit is CheckEdit ) ? lEdit . Parent . BackColor : Color . Empty;
                  }
               }
         }
      }

      /// <summary>
      /// Names that match no editor are ignored. A mandatory field's asterisk is recolored with the
      /// editor, found through the column's CaptionResourceID.
      /// </summary>
      private void EditorsEnable ( string[] aEditors , bool aEnable )
      {
         foreach ( string lName in aEditors )
         {
            foreach ( BaseEdit lEdit in _Editors )
            {
               if( lEdit . Name == lName )
               {
                  lEdit . Enabled = aEnable;
                  if( _EditorsDescription . Contains ( lEdit . Name ) )
                  { string lCaptionResourceID = ( (BOColumnDescription) _EditorsDescription[ lEdit . Name ] ) . CaptionResourceID;
                     if( _MandatoryTexts . Contains ( lCaptionResourceID ) )
                     { AdvancedLabel lLabel = _MandatoryTexts[ lCaptionResourceID ] as AdvancedLabel;
                        if( lLabel != null )
                        { lLabel . ForeColor = aEnable ? CLR_ASTERISK_ENABLED : CLR_ASTERISK_DISABLED;
                        }
                     }
                  }
                  break;
               }
            }
         }
      }


		/// <summary>
		/// Builds three nested panels: _pnlFill docked to fill the control, _pnlContent inside it,
		/// and _pnlButtons docked to the bottom of _pnlContent. The 200-pixel sizes are
		/// placeholders that LocationUpdate replaces.
		/// </summary>
		private void InitializeComponent ( )
		{
			this._pnlFill = new AdvancedPanel ( );
			this._pnlContent = new AdvancedPanel ( );
			this._pnlButtons = new ActionPanel();
			this._pnlFill . BeginInit ( );
			this._pnlFill.SuspendLayout();
			this._pnlContent . BeginInit ( );
			this._pnlContent.SuspendLayout();
			this._pnlButtons . BeginInit ( );
			this.SuspendLayout();

			this._pnlFill . BorderStyle = AdvancedBorderStyle . NoBorder;
			this._pnlFill . Controls . Add ( this._pnlContent );
			this._pnlFill . Dock = DockStyle . Fill;
			this._pnlFill . Location = new Point ( 0 , 0 );
			this._pnlFill . Name = "_pnlFill";
			this._pnlFill . Size = new Size ( 0 , 0 );
			this._pnlFill . TabIndex = 6;

			this._pnlContent . BorderStyle = AdvancedBorderStyle . NoBorder;
			this._pnlContent . Controls . Add ( this._pnlButtons );
			this._pnlContent . Location = new Point ( 0 , 0 );
			this._pnlContent . Name = "_pnlContent";
			this._pnlContent . Size = new Size ( 200 , 200 );
			this._pnlContent . TabIndex = 1;
			this._pnlButtons . BorderStyle = AdvancedBorderStyle . NoBorder;
			this._pnlButtons . Dock = DockStyle . Bottom;
			this._pnlButtons . Location = new Point ( 0 , 164 );
			this._pnlButtons . Name = "_pnlButtons";
			this._pnlButtons . Size = new Size ( 200 , 36 );
			this._pnlButtons . TabIndex = 3;

			this . Controls . Add ( this._pnlFill );
			this . Name = "BusinessObjectDMC";
			// Needed for SizeMode.Center, which repositions _pnlContent whenever the control is
			// resized.
			this . SizeChanged += new EventHandler ( OnSizeChanged );
			this._pnlFill . EndInit ( );
			this._pnlFill.ResumeLayout(false);
			this._pnlContent . EndInit ( );
			this._pnlContent.ResumeLayout(false);
			this._pnlButtons . EndInit ( );
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Positions every control in two passes. The first pass stacks columns top to bottom and
		/// measures them. Horizontal rows have their editor placed at the left border for now. The
		/// second pass shifts the horizontal editors and asterisks right by the label column width,
		/// then sizes the content and the control according to SizeMode. aSetLabelCaptions reloads
		/// caption texts, and aSuppressDataItemPrepared skips the caption-prepare event.
		/// </summary>
		private void LocationUpdate ( bool aSetLabelCaptions , bool aSuppressDataItemPrepared )
      {
         //  Layout:
         // [Label]  [Editor]     [Button] [Button] [Button]
         // [Label]               [Button] [Button] [Button]
         // Editor, Label alignment depends on column type - wheter its vertical or not
         this . SuspendLayout ( );
         _pnlFill . SuspendLayout ( );
         _pnlContent . SuspendLayout ( );
         _pnlButtons . SuspendLayout ( );
         try
         {
            int             lTop                  = AdvancedStyles . SPACER_BORDER_HEIGHT;
            int lMaxLabelsWidth = 0;
            int             lHighestVerticalWidth = 0;
            int             lWidestNonVerticalGroup = 0;
            int lButtonPanelsCount = 0;
            Rectangle       lButtonBorder         = new Rectangle ( 0 , 0 , 0 , AdvancedStyles . SPACER_HEIGHT);
            ArrayList       lNonVerticalFields    = new ArrayList ( );
            ArrayList       lMandatoryLabels      = new ArrayList ( );

            Point lLocation;

            // Column order must match Prepare, since button panels are looked up by running index.
            for ( int lIndex = 0; lIndex < this . Configuration . Columns . Length; ++lIndex )
            {
               BOColumnDescription lColumn = this . Configuration . Columns[ lIndex ];
               lLocation = new Point ( AdvancedStyles . SPACER_BORDER_WIDTH , lTop );

               switch ( lColumn . Kind )
               {
                  case ColumnKind.Data:
                     AdvancedLabel lLabel = (AdvancedLabel) _controls[ lColumn . CaptionResourceID ];
						   lLabel . Location = lLocation;
                     
                     if( aSetLabelCaptions )
                     {
								  string lStr = FrameworkBase.Utils.ResourceUtils . StringGet ( lColumn . CaptionResourceID , ResourceAssembly );
								  // An empty char array makes TrimEnd trim whitespace, so "Name"
								  // becomes "Name:" while "Name: " is kept as it is.
								  lLabel . Text = lStr.TrimEnd(new char[]{}).EndsWith ( ":" ) ? lStr : lStr + ":";
								}

						    AdvancedLabel lMandatoryLabel = (AdvancedLabel) _MandatoryTexts[ lColumn . CaptionResourceID ];

                     if( lMandatoryLabel != null )
                     { lMandatoryLabel . Text = "*";
						       // A horizontal asterisk starts at X = 0 on the row and is shifted
						       // by the label column width later, so it lands just after the
						       // widest label.
						       if( !lColumn . IsVertical )
						       { lMandatoryLabels . Add ( lMandatoryLabel );
							        lMandatoryLabel . Location = new Point ( 0 , lTop );
						       }
                     }

                     // Vertical column: the asterisk sits right after its label, and the editor
                     // moves down one label height to sit under the label.
                     if( lColumn . IsVertical )
                     { if( lMandatoryLabel != null )
                        { lMandatoryLabel . Location = new Point ( lLabel . Right , lTop );
                        }

                        lTop += lLabel . Height;
                        lLocation . Y += lLabel . Height;
                        if( lLabel . Width > lHighestVerticalWidth )
                        { lHighestVerticalWidth = lLabel . Width;
                        }
                     }
                     else
                     { if( lLabel . Width > lMaxLabelsWidth )
                        { lMaxLabelsWidth = lLabel . Width;
                        }
                     }

                     BaseEdit lEditor = (BaseEdit) _controls[ lColumn . Name ];
                     lEditor . Location = lLocation;

                     //  Must be here to work properly, because sizes are preset
                     if( lEditor is CheckEdit )
                     { lEditor . Size = new Size ( 19 , 13 );
                     }
                     else if( lEditor is RadioGroup )
                     { lEditor . Size = lEditor . CalcBestSize ( );
                     }
                     else
                     { lEditor . Size = ColumnItemSizeGet ( lColumn );
                     }

                     if( lColumn . IsVertical )
                     { if( lEditor . Width > lHighestVerticalWidth )
                        { lHighestVerticalWidth = lEditor . Width;
                        }
                        lTop += lEditor . Height + AdvancedStyles . SPACER_HEIGHT;
                     }
                     else
                     { lNonVerticalFields . Add ( lEditor );
                        if( lEditor . Width > lWidestNonVerticalGroup )
                        { lWidestNonVerticalGroup = lEditor . Width;
                        }
                        // A horizontal row is as tall as the taller of label and editor, plus
                        // spacing. A 13-pixel label beside a 20-pixel editor advances lTop by 20 +
                        // SPACER_HEIGHT.
                        lTop += System . Math . Max ( lLabel . Height , lEditor . Height ) + AdvancedStyles . SPACER_HEIGHT; //  For next line of editors
                     }

                     // Handlers may restyle or reword the caption after the text has been set
                     // above.
                     if( !aSuppressDataItemPrepared )
                     { OnDataItemCaptionPrepare ( lEditor . Name , lLabel );
                     }
                     break;
                  case ColumnKind.Buttons:
						   // The panel is given a border rectangle of zero width and SPACER_HEIGHT
						   // height. Its size is computed by PrepareShowActions before its width
						   // is measured. Button rows add only their own height, with no extra
						   // spacing.
						   ActionPanel lActionPanel = (ActionPanel) _customButtons[ lButtonPanelsCount++ ];
                     lActionPanel . Border = lButtonBorder;

                     lActionPanel . Location = lLocation;

                     lActionPanel . PrepareShowActions ( );

                     if( lColumn . IsVertical )
                     { if( lActionPanel . Width > lHighestVerticalWidth )
                        { lHighestVerticalWidth = lActionPanel . Width;
                        }
                     }
                     else
                     { lNonVerticalFields . Add ( lActionPanel );

                        if( lActionPanel . Width > lWidestNonVerticalGroup )
                        { lWidestNonVerticalGroup = lActionPanel . Width;
                        }
                     }

                     lTop += lActionPanel . Height;

                     //  Next line
                     break;
                  // Description text takes the full row and counts toward the vertical width;
                  // unlike Data captions it gets no colon.
                  case ColumnKind.Description:
                     lLabel = (AdvancedLabel) _controls[ lColumn . CaptionResourceID ];
                     lLabel . Location = lLocation;
                     
                     if( aSetLabelCaptions )
                     {
                        string lText = ResourceUtils . StringGet ( lColumn . CaptionResourceID , ResourceAssembly );
                        lLabel . Text = lText;
                     }

                     lTop += lLabel . Height;

                     if( lLabel . Width > lHighestVerticalWidth )
                     {
                        lHighestVerticalWidth = lLabel . Width;
                     }
                     break;
               }
            }

            // A fixed LabelColumnWidth replaces the measured width, even when it is narrower than
            // a label.
            if( LabelColumnWidth != null )
            {
               lMaxLabelsWidth = (int) LabelColumnWidth;
            }
            // Example with border B, labels 60 and 80 wide and editors 150 wide: the correction is
            // 80 + B. Editors move from B to 80 + 2B, and asterisks go to 80 + B, in the gap after
            // the widest label.
            int lHCorrection = lMaxLabelsWidth + AdvancedStyles . SPACER_BORDER_WIDTH;

            foreach ( Control lControl in lMandatoryLabels )
            {
               lControl . Left += lHCorrection;
            }

            foreach ( Control lControl in lNonVerticalFields )
            {
               lControl . Left += lHCorrection;
            }

            // Adds the widest horizontal item and a border on both sides. In the example the width
            // becomes 80 + B + 150 + 2B = 230 + 3B, and it is used if wider than every vertical
            // item.
            lHCorrection += lWidestNonVerticalGroup + ( AdvancedStyles . SPACER_BORDER_WIDTH << 1 );
            if( lHCorrection > lHighestVerticalWidth )
            {
               lHighestVerticalWidth = lHCorrection;
            }

            //Sets width

            lTop -= AdvancedStyles . SPACER_HEIGHT;

            int lWidth = lHighestVerticalWidth;

            // Without panel buttons the bottom panel collapses to a border-height strip; otherwise
            // it may widen the form to fit its buttons.
            if( ( Configuration . PanelButtons == null ) || ( Configuration . PanelButtons . Length == 0 ) )
            {
               _pnlButtons . Height = AdvancedStyles . SPACER_BORDER_HEIGHT;
            }
            else
            { _pnlButtons . PrepareShowActions ( );

               if( lWidth < _pnlButtons . Width )
               { lWidth = _pnlButtons . Width;
               }
            }

            _pnlButtons . Width = lWidth;

            // Content height is the stacked rows plus the button panel docked below them.
            _pnlContent . ClientSize = new Size ( _pnlButtons . Width , lTop + _pnlButtons . Height );

            switch ( SizeMode )
            {
               // Auto and Center size the control to its content; Center also relies on
               // OnSizeChanged to keep the content centered.
               case SizeMode . Auto:
               case SizeMode . Center:
                  Size = _pnlContent . Size;
                  break;
               case SizeMode . Strech:
                  // Stretch widens the content to the fill panel and moves every editor's right
                  // edge to lFitWidth. With lFitWidth 400, an editor whose Right is 330 grows by
                  // 70, and one whose Right is 450 shrinks by 50.
                  _pnlContent . Width = _pnlFill . ClientSize . Width;

                  int lFitWidth = _pnlContent . ClientSize . Width - AdvancedStyles . SPACER_BORDER_WIDTH;

                  foreach ( BaseEdit lEditor in _Editors )
                  {
                     lEditor . Width -= lEditor . Right - lFitWidth;
                  }

                  Size = _pnlContent . Size;
                  break;
            }
         }
         finally
         {
            // Layout resumes from the innermost panel outward, reversing the order in which it was
            // suspended.
            _pnlButtons . ResumeLayout ( true );
            _pnlContent . ResumeLayout ( true );
            _pnlFill . ResumeLayout ( true );
            this . ResumeLayout ( true );
         }
      }


      /// <summary>
      /// Detaches hover handlers from the asterisks before they are dropped; the null entries kept
      /// for optional columns are skipped.
      /// </summary>
      private void MandatoryTextsDispose ( )
      {
         foreach ( AdvancedLabel lLabel in _MandatoryTexts . Values )
         { if( lLabel != null )
            { lLabel . MouseEnter -= new EventHandler ( OnMandatoryTextMouseEnter );
            }
         }
      }

      /// <summary>
      /// Only when handlers exist: snapshots each editor's enabled state and the editable values,
      /// lets handlers change both tables, then writes the values back. It then disables the
      /// editors marked false before enabling those marked true. A handler that sets "Price" to
      /// false disables that editor and turns its asterisk black.
      /// </summary>
      private void OnDataBound ( )
      {
         if( Events[ _EventDataBound ] != null )
         { NameValueCollectionEx lEditorsEnableInfo = new NameValueCollectionEx ( );

            foreach ( BaseEdit lEditor in _Editors )
            {
               lEditorsEnableInfo . Add ( lEditor . Name , lEditor . Enabled );
            }

            NameValueCollectionEx lData = DisplayDataGet ( );
            EventArgsBOData lArgs = new EventArgsBOData ( DataSource , lEditorsEnableInfo , lData );
            ( (EventHandlerBODataBound) Events[ _EventDataBound ] ) . Invoke ( lArgs );

            DisplayDataSet ( lData );

            System.Collections.ArrayList lEnabled = new System.Collections.ArrayList ( );
            System.Collections.ArrayList lDisabled = new System.Collections.ArrayList ( );
            foreach ( DictionaryEntry lEditor in lEditorsEnableInfo )
            {
               if( (bool) lEditor . Value )
               {
                  lEnabled . Add ( lEditor . Key );
               }
               else
               {
                  lDisabled . Add ( lEditor . Key );
               }
            }

            EditorsEnable ( (string[]) lDisabled . ToArray ( typeof ( string ) ) , false );
            EditorsEnable ( (string[]) lEnabled . ToArray ( typeof ( string ) ) , true );
         }
      }

      /// <summary>
      /// Raised once per Data row during layout, with the caption label and the editor name.
      /// </summary>
      private void OnDataItemCaptionPrepare ( string aDataItemName , AdvancedLabel aCaption )
      {
         if( base . Events[ _EventDataItemCaptionPrepare ] != null )
         { ( (EventHandlerDataItemCaptionPrepare) base . Events[ _EventDataItemCaptionPrepare ] ) . Invoke ( new EventArgsDataItemCaptionPrepare ( aCaption , aDataItemName ) );
         }
      }

      /// <summary>
      /// Shows the editor's error message, if any, when it gains focus, and otherwise hides any
      /// hint left by another editor.
      /// </summary>
      private void OnEditorFocus ( object aSender, EventArgs aEventArgs )
      {
			 BaseEdit baseEdit = (BaseEdit) aSender;

			 if ( baseEdit.ToolTip != null && baseEdit.ToolTip.Length > 0 )
			  {
				  ToolTipController.DefaultController.ShowHint( baseEdit.ToolTip, baseEdit , ToolTipLocation.RightTop);
 
				  return;
			  }
			  ToolTipController.DefaultController.HideHint();
      }

      /// <summary>
      /// Every change enables Save, pushes the value into dependent lookups, and enables the
      /// actions whose LookupField names this editor only while the value is non-null and the
      /// displayed text is non-empty. Value-change handlers then get the same snapshot-and-apply
      /// treatment as in OnDataBound. The editor must be registered in _EditorsDescription, which
      /// Prepare guarantees for every editor it creates.
      /// </summary>
      private void OnEditValueChanged ( object aSender , EventArgs aEventArgs )
      {
         SaveActionEnable ( true );

         BaseEdit lChangedEditor = (BaseEdit) aSender;

         BOColumnDescription lColumnDescription = (BOColumnDescription) _EditorsDescription[ lChangedEditor . Name ];

         DependEditorsUpdate ( lChangedEditor . EditValue , lColumnDescription );

         foreach ( FormsFramework.Common.Actions.Action lAction in Actions . Values )
         {
            if( lAction . LookupField == lChangedEditor . Name )
            {
               Actions . Enable ( lAction . Key , ( lChangedEditor . EditValue != null && lChangedEditor . Text != string.Empty ) );
            }
         }

         if( Events[ _EventValueChanged ] != null )
         { NameValueCollectionEx lEditorsEnableInfo = new NameValueCollectionEx ( );

            foreach ( BaseEdit lEditor in _Editors )
            {
               lEditorsEnableInfo . Add ( lEditor . Name , (bool) lEditor . Enabled );
            }

            NameValueCollectionEx lData = DisplayDataGet ( );

            EventArgsEditFormBOValueChanged lArgs = new EventArgsEditFormBOValueChanged ( DataSource , this , lChangedEditor . Name , lChangedEditor . EditValue , lEditorsEnableInfo , lData );
            ( (EventHandlerEditFormBOValueChanged) Events[ _EventValueChanged ] ) . Invoke ( lArgs );

            DisplayDataSet ( lData );

            System.Collections.ArrayList lEnabled = new System.Collections.ArrayList ( );
            System.Collections.ArrayList lDisabled = new System.Collections.ArrayList ( );
            foreach ( DictionaryEntry lEditor in lEditorsEnableInfo )
            {
               if( (bool) lEditor . Value )
               {
                  lEnabled . Add ( lEditor . Key );
               }
               else
               {
                  lDisabled . Add ( lEditor . Key );
               }
            }

            EditorsEnable ( (string[]) lDisabled . ToArray ( typeof ( string ) ) , false );
            EditorsEnable ( (string[]) lEnabled . ToArray ( typeof ( string ) ) , true );
         }
      }


      /// <summary>
      /// Works backward from the asterisk: finds its caption id in _MandatoryTexts, then the editor
      /// whose column uses that caption id, and shows the mandatory hint only if that editor is
      /// enabled. When several columns share a caption id, the first match wins.
      /// </summary>
      private void OnMandatoryTextMouseEnter ( object aSender , EventArgs aEventArgs )
      {
         string lCaptionResourceID = null;

         AdvancedLabel lCaption = (AdvancedLabel) aSender;

         foreach ( DictionaryEntry lObj in this._MandatoryTexts )
         { if( lObj . Value == lCaption )
            { lCaptionResourceID = (string) lObj . Key;
               break;
            }
         }

         string lName = null;

         foreach ( DictionaryEntry lEditorDescription in this._EditorsDescription )
         {
            if( ( (BOColumnDescription) lEditorDescription.Value ).CaptionResourceID == lCaptionResourceID )
            {
               lName = (string) lEditorDescription.Key;
               break;
            }
         }

         if( ( (BaseEdit) this._controls[ lName ] ).Enabled )
         {
            ToolTipController.DefaultController.ShowHint( this._stringMandatoryField, (AdvancedLabel)aSender, ToolTipLocation.BottomLeft );
         }
      }

      private void OnSizeChanged ( object aSender , EventArgs aEventArgs )
      {
         if( SizeMode == SizeMode.Center)
         {
            // Subtraction binds tighter than the shift, so each offset is (client - content) / 2
            // rounded down. A client 500 wide with content 300 gives X = 100, and content larger
            // than the client gives a negative offset.
            _pnlContent . Location = new Point ( ClientSize . Width - _pnlContent . Width >> 1 , ClientSize . Height - _pnlContent . Height >> 1 );
         }
      }
		/// <summary>
		///   Mimic method used in ActionPanel
		/// </summary>
		private object PropertyValueGet ( PropertyInfo aPropertyInfo )
      {
         if ( DataSource.IsNew )
         {
            object[] lAutoAttributes = aPropertyInfo.GetCustomAttributes(FrameworkBaseDefs.TYPE_AUTO_GENERATED_ATTRIBUTE, false);

            if (lAutoAttributes.Length != 0 && ((AutoGeneratedAttribute) lAutoAttributes[0]).AutoGenerate)
            {
              return _stringAuto;
            }
         }
         
         // Sentinel values stand for "no value" and are shown as an empty editor.
         if( PropertyValueNullCheck ( aPropertyInfo ) )
         { return null;
         }

         object lData = aPropertyInfo.GetValue(DataSource, null);

		  // Wrapped values are unwrapped so the editor receives the inner value.
		  if( lData is IValueContainer)
		   {
			   return ((IValueContainer) lData).Value;
		   }

		  return lData;
		}

      /// <summary>
      /// Reads the property and treats null or a per-type sentinel as empty: Int32.MinValue for
      /// int, 0 for byte, the framework DateTime and decimal null constants, and MinValue for
      /// double and float. The match is on the exact declared type, so a nullable int holding
      /// Int32.MinValue is not treated as empty, while a byte property holding 0 is.
      /// </summary>
      private bool PropertyValueNullCheck ( PropertyInfo aPropertyInfo )
      {
         object lData = aPropertyInfo . GetValue ( this . DataSource , null );

         if( lData == null )
         {
            return true;
         }

         Type lType = aPropertyInfo . PropertyType;

         if( ( lType == typeof ( int ) && lData . Equals ( Int32 . MinValue ) ) || ( lType == typeof ( byte ) && lData . Equals ( (byte )0) ) || ( lType == typeof ( DateTime ) && lData . Equals ( FrameworkBaseDefs . BC_DATETIME_PROPERTY_VALUE_NULL ) ) || ( lType == typeof ( decimal ) && lData . Equals ( FrameworkBaseDefs . BC_DECIMAL_PROPERTY_VALUE_NULL ) ) || ( lType == typeof ( double ) && lData . Equals ( Double . MinValue ) ) || ( lType == typeof ( float ) && lData . Equals ( Single . MinValue ) ) )
         {
            return true;
         }

         return false;
      }

		/// <summary>
		/// Rebuilds all controls for the current data source type. It empties every lookup table,
		/// detaches asterisk handlers, and clears the content panel, putting the button panel back
		/// first. It then creates controls column by column, runs the dependent updates marked for
		/// init, wires panel buttons and lookup actions, lays everything out, and sets focus.
		/// DataSource and Configuration must be set.
		/// </summary>
		private void Prepare ( )
      {
         _Editors . Clear ( );
         _editorsLabelsTable . Clear ( );
         _EditorsTable . Clear ( );
         _EditorsDescription . Clear ( );

         _controls . Clear ( );
         _customButtons . Clear ( );

         MandatoryTextsDispose ( );
         _MandatoryTexts . Clear ( );

         _pnlContent . Controls . Clear ( );
         _pnlContent . Controls . Add ( _pnlButtons );

         BaseEdit lFirstContentEditor = null;
         BaseEdit lSelectEditor = null;

         Type lDataSourceType = DataSource.GetType();

         PropertyInfo lPropertyInfo;
         AdvancedLabel lLabel, lAsteriskLabel;
         BaseEdit lEditor;
         ActionPanel lActionPanel;
         BOColumnDescription lColumn;
         BOColumnDescription[] lColumns = Configuration . Columns;
         for ( int lIndex = 0; lIndex < lColumns . Length; ++lIndex )
         { lColumn = lColumns[ lIndex ];

            switch ( lColumn . Kind )
            { case ColumnKind.Description:
                  lLabel = ColumnLabelGet ( );

                  _controls . Add ( lColumn . CaptionResourceID , lLabel );
                  _pnlContent . Controls . Add ( lLabel );
                  break;
               case ColumnKind.Data:
                  lLabel = ColumnLabelGet ( );

                  _controls . Add ( lColumn . CaptionResourceID , lLabel );
                  _pnlContent . Controls . Add ( lLabel );

                  // The column Name must match a public property of the data source; the editor,
                  // the asterisk rule and the initial value all come from it.
                  lPropertyInfo = lDataSourceType . GetProperty ( lColumn . Name );

                  lAsteriskLabel = ColumnMandatoryTextGet ( lPropertyInfo , lColumn );

                  // Added even when null, so EditorsEnable and LocationUpdate find an entry for
                  // every Data column.
                  _MandatoryTexts . Add ( lColumn . CaptionResourceID , lAsteriskLabel );

                  if( lAsteriskLabel != null )
                  { _pnlContent . Controls . Add ( lAsteriskLabel );
                  }

                  lEditor = ColumnEditorGet ( lPropertyInfo , lColumn );

                  _EditorsDescription . Add ( lEditor . Name , lColumn );

                  _controls . Add ( lEditor . Name , lEditor );

                  if( lFirstContentEditor == null )
                  {
                     lFirstContentEditor = lEditor;
                  }

                  if( lColumn . Selected )
                  {
                     lSelectEditor = lEditor;
                  }

                  _Editors . Add ( lEditor );
                  _EditorsTable . Add ( lEditor . Name , lEditor );
                  _editorsLabelsTable . Add ( lEditor . Name , lLabel );

                  _pnlContent . Controls . Add ( lEditor );
                  lEditor . Refresh ( );
                  break;
               case ColumnKind.Buttons:
                  lActionPanel = new ActionPanel ( ResourceAssembly );
                  lActionPanel . Align = HorizontalAlignment . Left;

                  _customButtons . Add ( _customButtons . Count , lActionPanel );

                  ButtonsAdd ( lColumn . Buttons , lActionPanel );

                  _pnlContent . Controls . Add ( lActionPanel );
                  break;
            }
         }

         // Run as a separate pass after every editor exists, because a dependent editor may come
         // later in the configuration.
         foreach ( BaseEdit lEditor2 in _Editors )
         {
            BOColumnDescription lColumnDescription = (BOColumnDescription) _EditorsDescription[ lEditor2.Name ];

            if( lColumnDescription . DependentUpdateOnInit )
            {
               DependEditorsUpdate ( lEditor2 . EditValue , lColumnDescription );
            }
         }


      if( Configuration.PanelButtons != null && Configuration.PanelButtons.Length != 0 )
      {
        _pnlButtons.Align = Configuration.Align;
        ButtonsAdd(Configuration.PanelButtons, _pnlButtons);

        // At first display Save is enabled only for a new object, and Cancel only for a hosted
        // form.
        Actions.Enable(FixedCommand.Save, NewObjectEditing);
        Actions.Enable(FixedCommand.Cancel, !_standAloneMode);
      }

      // An action tied to a lookup field starts enabled only when that property currently has a
      // non-null value.
      foreach ( FormsFramework.Common.Actions.Action lAction in Actions . Values )
		{ if( lAction.LookupField . Length > 0 )
		  { Actions.Enable(lAction.Key, lDataSourceType.GetProperty(lAction.LookupField).GetValue(DataSource, null) != null);
		  }
		}

      ((IMultiLanguage)this).LanguageUpdate();

      // Requires at least one Data column; otherwise lFirstContentEditor is still null here.
      if ((lSelectEditor != null) && lSelectEditor.Enabled)
      {
         lSelectEditor.Select();
      }
      else
      {
         lFirstContentEditor.Select();
      }
    }

		// FixedCommand.Save
		private void SaveProcess ( )
      {
			  // Loads the editable, enabled editors' values into the object. A load failure or any
			  // validation error shows messages on the matching editors and stops before any save
			  // event.
			  if ( !DataSource.Load(DisplayDataGet(false), (NameValueCollectionEx) null) || DataSource.HasErrors )
			  {
				 ErrorsShow ( DataSource . ErrorMessagesGet ( ) );
				return;
			  }

			  if( Events[ _EventBeforeSave ] != null )
			  { EventArgsBOBefore lArgs = new EventArgsBOBefore ( DataSource );
				 ( (EventHandlerBOBefore) Events[ _EventBeforeSave ] ) . Invoke ( lArgs );

				 // A before-save handler can veto the save; errors it recorded on the object are
				 // displayed.
				 if( lArgs . CancelRequire )
				 {
					if( DataSource . HasErrors )
					{
					  ErrorsShow ( DataSource . ErrorMessagesGet ( ) );
					 }
					 return;
				 }
			  }

         DataSource.DirtyMark();

			  // A missing object triggers the same path as Refresh: the flag is set, a message is
			  // shown, and Cancel is performed. Any other failure shows the object's errors if it
			  // reports any, and otherwise is rethrown wrapped in ExceptionFramework.
			  try
			  { DataSource.EndEdit();
			  }
			  catch ( ExceptionBusinessObjectNotExists )
			  { _ObjectWasDeletedDuringEdit = true;
			 	AdvancedMessageBox . Show ( this , ResourceUtils . StringGet ( BusinessObjectDMC_Message_BODoesNotExist , Assembly . GetExecutingAssembly ( ) ) , null , MessageBoxButtons . OK , MessageBoxIcon . Error );

				 ( this as IActionListener ) . ActionPerform ( FixedCommand.Cancel, null ); return;
			  }
			  catch ( Exception x )
			  {
				 if( DataSource . HasErrors )
				 {
					 ErrorsShow ( DataSource . ErrorMessagesGet ( ) );
					return;
				 }

				 throw new ExceptionFramework ( "BusinessObjectDMC cannot perform DataSource.EndEdit" , x );
			  }

			  // Success clears error marks and the dirty state before after-save handlers run.
			  ErrorsHide ( );

			  SaveActionEnable ( false );

			  if ( Events[_EventAfterSave] != null ){
				  ( (EventHandlerBOAfter) Events[_EventAfterSave] ) . Invoke ( new EventArgsBOAfter ( DataSource ) );
			  }
		}

      /// <summary>
      /// Acts only when the dirty state flips. Save follows the flag, Cancel follows it in
      /// stand-alone mode, and string-keyed actions marked DisableOnEdit get the opposite. After
      /// the first edit, Save turns on and those actions turn off, and later edits change nothing
      /// until a save or cancel clears the flag.
      /// </summary>
      private void SaveActionEnable ( bool aEnable )
      {
         if( _wasChanged != aEnable )
         {
            _wasChanged = aEnable;

            Actions . Enable ( FixedCommand.Save, aEnable );

            if( _standAloneMode )
            {
               Actions . Enable ( FixedCommand.Cancel, aEnable );
            }

            foreach ( FormsFramework.Common.Actions.Action lAction in Actions . Values )
            {
               if( lAction . Key is string && lAction . DisableOnEdit )
               {
                  Actions . Enable ( lAction . Key , !_wasChanged );
               }
            }
         }
      }

		/// <summary>
		/// Detaches this control's handlers from the current editors and asterisks and disposes the
		/// action collection; the base cleanup runs even if that throws.
		/// </summary>
		protected override void Dispose ( bool aDisposing )
      {
         try
         {
            if( aDisposing )
            {
               foreach ( BaseEdit lEdit in this._Editors )
               {
						lEdit . Enter -= OnEditorFocus;
                  lEdit . EditValueChanged -= new EventHandler ( OnEditValueChanged );
               }
               MandatoryTextsDispose ( );
					((IDisposable)this._Actions).Dispose();
            }
         }
         finally
         {
            base . Dispose ( aDisposing );
         }
      }

      #endregion

      #region Methods (Public)

      /// <summary>
      /// DataSource must be set. A new runtime type rebuilds the form, and the same type only
      /// reloads values. In ReadOnly mode string-keyed actions take their read-only enabled and
      /// visible settings. Always returns true.
      /// </summary>
      public bool DataBind ( )
      {
		  if ( _isDataSourceTypeChanged )
			{
			  Prepare ( );
			}
         else
         {
            DataInitialize ( );
         }

         #region Actions

      if( ReadOnly )
      { foreach ( FormsFramework.Common.Actions.Action lAction in Actions . Values )
			{ if( lAction . Key is string )
			  {
				 Actions.Enable(lAction.Key, !lAction.DisableOnReadOnly);
				 Actions.Visible(lAction.Key, lAction.VisibleOnReadOnly);
			  }
			}
      }

			// Starts an edit session on the object, which Save ends with EndEdit and Cancel ends
			// with CancelEdit.
			DataSource . BeginEdit ( );

      // Cleared only after the rebuild, so the next bind with the same type goes through
      // DataInitialize.
      _isDataSourceTypeChanged = false;

			OnDataBound ( );

			if( RaiseValueChangedOnDataBind )
			{ foreach ( BaseEdit lEditor in this._Editors )
				{
					OnEditValueChanged ( lEditor , EventArgs . Empty );
				}
			}

			// Clears the flag without touching actions, so Save keeps whatever state the calls
			// above left it in, and the next real edit re-runs the enabling in SaveActionEnable.
			_wasChanged = false;

			#endregion

			return true;
        }

        public void Deinitialize ( )
        {
        }

        /// <summary>
        /// Looks up an editor by its column name.
        /// </summary>
        public BaseEdit EditorGet ( string aName )
        {
         return _EditorsTable[ aName ] as BaseEdit;
        }

      public void Initialize ( ModuleShowInfo aShowInfo )
      {
         // Only stored; it affects editors built by the next Prepare and the action settings of
         // the next DataBind.
         ReadOnly = aShowInfo.ReadOnly;
      }

        /// <summary>
        /// Returns the caption label of the editor with the given column name.
        /// </summary>
        public AdvancedLabel LabelGet ( string aName )
        {
         return _editorsLabelsTable[ aName ] as AdvancedLabel;
        }

			/// <summary>
			///   Updates controls' position because the text can have changed
			/// </summary>
			public void LocationUpdate ( )
      {
			 // Keeps the current caption texts and does not raise caption-prepare events.
			 LocationUpdate ( false , true );
      }

			#endregion

        #region Properties (Public)

         [Browsable(false)]
         public IButtonControl AcceptButton
         {
            get { return _AcceptButton; }
         }

			[Browsable(false)]
         public ActionCollection Actions
         {
            get { return _Actions; }
         }

			[Browsable(false)]
         public IButtonControl CancelButton
         {
            get { return _CancelButton; }
         }

			[Browsable ( false )]
         [DefaultValue ( null )]
         public BOConfiguration Configuration
         {
            // Built on first access from the current ConfigurationFile and ResourceAssembly; later
            // changes to either do not reload it.
            get
            {
               if( _Configuration == null )
               {
                  _Configuration = new BOConfiguration ( ConfigurationFile , ResourceAssembly );
               }

               return _Configuration;
            }
         }

         [DefaultValue ( null )]
         public string ConfigurationFile
         {
            get { return _ConfigurationFile; }
            set { _ConfigurationFile = value; }
         }

			/// <summary>
			///   Must be set before Layout() is performed
			/// </summary>
			[Browsable ( false )]
         public IBusinessObject DataSource
         {
            get { return _DataSource; }
            set
            {
               // Assigning the same instance does nothing. Switching to or from null, or to an
               // object of another runtime type, schedules a full rebuild on the next DataBind. A
               // different object of the same type reuses the editors.
               if( _DataSource != value )
               {
                  if( _DataSource == null || value == null || ( (object) _DataSource ) . GetType ( ) != ( (object) value ) . GetType ( ) )
                  {
                     _isDataSourceTypeChanged = true;
                  }

                  _DataSource = value;
               }
            }
         }

			[Browsable ( false )]
         public ICollection Editors
         {
            // Live values of the name-to-editor table built by Prepare.
            get { return _EditorsTable . Values; }
         }
         /// <summary>
         /// Backing field of NewObjectEditing: it decides Save's initial state, whether Cancel
         /// deletes the object, and it is passed to the editor factory.
         /// </summary>
         private bool _NewObjectEditing;
         private bool _ObjectWasDeletedDuringEdit;

			/// <summary>
			/// Width of column of labels.
			/// </summary>
			[Browsable ( false )]
         public int? LabelColumnWidth
         {
            get { return _LabelColumnWidth; }
            set { _LabelColumnWidth = value; }
         }
         /// <summary>
         /// Null means the widest measured horizontal label sets the label column.
         /// </summary>
         private int? _LabelColumnWidth;

         public bool ObjectWasDeletedDuringEdit
         {
            get { return _ObjectWasDeletedDuringEdit; }
         }

			[Browsable ( false )]
         [DefaultValue ( null )]
         public Assembly ResourceAssembly
         {
				get { return _ResourceAssembly; }
				// Forwarded to the bottom button panel. Custom button panels receive the assembly
				// when Prepare creates them, so a later change does not reach panels that already
				// exist.
				set
				{
				  Assembly lAssembly = value;
				  _ResourceAssembly = value;
				  _pnlButtons.ResourceAssembly = lAssembly;
				}
			}

			[DefaultValue ( false )]
        public bool RaiseValueChangedOnDataBind
        {
         get {
               return _RaiseValueChangedOnDataBind;
             }
         set {
               _RaiseValueChangedOnDataBind = value;
             }
         }

			[DefaultValue ( false )]
        public bool ReadOnly
        {
         // Read when Prepare builds editors and asterisks. Rebinding an object of the same type
         // does not rebuild them, so a change takes full effect only after a type change.
         get { return _ReadOnly; }
         set { _ReadOnly = value; }
         }

			[DefaultValue ( false )]
         public bool NewObjectEditing
         {
            get { return _NewObjectEditing; }
            set { _NewObjectEditing = value; }
         }

			[DefaultValue ( default ( SizeMode ) )]
			public SizeMode SizeMode
         {
            // Auto and Center fit the control to its content; Stretch fits editors to the fill
            // panel width during LocationUpdate.
            get { return _SizeMode; }
            set { _SizeMode = value; }
         }

			/// <summary>
			/// Event accessors store delegates in the control's Events list under the key objects
			/// declared above; the raising code casts the stored delegate back to the handler type.
			/// </summary>
			public event EventHandlerBOAfter EventAfterSave
         {
            add { Events.AddHandler ( _EventAfterSave , value ); }
            remove { Events.RemoveHandler ( _EventAfterSave , value ); }
         }

			public event EventHandlerBOBefore EventBeforeSave
         {
            add { Events.AddHandler ( _EventBeforeSave, value ); }
            remove { Events.RemoveHandler ( _EventBeforeSave, value ); }
         }

			public event EventHandlerBODataBound EventDataBound
         {
            add { Events.AddHandler ( _EventDataBound, value ); }
            remove { Events.RemoveHandler ( _EventDataBound, value ); }
         }

			/// <summary>
			/// Raised only for string action keys. The handler returns whether it handled the
			/// click, and only then are its changed data, dependent data and error flag applied.
			/// </summary>
			public event EventHandlerBOButtonClick EventButtonClick
         {
            add { Events.AddHandler ( _EventButtonClick, value ); }
            remove { Events.RemoveHandler ( _EventButtonClick, value ); }
         }

			/// <summary>
			/// Raised at the end of the Cancel branch, after the object's edit has been abandoned.
			/// </summary>
			public event EventHandlerBOAfter EventClose
         {
            add { Events.AddHandler ( _EventClose, value ); }
            remove { Events.RemoveHandler ( _EventClose, value ); }
         }

			public event EventHandlerEditFormBOValueChanged EventValueChanged
         {
            add { Events.AddHandler ( _EventValueChanged, value ); }
            remove { Events.RemoveHandler ( _EventValueChanged, value ); }
         }

			public event EventHandlerDataItemCaptionPrepare EventDataItemCaptionPrepare
         {
            add { base . Events . AddHandler ( _EventDataItemCaptionPrepare , value ); }
            remove { base . Events . RemoveHandler ( _EventDataItemCaptionPrepare , value ); }
         }
			///
			/// This event is used to get Repository item for domain editor control
			///
			public event EventHandlerLookupPrepare EventLookupPrepare
         {
            // Handlers are read when editors are created, so they must be attached before the
            // DataBind that runs Prepare.
            add { Events.AddHandler ( _EventLookupPrepare, value ); }
            remove { Events.RemoveHandler ( _EventLookupPrepare, value ); }
         }

        #endregion

		/// <summary>
		/// _pnlButtons holds the configuration's panel buttons, docked at the bottom of
		/// _pnlContent, which in turn sits inside _pnlFill.
		/// </summary>
		private ActionPanel _pnlButtons;
		AdvancedPanel _pnlContent;
		AdvancedPanel _pnlFill;

		#region IActionListener Members

		object IActionListener.ActionPerform ( object aKey , object aState )
		{
			// Disallowed actions return null without raising any event.
			if(!Actions.IsAllowed(aKey))
				return null;

			//
			// Virtual control events
			//
			if( aKey is FixedCommand )
			  return DmcFixedCommandButtonClick ( (FixedCommand) aKey );

			//
			// Custom UI events
			//
			if( aKey is string )
			{ bool lHandled = false; EventArgsBOButtonClick lArgs = null;

				if(Events[_EventButtonClick] != null)
				{
				  // Handlers see the display data including disabled editors.
				  lArgs = new EventArgsBOButtonClick ( DataSource , (string) aKey , DisplayDataGet ( ) );
				  lHandled = ( (EventHandlerBOButtonClick) Events[_EventButtonClick] ) . Invoke ( lArgs );
				}

				if( lHandled )
				{
					// 1. data changes
					foreach(DictionaryEntry lData in lArgs.ChangedData)
					{
						foreach(BaseEdit lEditor in this._Editors)
						{
							if(lEditor.Name == (string) lData.Key)
							{
								lEditor.EditValue = lData.Value;
								break;
							}
						}
					}

					// 2. dependent editors update
					foreach( DictionaryEntry lDependentData in lArgs.DependetData )
					{
						foreach( BaseEdit lEditor in this._Editors)
						{
							if( lEditor.Name == (string) lDependentData.Key )
							{
								if( lEditor is AdvancedComboBoxEdit )
								{
								  AdvancedComboBoxEdit lAdvancedComboBoxEdit = (AdvancedComboBoxEdit) lEditor;
								  foreach( DictionaryEntry lDependentValue in (IDictionary) lDependentData.Value )
								  {
									 lAdvancedComboBoxEdit.Properties.DataSource.GetType().GetProperty((string)lDependentValue.Key).
																 SetValue(lAdvancedComboBoxEdit.Properties.DataSource, lDependentValue.Value, null);
								  }
								  lAdvancedComboBoxEdit.Properties.DataBind();
								}
								else if( lEditor is AdvancedComboBox )
								{
								  AdvancedComboBox lAdvancedComboBox = (AdvancedComboBox) lEditor;
								  foreach( DictionaryEntry lDependentValue in (IDictionary) lDependentData.Value )
								  {
									 lAdvancedComboBox.Properties.DataSource.GetType().GetProperty((string)lDependentValue.Key).
																 SetValue(lAdvancedComboBox.Properties.DataSource, lDependentValue.Value, null);
								  }
			
								  lAdvancedComboBox.Properties.DataBind();
								}
								else
								{
									throw new ExceptionFramework ( "Unknown type of editor = " + lEditor . GetType ( ) );
								}
								break;
							}
						}
					}
               // A handled click counts as an edit, so Save becomes available even if no value
               // changed.
               SaveActionEnable(true);
					if( lArgs.ShowErrors )
					{
						ErrorsShow(DataSource.ErrorMessagesGet());
					}
				}

				// Returns the boxed handled flag for string keys; null means the key type was not
				// recognized.
				return lHandled;
			}

			return null;
		}

		#endregion

         #region IMultiLanguage Members

         /// <summary>
         /// Both strings come from this library's own assembly. The full relayout that follows
         /// reloads captions from ResourceAssembly and raises caption-prepare events.
         /// </summary>
         void IMultiLanguage.LanguageUpdate()
         {
            Assembly lAssembly = Assembly.GetExecutingAssembly();
            this._stringAuto = ResourceUtils.StringGet(BusinessObjectDMC_Control_auto, lAssembly);
            this._stringMandatoryField = ResourceUtils.StringGet(BusinessObjectDMC_Control_MandatoryField, lAssembly);

            LocationUpdate(true, false);
         }

         #endregion

         #region IAdornmentsDesign Members

         /// <summary>
         /// Design-time look: simple borders, content filling the fill panel, and the button panel
         /// given 20% of that height, truncated. A content height of 203 gives 40.
         /// </summary>
         void IAdornmentsDesign.AdornmentsPaint()
         {
            this._pnlContent.BorderStyle = AdvancedBorderStyle.Simple;
            this._pnlButtons.BorderStyle = AdvancedBorderStyle.Simple;

            this._pnlContent.Size = _pnlFill.Size;

            //  Do 20% of free space
            this._pnlButtons.Height = (int) ( this._pnlContent.Height * 0.2 );
         }

         #endregion
   }
}
