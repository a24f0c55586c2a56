/*
 * Adapts a DevExpress XtraTabPage to the action-item model. Enabled and Visible map onto the
 * page's PageEnabled and PageVisible, and Selected follows the owning tab control's selected page.
 * Each time the page becomes visible, its action is marked selected and run.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTab;
using FormsFramework.Windows.Forms;

namespace FormsFramework.Common.Actions
{
	/// <summary>
	/// Summary description for ActionItemXtraTabPage.
	/// </summary>
	public class ActionItemXtraTabPage : ActionItemBase
	{
		public ActionItemXtraTabPage(XtraTabPage aTabPage)
		: base(aTabPage)
		{
			// The handler is subscribed here and removed in Dispose. Removing it with a new
			// delegate works because delegates compare equal by target and method.
			TabPage.VisibleChanged += new EventHandler(TabPageVisibleChanged);
			return;
		}

		private void TabPageVisibleChanged(object sender, EventArgs e)
		{
			// Hiding the page clears Action.Selected, but only showing the page also calls
			// ActionPerform.
			Action.Selected = TabPage.Visible;
			if (TabPage.Visible)
			{
				ActionPerform();
			}
			return;
		}

		protected override void Dispose(bool aDisposing)
		{
			if (aDisposing)
			{
				TabPage.VisibleChanged -= new EventHandler(TabPageVisibleChanged);
			}

			base.Dispose(aDisposing);
			return;
		}

		#region Public Properties

		public override bool Enabled
		{
			get
			{
				return TabPage.PageEnabled;
			}
			set
			{
				TabPage.PageEnabled = value;
				return;
			}
		}

		public override bool Selected
		{
			get
			{
				// A page not yet placed in a tab control falls back to the value kept by the base
				// class.
				if (TabPage.TabControl != null)
				{
					return TabPage.TabControl.SelectedTabPage == TabPage;
				}

				return base.Selected;
			}
			set
			{
				if (TabPage.TabControl != null)
				{
					// Setting false on a page inside a tab control does nothing. To deselect it,
					// another page must be selected.
					if (value)
					{
						TabPage.TabControl.SelectedTabPage = TabPage;
					}
				}
				else
				{
					base.Selected = value;
				}
				return;
			}
		}

		public XtraTabPage TabPage
		{
			get
			{
				return (XtraTabPage)Control;
			}
		}

		public override bool Visible
		{
			get
			{
				return TabPage.PageVisible;
			}
			set
			{
				TabPage.PageVisible = value;
				return;
			}
		}

		#endregion
	}
}
