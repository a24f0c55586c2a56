/*
 * A borderless navigator with tooltips that builds one custom button per
 * Configuration.PanelButtons entry, registers each as an Action in the caller's ActionCollection,
 * and fills in localized hints. It shows or hides the standard moving and editing buttons
 * according to the configuration. Configuration and ResourceAssemblyField need to be set before
 * ActionsBuild, which stores the action collection and runs UpdateButtons. LanguageUpdate and
 * changes to GridEdit run UpdateButtons again, refreshing hints and visibility.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.DMC.Configuration;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using ResourceUtils=FrameworkBase.Utils.ResourceUtils;

namespace FormsFramework.XL.DMC.Navigator
{
	/// <summary>
	/// Наследник ControlNavigator в котором: убрана рамка,
	/// добавлены необходимые кнопки, реализован интерфейс
	/// IMultiLanguage.
	/// </summary>
    internal sealed class DMCNavigatorControl: DevExpress.XtraEditors.ControlNavigator, IMultiLanguage
    {
        #region Fields

        private ActionCollection _actions;
        private BCConfiguration _configuration;
        /// <summary>
        /// Stays null until the first build, and afterwards acts as the built marker.
        /// </summary>
        private DevExpress.XtraEditors.NavigatorCustomButton[] _buttons;
        private Assembly _resourceAssembly;
        /// <summary>
        /// While true, the Edit, EndEdit and CancelEdit buttons are hidden.
        /// </summary>
        private bool _gridEdit;

        #endregion

        #region Constructor

        public DMCNavigatorControl() : base()
		{
			this.BorderStyle = BorderStyles.NoBorder;
            this.ShowToolTips = true;
		}
       
        #endregion

        #region NavigatorButtons

        private void BuildNavigatorButtons()
        {
            // Buttons are created only once; later calls only refresh hints through the caller. A
            // change to PanelButtons after the first build is therefore not picked up.
            if (_buttons != null)
            {
                return;
            }

            ArrayList arrayList = new ArrayList();
            // Image indexes for custom actions are shifted past one slot per ButtonType name. For
            // an enum with N names, an action image index of 2 becomes N+2.
            int buttonTypeCount = Enum.GetNames(typeof(ButtonType)).Length;

            foreach (ButtonDescription buttonDescription in
                Configuration.PanelButtons)
            {
                DMCNavigatorButton button = new DMCNavigatorButton();
                // The caption resource ID is kept in Tag, where NavigatorButtonsTextUpdate reads
                // it to look up hints.
                button.Tag = buttonDescription.CaptionResourceID;

                if(buttonDescription.Action.DescriptionKind == ActionKind.FixedCommand)
                {
                    // For fixed commands, the action key itself, cast to int, is used as the image
                    // index.
                    button.ImageIndex = (int)buttonDescription.Action.Key;
                }
                else if (buttonDescription.Action.ImageIndex != -1)
                {
                    // An index of −1 means the action has no image, and the button keeps its
                    // default ImageIndex.
                    button.ImageIndex = buttonDescription.Action.ImageIndex + buttonTypeCount;
                }

                arrayList.Add(button);

                // _actions has to be set already; ActionsBuild does this before it calls
                // UpdateButtons.
                _actions.Add(new FormsFramework.Common.Actions.Action(buttonDescription.Action, new ActionItemDMCNavigatorButton(button)));
            }

            _buttons = (DMCNavigatorButton[]) arrayList.ToArray(typeof(DMCNavigatorButton));
            this.Buttons.CustomButtons.AddRange(_buttons);
        }

        private void NavigatorButtonsTextUpdate()
        {
            BuildNavigatorButtons();

            foreach(DMCNavigatorButton button in _buttons)
            {
                // The hint key is the caption ID plus "_Hint", so "Save" looks up "Save_Hint". If
                // no text is found, the hint is derived from the caption string instead.
                string hint = ResourceUtils.StringGet((string)button.Tag + "_Hint", ResourceAssemblyField);
                if(String.IsNullOrEmpty(hint))
                {
                    button.Hint = 
                        BusinessCollectionDMCBase.HintFromCaptionConstruct(ResourceUtils.StringGet((string)button.Tag, ResourceAssemblyField));
                }
                else
                {
                    button.Hint = hint;
                }
            }
        }

        /// <summary>
        /// Sets visibility, hints and fixed image indexes 7–9 on the standard editing buttons. The
        /// hints come from the assembly that contains this control, not from ResourceAssemblyField.
        /// </summary>
        private void SetBaseButtonsVisible(bool editingButonns)
        {
            Assembly uiResourceAssembly = Assembly.GetExecutingAssembly();

            NavigatorButton endEdit = Buttons.EndEdit;
            endEdit.Visible = editingButonns;
            Buttons.EndEdit.Hint = ResourceUtils.StringGet(
                "DMCNavigator_Control_Hint_EndEdit", uiResourceAssembly);
            Buttons.EndEdit.ImageIndex = 8;
            Buttons.CancelEdit.Visible =  editingButonns;
            Buttons.CancelEdit.Hint  = ResourceUtils.StringGet(
                "DMCNavigator_Control_Hint_CancelEdit", uiResourceAssembly);
            Buttons.CancelEdit.ImageIndex = 9;
            Buttons.Edit.Visible =  editingButonns;
            Buttons.Edit.Hint = ResourceUtils.StringGet(
                "DMCNavigator_Control_Hint_Edit", uiResourceAssembly);
            Buttons.Edit.ImageIndex = 7;
        }

        /// <summary>
        /// Does the same for the six moving buttons, with fixed image indexes 10–15.
        /// </summary>
        private void SetMovingButonsVisible(bool movingButonns)
        {
            System.Reflection.Assembly uiResourceAssembly =
                System.Reflection.Assembly.GetExecutingAssembly();

            NavigatorButton first = Buttons.First;
            first.Visible = movingButonns;
            Buttons.First.Hint = ResourceUtils.StringGet(
                    "DMCNavigator_Control_Hint_First", uiResourceAssembly);
            Buttons.First.ImageIndex = 10;
            Buttons.Prev.Visible = movingButonns;
            Buttons.Prev.Hint = ResourceUtils.StringGet(
                    "DMCNavigator_Control_Hint_Prev", uiResourceAssembly);
            Buttons.Prev.ImageIndex = 12;
            Buttons.PrevPage.Visible = movingButonns;
            Buttons.PrevPage.Hint = ResourceUtils.StringGet(
                    "DMCNavigator_Control_Hint_PrevPage", uiResourceAssembly);
            Buttons.PrevPage.ImageIndex = 11;
            Buttons.NextPage.Visible = movingButonns;
            Buttons.NextPage.Hint = ResourceUtils.StringGet(
                    "DMCNavigator_Control_Hint_NextPage", uiResourceAssembly);
            Buttons.NextPage.ImageIndex = 14;
            Buttons.Next.Visible = movingButonns;
            Buttons.Next.Hint = ResourceUtils.StringGet(
                    "DMCNavigator_Control_Hint_Next", uiResourceAssembly);
            Buttons.Next.ImageIndex = 13;
            Buttons.Last.Visible = movingButonns;
            Buttons.Last.Hint = ResourceUtils.StringGet(
                "DMCNavigator_Control_Hint_Last", uiResourceAssembly);
            Buttons.Last.ImageIndex = 15;
        }

        /// <summary>
        /// Returns whether the navigator has anything to show. It returns false when there is no
        /// configuration or when NavigatorVisible is off. For example, with moving buttons off,
        /// editing on but AllowGridEdit false, and no custom buttons, the result is false and the
        /// standard buttons keep their earlier visibility.
        /// </summary>
        private bool UpdateButtons()
        {
            bool visibleButtons = true;
            if(Configuration == null)
            {
                return false;
            }

            if(Configuration.NavigatorVisible)
            {
                NavigatorButtonsTextUpdate();

                // The custom button count is read after NavigatorButtonsTextUpdate has built them,
                // so panel buttons alone can make the navigator visible.
                visibleButtons = Configuration.MovingButtonsVisible ||
                    (Configuration.EditingButtonsVisible &&
                    Configuration.AllowGridEdit) ||
                    Buttons.CustomButtons.Count > 0;

                if (visibleButtons)
                {
                    // The finally block makes sure EndUpdate is called even if setting a hint
                    // throws.
                    Buttons.BeginUpdate();
                    try
                    {
                        SetMovingButonsVisible(Configuration.MovingButtonsVisible);
                        // Editing buttons appear only when the configuration allows both editing
                        // and grid edit, and GridEdit is currently false.
                        SetBaseButtonsVisible(Configuration.EditingButtonsVisible &&
                            Configuration.AllowGridEdit && !GridEdit);
                    }
                    finally
                    {
                        Buttons.EndUpdate();
                    }
                }
            }
            else
            {
                visibleButtons = false;
            }
        
            return visibleButtons;
        }

        #endregion

        #region IMultiLanguage members

        void IMultiLanguage.LanguageUpdate()
        {
            // The visibility result is discarded here; only hints and button states are refreshed.
            UpdateButtons();
        }

        System.Reflection.Assembly IMultiLanguage.ResourceAssembly
        {
            get
            {
                return ResourceAssemblyField;
            }
        }

        public bool ActionsBuild(ActionCollection actions)
        {
            _actions = actions;
            // The return value tells the caller whether the navigator has visible content.
            return UpdateButtons ();
        }

        #endregion
       
        #region Properties

        public BCConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                _configuration = value;
            }
        }

        public Assembly ResourceAssemblyField
        {
            get
            {
                return _resourceAssembly;
            }
            set
            {
                _resourceAssembly = value;
            }
        }

        public bool GridEdit
        {
            get
            {
                return _gridEdit;
            }
            set
            {
                // Setting the same value returns early and skips a button refresh.
                if(_gridEdit == value)
                {
                    return;
                }


                _gridEdit = value;
                UpdateButtons();
            }
        }

        #endregion
    }
}
