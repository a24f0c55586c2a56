/*
 * Builds a row or column of buttons from a configuration file. DataBind reads ConfigurationFile
 * through APConfiguration to get the button descriptions, the alignment and the flow direction.
 * RebuildButtons then recreates one AdvancedButton per description, each registered as an Action
 * and keyed by its action key. PrepareShowActions sets each button's text and size, sizes the
 * inner FlowLayoutPanel and then this panel including the Border margins, and the resulting size
 * change repositions the flow panel according to Align. Actions performed through IActionListener
 * reach EventButtonClick handlers only when Actions allows the key.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using FormsFramework.Designers;
using FormsFramework.Windows.Forms.DMC.Configuration;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using FrameworkBase.Utils;
namespace FormsFramework.Windows.Forms.DMC
{
	[ToolboxItem(true)]
	[Designer(typeof(XL.DMC.Navigator.DMCNavigatorControlDesigner))]
	public sealed class ActionPanel : AdvancedPanel, IActionListener, IMultiLanguage, IAdornmentsDesign
	{
		/// <summary>
		/// Ends up referencing the last created button whose kind includes the Accept flag, and the
		/// same holds for _cancelButton with Cancel.
		/// </summary>
		private IButtonControl _acceptButton;
		private ActionCollection _actions;
		private HorizontalAlignment _align = HorizontalAlignment.Right;
		private Rectangle _border;
		private ButtonDescription[] _buttonDescriptions;
		/// <summary>
		/// Maps each action key to its button. Hashtable.Add throws on a duplicate key, so
		/// descriptions need distinct action keys.
		/// </summary>
		private readonly Hashtable _buttons = new Hashtable();
		private IButtonControl _cancelButton;
		private string _configurationFile;
		/// <summary>
		/// Stays true until DataBind runs, and becomes true again whenever ConfigurationFile
		/// changes to a new value.
		/// </summary>
		private bool _needsBinding = true;
		private readonly FlowLayoutPanel _flowPanel;
		private bool _readOnly;
		private Assembly _resourceAssembly;
		private readonly object _eventButtonClickKey = new object();

		public ActionPanel()
		{
			CreateHandle();
			FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
			// The flow panel starts at zero size; PrepareShowActions later sizes it to fit the buttons.
			flowLayoutPanel.Size = Size.Empty;
			_flowPanel = flowLayoutPanel;
			base.Controls.Add(_flowPanel);
			// The Rectangle serves as four margins. With FromLTRB, Left and Right both read back
			// SPACER_BORDER_WIDTH, and Top and Bottom both read back SPACER_BORDER_HEIGHT.
			_border = Rectangle.FromLTRB(AdvancedStyles.SPACER_BORDER_WIDTH, AdvancedStyles.SPACER_BORDER_HEIGHT, AdvancedStyles.SPACER_BORDER_WIDTH, AdvancedStyles.SPACER_BORDER_HEIGHT);
			_actions = new ActionCollection(this);
		}

		public ActionPanel(Assembly aResourceAssembly) : this()
		{
			ResourceAssembly = aResourceAssembly;
		}

		/// <summary>
		/// Places the flow panel at Border.Top and positions it horizontally by Align. For example,
		/// with a width of 300, a flow width of 200 and Border.Right of 10, Right alignment gives x
		/// = 90 and Center gives x = 50.
		/// </summary>
		private void UpdateFlowPanelLocation()
		{
			SuspendLayout();
			try
			{
				int x = 0;
				switch (Align)
				{
				case HorizontalAlignment.Left:
					x = Border.Left;
					break;
				case HorizontalAlignment.Center:
					x = (Width - _flowPanel.Width) / 2;
					break;
				case HorizontalAlignment.Right:
					x = Width - _flowPanel.Width - Border.Right;
					break;
				}
				_flowPanel.Location = new Point(x, Border.Top);
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		private void CreateButtons()
		{
			int num = 0;
			// This requires _buttonDescriptions to be set, and buttons are added in description
			// order.
			int length = _buttonDescriptions.Length;
			while (num < length)
			{
				ButtonDescription description = _buttonDescriptions[num];
				AdvancedButton advancedButton = CreateButton(description);
				_flowPanel.Controls.Add(advancedButton);
				_buttons.Add(description.Action.Key, advancedButton);
				num++;
			}
		}

		private AdvancedButton CreateButton(ButtonDescription description)
		{
			AdvancedButton advancedButton = new AdvancedButton();
			// Each button is registered in Actions with an adapter over it, which links the
			// description's action to this button.
			Actions.Add(new FormsFramework.Common.Actions.Action(description.Action, new ActionItemAdvancedButton(advancedButton)));
			// These are flag tests, so a single description can make its button both the accept
			// and the cancel button.
			if ((description.Kind() & ActionButtonKind.Accept) == ActionButtonKind.Accept)
			{
				_acceptButton = advancedButton;
			}
			if ((description.Kind() & ActionButtonKind.Cancel) == ActionButtonKind.Cancel)
			{
				_cancelButton = advancedButton;
			}
			return advancedButton;
		}

		private object OnButtonClick(object key)
		{
			object result;
			// With no handler attached the result is a boxed false. With several handlers, the
			// delegate call returns the last handler's result.
			if (Events[_eventButtonClickKey] == null)
			{
				result = false;
			}
			else
			{
				result = ((EventHandlerCustomButtonClick)Events[_eventButtonClickKey]).Invoke(new EventArgsCustomButtonClick(key));
			}
			return result;
		}

		private void RebuildButtons()
		{
			SuspendLayout();
			try
			{
				// The controls, the key map and the actions are cleared before recreating, because
				// re-adding an existing key to _buttons would throw.
				_flowPanel.Controls.Clear();
				_buttons.Clear();
				Actions.Clear();
				CreateButtons();
				((IMultiLanguage)this).LanguageUpdate();
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		/// <summary>
		/// Replaces the action collection and descriptions and creates buttons without clearing the
		/// existing ones or laying them out. Any key still in _buttons makes the Add throw.
		/// </summary>
		internal void ButtonsAdd(ButtonDescription[] descriptions, ActionCollection actions)
		{
			_actions = actions;
			_buttonDescriptions = descriptions;
			CreateButtons();
		}

		internal void Clear()
		{
			_actions.Clear();
			// Once descriptions are null, LanguageUpdate does nothing until new ones are supplied.
			_buttonDescriptions = null;
			_flowPanel.Controls.Clear();
			_buttons.Clear();
		}

		internal void ButtonText(object key, string captionResourceId)
		{
			ButtonDescription[] array = _buttonDescriptions;
			int i = 0;
		    while (i < array.Length)
		    {
		        ButtonDescription buttonDescription = array[i];
		        // Only the first description with a matching key is considered. If its caption is
		        // unchanged the loop stops without relayout, and an unknown key does nothing.
		        if (buttonDescription.Action.Key.Equals(key))
		        {
		            if (!(buttonDescription.CaptionResourceID != captionResourceId))
		            {
		                break;
		            }
		            buttonDescription.CaptionResourceIDSet(captionResourceId);
		            PrepareShowActions();
		            return;
		        }
		        else
		        {
		            i++;
		        }
		    }
		}

		internal void PrepareShowActions()
		{
			SuspendLayout();
			try
			{
				// These accumulate the tallest button height, the widest button width, the running
				// horizontal extent and the running vertical extent.
				int num = 0;
				int num2 = 0;
				int num3 = 0;
				int num4 = 0;
				AdvancedButton advancedButton = null;
				ButtonDescription[] array = _buttonDescriptions;
				for (int i = 0; i < array.Length; i++)
				{
					ButtonDescription buttonDescription = array[i];
					advancedButton = (AdvancedButton)_buttons[buttonDescription.Action.Key];
					if (FlowDirection == FlowDirection.LeftToRight || FlowDirection == FlowDirection.RightToLeft)
					{
						advancedButton.Location = new Point(num3, 0);
						// Left alignment puts the spacing after each button and other alignments
						// put it before.
						advancedButton.Margin = ((_align == HorizontalAlignment.Left) ? new Padding(0, 0, AdvancedStyles.SPACER_BUTTON_WIDTH, 0) : new Padding(AdvancedStyles.SPACER_BUTTON_WIDTH, 0, 0, 0));
					}
					else
					{
						advancedButton.Location = new Point(0, num4);
						advancedButton.Margin = new Padding(0, 0, 0, AdvancedStyles.SPACER_BUTTON_HEIGHT);
					}
					advancedButton.Text = ResourceUtils.StringGet(buttonDescription.CaptionResourceID, ResourceAssembly);
					advancedButton.Size = advancedButton.CalcBestSize();
					// A description size of 0 means the style default applies. Either value only
					// raises the CalcBestSize result and never shrinks a button below it.
					int num5 = (buttonDescription.Height == 0) ? AdvancedStyles.BUTTON_HEIGHT_DEFAULT : buttonDescription.Height;
					if (advancedButton.Height < num5)
					{
						advancedButton.Height = num5;
					}
					int num6 = (buttonDescription.Width == 0) ? AdvancedStyles.BUTTON_WIDTH_DEFAULT : buttonDescription.Width;
					if (advancedButton.Width < num6)
					{
						advancedButton.Width = num6;
					}
					if (advancedButton.Height > num)
					{
						num = advancedButton.Height;
					}
					if (advancedButton.Width > num2)
					{
						num2 = advancedButton.Width;
					}
					// Each button adds its spacer, including the last one. With a spacer of 5,
					// buttons 80 and 100 wide give 80+5+100+5 = 190.
					num3 += advancedButton.Width + AdvancedStyles.SPACER_BUTTON_WIDTH;
					num4 += advancedButton.Height + AdvancedStyles.SPACER_BUTTON_HEIGHT;
				}
				if (FlowDirection == FlowDirection.LeftToRight || FlowDirection == FlowDirection.RightToLeft)
				{
					_flowPanel.Size = new Size(num3, num);
				}
				else
				{
					_flowPanel.Size = new Size(num2, num4);
					// In a vertical layout every button is stretched to the widest button's width.
					foreach (AdvancedButton advancedButton2 in _flowPanel.Controls)
					{
						advancedButton2.Width = num2;
					}
				}
				// Setting Size raises OnSizeChanged, which repositions the flow panel for the
				// current alignment.
				base.Size = new Size(_flowPanel.Width + Border.Left + Border.Right, _flowPanel.Height + Border.Top + Border.Bottom);
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		protected override void Dispose(bool aDisposing)
		{
			if (aDisposing)
			{
				((IDisposable)Actions).Dispose();
			}
			base.Dispose(aDisposing);
		}

		protected override void OnSizeChanged(EventArgs aEventArgs)
		{
			base.OnSizeChanged(aEventArgs);
			UpdateFlowPanelLocation();
			// The position change is redrawn right away.
			base.Refresh();
		}

		public void DataBind()
		{
			// The configuration is reloaded only when the file changed or binding has never run.
			if (_needsBinding)
			{
				string configurationFile = ConfigurationFile;
				APConfiguration aPConfiguration = new APConfiguration(configurationFile, ResourceAssembly);
				_buttonDescriptions = aPConfiguration.PanelButtons;
				// Setting Align repositions the flow panel immediately.
				Align = aPConfiguration.Align;
				// FlowDirection must be set before RebuildButtons, because the layout in PrepareShowActions
				// branches on it.
				FlowDirection = aPConfiguration.FlowDirection;
				RebuildButtons();
			}
			// After this line, repeated calls do nothing until ConfigurationFile is set to a
			// different value.
			_needsBinding = false;
		}

		public event EventHandlerCustomButtonClick EventButtonClick
		{
			add
			{
				Events.AddHandler(_eventButtonClickKey, value);
			}
			remove
			{
				Events.RemoveHandler(_eventButtonClickKey, value);
			}
		}

		[Browsable(false), DefaultValue(null)]
		public ActionCollection Actions
		{
			get
			{
				return _actions;
			}
		}

		[DefaultValue(null), Browsable(false)]
		public IButtonControl AcceptButton
		{
			get
			{
				return _acceptButton;
			}
		}

		[DefaultValue(0), Browsable(false)]
		public HorizontalAlignment Align
		{
			get
			{
				return _align;
			}
			set
			{
				if (_align == value)
				{
					return;
				}
				_align = value;
				UpdateFlowPanelLocation();
			}
		}

		[DefaultValue(typeof(Rectangle), "10, 10, 0, 0")]
		public Rectangle Border
		{
			get
			{
				return _border;
			}
			set
			{
				_border = value;
			}
		}

		[Browsable(false), DefaultValue(null)]
		public IButtonControl CancelButton
		{
			get
			{
				return _cancelButton;
			}
		}

		[DefaultValue(null)]
		public string ConfigurationFile
		{
			get
			{
				return _configurationFile;
			}
			set
			{
				// Assigning the same path leaves _needsBinding unchanged, so no rebind is
				// triggered.
				if (_configurationFile == value)
				{
					return;
				}
				_needsBinding = true;
				_configurationFile = value;
			}
		}

		[DefaultValue(0)]
		public FlowDirection FlowDirection
		{
			get
			{
				// No separate field is kept, because the value lives on the inner flow panel.
				return _flowPanel.FlowDirection;
			}
			set
			{
				FlowLayoutPanel flowLayoutPanel = _flowPanel;
				flowLayoutPanel.FlowDirection = value;
			}
		}

		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				_readOnly = value;
			}
		}

		[Browsable(false), DefaultValue(null)]
		public Assembly ResourceAssembly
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

		object IActionListener.ActionPerform(object aKey, object aParameter)
		{
			// A key that Actions does not allow returns null, and an allowed key returns the click
			// handlers' result.
			if (!Actions.IsAllowed(aKey))
			{
				return null;
			}
			return OnButtonClick(aKey);
		}

		void IMultiLanguage.LanguageUpdate()
		{
			// This is a no-op before any descriptions are loaded, which keeps PrepareShowActions
			// away from a null array.
			if (_buttonDescriptions == null)
			{
				return;
			}
			PrepareShowActions();
		}

		void IAdornmentsDesign.AdornmentsPaint()
		{
			// The inner flow panel is collapsed to zero size, and the next PrepareShowActions
			// sizes it again.
			Size size = default(Size);
			_flowPanel.Size = size;
		}
	}
}
