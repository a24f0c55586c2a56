/*
 * A two-list picker: the left list holds the candidate items and the right list holds an ordered
 * selection that the buttons fill, empty, and reorder. Initialize must run before the buttons are
 * used, because the select-all, unselect-all and unselect-one handlers read the nonremovable lists
 * it builds. Each item is a PairOfStrings that shows its caption and carries its element, which
 * SelectionGet returns in the right list's order. The buttons only ever change the right list, and
 * every change they make sets isDirty.
 */
namespace FormsFramework.Windows.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;

    public class OrderedSelectionFromListUC : AdvancedUserControl
    {
	    /// <summary>
	    /// Set to true by each button action that changes the right list; nothing here clears it,
	    /// only the IsDirty setter.
	    /// </summary>
	    private bool isDirty;
	    /// <summary>
	    /// Pairs that select-all and unselect-all put back at the top of the right list, in
	    /// aNonremovableElements order.
	    /// </summary>
	    private List<PairOfStrings> nonremovableItems;
	    /// <summary>
	    /// Element keys that UnselectOneClick refuses to remove and that Initialize keeps out of
	    /// the left list.
	    /// </summary>
	    private List<string> nonremovableElements;
	    private IContainer components;
	    private AdvancedLabel lblAll;
	    private ListBoxControl lbAll;
	    private AdvancedButton btnSelectAll;
	    private AdvancedButton btnSelectOne;
	    private AdvancedButton btnUnselectOne;
	    private AdvancedButton btnUnselectAll;
	    private AdvancedLabel lblSelected;
	    private ListBoxControl lbSelected;
	    private AdvancedButton btnUp;
	    private AdvancedButton btnDown;
	    public OrderedSelectionFromListUC()
	    {
		    this.InitializeComponent();
	    }

	    /// <summary>
	    /// Resets the right list to just the nonremovable items; for example, with nonremovable
	    /// ["id"] the right list becomes only the pair for "id".
	    /// </summary>
	    private void UnselectAllClick(object e, EventArgs es)
	    {
		    this.lbSelected.Items.Clear();
		    foreach (PairOfStrings item in this.nonremovableItems)
		    {
			    this.lbSelected.Items.Add(item);
		    }
		    if (this.lbSelected.Items.Count > 0)
		    {
			    this.lbSelected.SelectedIndex = 0;
		    }
		    this.isDirty = true;
	    }

	    private void UnselectOneClick(object e, EventArgs es)
	    {
		    // SelectedIndex is -1 when nothing is selected, so the button does nothing.
		    if (this.lbSelected.SelectedIndex != -1)
		    {
			    // The check is by element, not caption, so two items with the same caption but
			    // different elements are treated separately.
			    if (this.nonremovableElements.Contains(((PairOfStrings)this.lbSelected.SelectedItem).GetElement()) == false)
			    {
				    this.lbSelected.Items.RemoveAt(this.lbSelected.SelectedIndex);
				    this.isDirty = true;
			    }
		    }
	    }

	    ///<summary>
	    ///Initializes the user control.
	    ///</summary>
	    ///<param name="aAllCaptions">Total list of captions to choose from, ie the captions of the left listbox.</param>
	    ///<param name="aAllElements">Total list of elements to choose from, ie the elements of the left listbox. Must correspond to aAllCaptions.</param>
	    ///<param name="aSelectedElements">List of elements initially selected, ie the elements of the right listbox.</param>
	    ///<remarks>The order among aSelectedElements is used to initialize the selected order.</remarks>
	    public void Initialize(string[] aAllCaptions, string[] aAllElements, string[] aSelectedElements)
	    {
		    this.Initialize(aAllCaptions, aAllElements, aSelectedElements, new string[0]);
	    }

	    ///<summary>
	    ///Initializes the user control with a list of elements that cannot be removed.
	    ///</summary>
	    ///<param name="aAllCaptions">Total list of captions to choose from, ie the captions of the left listbox.</param>
	    ///<param name="aAllElements">Total list of elements to choose from, ie the elements of the left listbox. Must correspond to aAllCaptions.</param>
	    ///<param name="aSelectedElements">List of elements initially selected, ie the elements of the right listbox.</param>
	    ///<param name="aNonremovableElements">List of elements that cannot be removed.</param>
	    ///<remarks>The order among aSelectedElements is used to initialize the selected order.</remarks>
	    ///<remarks>Nothing is filled in when aAllCaptions and aAllElements don't have the same number of items.</remarks>
	    ///<remarks>Elements in aNonremovableElements are not shown in the left listbox.</remarks>
	    public void Initialize(string[] aAllCaptions, string[] aAllElements, string[] aSelectedElements, string[] aNonremovableElements)
	    {
		    this.lbAll.Items.Clear();
		    this.lbSelected.Items.Clear();
		    // On a length mismatch, both lists stay empty because they were cleared just before.
		    if (aAllElements.Length != aAllCaptions.Length)
		    {
			    return;
		    }
		    this.nonremovableElements = new List<string>(aNonremovableElements);
		    for (System.Int32 i = 0; i < aAllElements.Length; ++i)
		    {
			    // Nonremovable elements are left out here, so they reach the right list only
			    // through aSelectedElements or the select-all and unselect-all buttons.
			    if (this.nonremovableElements.Contains(aAllElements[i]) == false)
			    {
				    this.lbAll.Items.Add(new PairOfStrings(aAllElements[i], aAllCaptions[i]));
			    }
		    }
		    if (this.lbAll.Items.Count > 0)
		    {
			    this.lbAll.SelectedIndex = 0;
		    }
		    Int32 j, k;
		    // The outer loop follows aSelectedElements, so its order sets the right list's order,
		    // and the inner loop stops at the first matching element. With all [a, b, c] and
		    // selected [c, a, x], the right list becomes c then a, and x is skipped because it is
		    // not in aAllElements.
		    for (j = 0; j < aSelectedElements.Length; j++)
		    {
			    for (k = 0; k < aAllElements.Length; k++)
			    {
				    if (aAllElements[k] == aSelectedElements[j])
				    {
					    this.lbSelected.Items.Add(new PairOfStrings(aAllElements[k], aAllCaptions[k]));
					    break;
				    }
			    }
		    }
		    if (this.lbSelected.Items.Count > 0)
		    {
			    this.lbSelected.SelectedIndex = 0;
		    }
		    // A nonremovable element not found in aAllElements gets no pair, so the buttons never
		    // restore it.
		    this.nonremovableItems = new List<PairOfStrings>(aNonremovableElements.Length);
		    foreach (string element in aNonremovableElements)
		    {
			    for (Int32 l = 0; l < aAllElements.Length; l++)
			    {
				    if (aAllElements[l] == element)
				    {
					    this.nonremovableItems.Add(new PairOfStrings(aAllElements[l], aAllCaptions[l]));
					    break;
				    }
			    }
		    }
	    }

	    ///<summary>
	    ///Gets the selected elements in the right order.
	    ///</summary>
	    public string[] SelectionGet()
	    {
		    // Returns element keys, not captions, in the current top-to-bottom order of the right
		    // list, including any reordering done with the up and down buttons.
		    String[] selection = new String[this.lbSelected.Items.Count];
		    for (System.Int32 i = 0; i < this.lbSelected.Items.Count; ++i)
		    {
			    selection[i] = ((PairOfStrings)this.lbSelected.Items[i]).GetElement();
		    }
		    return selection;
	    }

	    ///<summary>
	    ///Gets or sets whether the selection has changed.
	    ///</summary>
	    public bool IsDirty
	    {
		    get { return this.isDirty; }
		    set { this.isDirty = value; }
	    }

	    /// <summary>
	    /// Free resources.
	    /// </summary>
	    /// <param name="disposing">If true, the private objects created in <see cref="InitializeComponent"/> are released.</param>
	    protected override void Dispose(bool disposing)
	    {
		    // The container is disposed only on an explicit dispose, not when called from a
		    // finalizer.
		    if (disposing && this.components != null)
		    {
			    this.components.Dispose();
		    }
		    base.Dispose(disposing);
	    }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
		    this.lblAll = new FormsFramework.Windows.Forms.AdvancedLabel();
		    this.lbAll = new DevExpress.XtraEditors.ListBoxControl();
		    this.btnSelectAll = new FormsFramework.Windows.Forms.AdvancedButton();
		    this.btnSelectOne = new FormsFramework.Windows.Forms.AdvancedButton();
		    this.btnUnselectOne = new FormsFramework.Windows.Forms.AdvancedButton();
		    this.btnUnselectAll = new FormsFramework.Windows.Forms.AdvancedButton();
		    this.lbSelected = new DevExpress.XtraEditors.ListBoxControl();
		    this.lblSelected = new FormsFramework.Windows.Forms.AdvancedLabel();
		    this.btnUp = new FormsFramework.Windows.Forms.AdvancedButton();
		    this.btnDown = new FormsFramework.Windows.Forms.AdvancedButton();
		    this.SuspendLayout();
		    //
		    //_lblAll
		    //
		    this.lblAll.AutoSize = true;
		    this.lblAll.IsResourceIDCustom = false;
		    this.lblAll.Location = new System.Drawing.Point(3, 2);
		    this.lblAll.Name = "_lblAll";
		    this.lblAll.ResourceID = "OrderedSelectionFromListUC_lblAll_Text";
		    this.lblAll.Size = new System.Drawing.Size(27, 17);
		    this.lblAll.TabIndex = 0;
		    //
		    //_lbAll
		    //
		    this.lbAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
		    this.lbAll.Location = new System.Drawing.Point(6, 20);
		    this.lbAll.Name = "_lbAll";
		    this.lbAll.Size = new System.Drawing.Size(125, 110);
		    this.lbAll.TabIndex = 1;
		    //
		    //_btnSelectAll
		    //
		    this.btnSelectAll.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		    this.btnSelectAll.Location = new System.Drawing.Point(137, 20);
		    this.btnSelectAll.Name = "_btnSelectAll";
		    this.btnSelectAll.Size = new System.Drawing.Size(33, 23);
		    this.btnSelectAll.Text = ">>";
		    this.btnSelectAll.TabIndex = 2;
		    this.btnSelectAll.Click += new EventHandler((System.Object e, EventArgs es) =>
		    {
			    this.lbSelected.Items.Clear();
			    foreach (PairOfStrings item in this.nonremovableItems)
			    {
				    this.lbSelected.Items.Add(item);
			    }
			    foreach (Object item in this.lbAll.Items)
			    {
				    this.lbSelected.Items.Add(item);
			    }
			    if (this.lbSelected.Items.Count > 0)
			    {
				    this.lbSelected.SelectedIndex = 0;
			    }
			    this.isDirty = true;
		    });
		    //
		    //_btnSelectOne
		    //
		    this.btnSelectOne.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		    this.btnSelectOne.Location = new System.Drawing.Point(137, 49);
		    this.btnSelectOne.Name = "_btnSelectOne";
		    this.btnSelectOne.Size = new System.Drawing.Size(33, 23);
		    this.btnSelectOne.TabIndex = 3;
		    this.btnSelectOne.Text = ">";
		    this.btnSelectOne.Click += new EventHandler((System.Object e, EventArgs es) =>
		    {
			    if (this.lbAll.SelectedItem != null)
			    {
				    this.lbSelected.Items.Add(this.lbAll.SelectedItem);
				    this.isDirty = true;
			    }
		    });
		    //
		    //_btnUnselectOne
		    //
		    this.btnUnselectOne.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		    this.btnUnselectOne.Location = new System.Drawing.Point(137, 78);
		    this.btnUnselectOne.Name = "_btnUnselectOne";
		    this.btnUnselectOne.Size = new System.Drawing.Size(33, 23);
		    this.btnUnselectOne.TabIndex = 4;
		    this.btnUnselectOne.Text = "<";
		    this.btnUnselectOne.Click += new EventHandler(this.UnselectOneClick);
		    //
		    //_btnUnselectAll
		    //
		    this.btnUnselectAll.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		    this.btnUnselectAll.Location = new System.Drawing.Point(137, 107);
		    this.btnUnselectAll.Name = "_btnUnselectAll";
		    this.btnUnselectAll.Size = new System.Drawing.Size(33, 23);
		    this.btnUnselectAll.TabIndex = 5;
		    this.btnUnselectAll.Text = "<<";
		    this.btnUnselectAll.Click += new EventHandler(this.UnselectAllClick);
		    //
		    //_lbSelected
		    //
		    this.lbSelected.Anchor = AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Top;
		    this.lbSelected.Location = new System.Drawing.Point(176, 20);
		    this.lbSelected.Name = "_lbSelected";
		    this.lbSelected.Size = new System.Drawing.Size(125, 110);
		    this.lbSelected.TabIndex = 6;
		    //
		    //_lblSelected
		    //
		    this.lblSelected.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		    this.lblSelected.AutoSize = true;
		    this.lblSelected.IsResourceIDCustom = false;
		    this.lblSelected.Location = new System.Drawing.Point(173, 2);
		    this.lblSelected.Name = "_lblSelected";
		    this.lblSelected.ResourceID = "OrderedSelectionFromListUC_lblSelected_Text";
		    this.lblSelected.Size = new System.Drawing.Size(67, 17);
		    this.lblSelected.TabIndex = 7;
		    //
		    //_btnUp
		    //
		    this.btnUp.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		    this.btnUp.IsResourceIDCustom = false;
		    this.btnUp.Location = new System.Drawing.Point(307, 20);
		    this.btnUp.Name = "_btnUp";
		    this.btnUp.ResourceID = "OrderedSelectionFromListUC_btnUp_Text";
		    this.btnUp.Size = new System.Drawing.Size(53, 23);
		    this.btnUp.TabIndex = 8;
		    this.btnUp.Click += new EventHandler((System.Object e, EventArgs es) =>
		    {
			    Int32 index = this.lbSelected.SelectedIndex;
			    if (index > 0)
			    {
				    Object item = this.lbSelected.SelectedItem;
				    this.lbSelected.Items.RemoveAt(index);
				    this.lbSelected.Items.Insert(index - 1, item);
				    this.lbSelected.SelectedIndex = index - 1;
				    this.isDirty = true;
			    }
		    });
		    //
		    //_btnDown
		    //
		    this.btnDown.Anchor = AnchorStyles.Right | AnchorStyles.Top;
		    this.btnDown.IsResourceIDCustom = false;
		    this.btnDown.Location = new System.Drawing.Point(307, 49);
		    this.btnDown.Name = "_btnDown";
		    this.btnDown.ResourceID = "OrderedSelectionFromListUC_btnDown_Text";
		    this.btnDown.Size = new System.Drawing.Size(53, 23);
		    this.btnDown.TabIndex = 9;
		    this.btnDown.Click += new EventHandler((System.Object e, EventArgs es) =>
		    {
			    Int32 index = this.lbSelected.SelectedIndex;
			    if (index >= 0 && index + 1 < this.lbSelected.Items.Count)
			    {
				    Object item = this.lbSelected.SelectedItem;
				    this.lbSelected.Items.RemoveAt(index);
				    this.lbSelected.Items.Insert(index + 1, item);
				    this.lbSelected.SelectedIndex = index + 1;
				    this.isDirty = true;
			    }
		    });
		    //
		    //OrderedSelectionFromListUC
		    //
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.btnDown);
		    this.Controls.Add(this.btnUp);
		    this.Controls.Add(this.lblSelected);
		    this.Controls.Add(this.lbSelected);
		    this.Controls.Add(this.btnUnselectAll);
		    this.Controls.Add(this.btnUnselectOne);
		    this.Controls.Add(this.btnSelectOne);
		    this.Controls.Add(this.btnSelectAll);
		    this.Controls.Add(this.lbAll);
		    this.Controls.Add(this.lblAll);
		    this.Name = "OrderedSelectionFromListUC";
		    this.Size = new System.Drawing.Size(364, 137);
		    LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
		    LookAndFeel.UseDefaultLookAndFeel = false;
		    Appearance.Options.UseBackColor = true;
            BackColor = Color.Transparent;
		    this.ResumeLayout(false);
		    this.PerformLayout();
        }

	    /// <summary>
	    /// The list boxes display ToString, so the caption is shown while the element is the key
	    /// used for lookups and for SelectionGet.
	    /// </summary>
	    private sealed class PairOfStrings
	    {
		    private String element;
		    private String caption;
		    public PairOfStrings(string element, string caption)
		    {
			    this.element = element;
			    this.caption = caption;
		    }
		    public override string ToString()
		    {
			    return this.caption;
		    }
		    public string GetElement()
		    {
			    return this.element;
		    }
		    public string GetCaption()
		    {
			    return this.caption;
		    }
	    }
    }
}
