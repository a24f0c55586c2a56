/*
 * Displays one hierarchy's slice as a button editor whose text is "Dimension/Hierarchy: " followed
 * by either the slice configuration's hint or the captions of the selected members. The combo
 * button removes the control and clears the hierarchy's HasSliceDefined flag. The glyph button
 * opens SliceSelectionForm: accepting it marks the slice as defined and refreshes the text, while
 * cancelling removes the control if no slice was defined yet.
 */
using System.Collections.Generic;
using System.Text;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using OlapFramework.Olap;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms
{
	public class HierarchySliceControl : ButtonEdit
	{
		private IDimensionHierarchy _hierarchy;

		public HierarchySliceControl()
		{
			Margin = new System.Windows.Forms.Padding(3);
			Height = 21;
			Properties.TextEditStyle = TextEditStyles.HideTextEditor;
			Properties.Buttons.AddRange(new EditorButton[] {
				new EditorButton(ButtonPredefines.Combo)
			});

			Properties.ButtonClick += EditButtonClick;

			BackColor = System.Drawing.Color.FromArgb(
				200,
				200,
				200);
		}

		/// <summary>
		///  The hierarchy
		/// </summary>
		public IDimensionHierarchy Hierarchy
		{
			get { return _hierarchy; }
			set
			{
				// The text is rebuilt only when a different hierarchy is assigned.
				if (_hierarchy != value)
				{
					_hierarchy = value;
					SetText();
				}
			}
		}

		/// <summary>
		/// Walks the member tree depth-first, appending selected captions separated by commas and
		/// stopping once the builder exceeds the given length. Because the check follows each
		/// append, the text can run past the limit by one caption; for example, 195 characters plus
		/// a comma and a 20-character caption ends at 216.
		/// </summary>
		private void SetMembers(IEnumerable<DestinationMemberItem> members, StringBuilder sb, int length)
		{
			var listLen = sb.Length;

			if (listLen > length)
			{
				return;
			}

			foreach (var member in members)
			{
				if (member.Selected)
				{
					if (sb.Length > 0)
					{
						sb.Append(",");
					}
					sb.Append(member.Caption);
				}

				if (sb.Length > length)
				{
					break;
				}

				SetMembers(member.Items, sb, length);
			}
		}

		private void SetText()
		{
			var caption = _hierarchy != null ? string.Format("{0}/{1}", _hierarchy.ParentDimension.Caption, _hierarchy.Caption) : string.Empty;

			var sb = new StringBuilder();
			
			if (_hierarchy != null)
			{
				// A non-null slice configuration supplies its own hint in place of the member
				// list; the member walk is capped at 200 characters.
				if (((IDateRangeHierarchy)_hierarchy).SliceConfig == null)
					SetMembers(_hierarchy.Members, sb, 200);
				else
					sb.Append(((IDateRangeHierarchy)_hierarchy).SliceConfig.HintGet());
			}

			Text = string.Format("{0}: {1}", caption, sb);
		}

		private void EditButtonClick(object sender, ButtonPressedEventArgs e)
		{
			var kind = e.Button.Kind;

			// remove hierarchy's configuration
			if (kind == ButtonPredefines.Combo)
			{
				Remove();
			}

			else if (kind == ButtonPredefines.Glyph)
			{
				SliceSelectorShow();
			}
		}

		public void Remove()
		{
			Hierarchy.HasSliceDefined = false;

			// The control detaches itself from its parent and is disposed, so it must not be used
			// after this call.
			Parent.Controls.Remove(this);
			Dispose();
		}

		public void SliceSelectorShow()
		{
			using (var frm = new SliceSelectionForm())
			{
				frm.DataInit(_hierarchy);

				if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					Visible = true;
					Hierarchy.HasSliceDefined = true;
					SetText();
				}
				else if (_hierarchy != null && !_hierarchy.HasSliceDefined)
				{
					// no slice defined - remove the control
					Remove();
				}
			}
		}
	}
}
