/*
 * Lets the user pick one measure for a designer slot from a drop-down tree, and keeps an XML
 * configuration that names that measure. Picking a tree node calls Initialize with the new
 * measure, rebuilds the configuration from Item through CreateMeasureConfig and closes the popup.
 * Assigning a configuration from outside looks up its MemberID in the item's collection and
 * refreshes the caption and tree focus. Whenever code moves the tree's focus itself, the
 * FocusedNodeChanged handler is detached around the change, so the move is not taken as a user
 * pick.
 */
namespace LorsaZo.Windows.Forms.SortFilter
{
	using System.Xml;
	using System.Drawing;

	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraTreeList;

	using FrameworkBase.Utils;
	using FormsFramework.Windows.Forms;

	using LorsaZo.Olap.Designer;
	using OlapFormsFramework.Windows.Forms;
	using OlapFramework.Olap.Metadata;
	using OlapFormsFramework.Windows.Forms.Editors;

	/// <summary>
	/// Summary description for MeasureControl.
	/// </summary>
	public class MeasureControl : OlapDragableXmlControl
	{
		#region Variables

		/// <summary>
		/// The measure tree shown inside the popup, bound to the measures of the item's owner
		/// collection.
		/// </summary>
		private readonly OlapFormsFramework.Windows.Forms.Editors.OlapTree fOlapTree;

		#endregion

		/// <summary>
		/// Конструктор флаговой контрола
		/// </summary>
		/// <param name="aItem">Выбранный объект</param>
		/// <param name="aParentNode">Узел Xml, для которого данный контрол является узлом конфигурации</param>
		public MeasureControl(OlapFramework.Olap.Metadata.OlapMetadataObjectBase aItem, XmlNode aParentNode) : base(aItem.Caption, aItem, aParentNode)
		{
			this.Text = string.Format("{0}: {1}", this.ParentCaption, aItem.Caption);
			// The starting configuration names the constructor's measure and is built under
			// ParentNode.
			this.XmlConfiguration = CreateMeasureConfig();
			
			this.CanDrag = false;

			this.Properties.PopupControl = new PopupContainerControl();
			this.Properties.PopupControl.Size = new Size(this.Properties.PopupControl.Size.Width, 200);
			this.Properties.PopupControl.Visible = true;
			
			this.fOlapTree = new OlapTree();
			this.fOlapTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fOlapTree.TreeType = OlapTreeType.ottMeasures;
			this.fOlapTree.CanDrag = false;
			this.fOlapTree.DataSource = aItem.OwnerCollection;
			this.fOlapTree.DataBind();
			// Focus is cleared before the handler is attached on the next line, so neither the
			// binding nor this reset counts as a selection.
			this.fOlapTree.FocusedNode = null;
			this.fOlapTree.FocusedNodeChanged += new FocusedNodeChangedEventHandler(OnOlapTreeNodeSelected);
			
			this.Properties.PopupControl.Controls.Add(this.fOlapTree);
		}

		/// <summary>Получить / установить конфигурацию flow контрола</summary>
		public override XmlNode XmlConfiguration
		{
			get { return base.XmlConfiguration; }
			set 
			{
				// Assigning the same node again does nothing and skips the lookup and caption
				// refresh.
				if (value == base.XmlConfiguration)
					return;

				base.XmlConfiguration = value;

				if (value != null)
				{
					if (this.Item != null)
					{
						object vFindItem;
						// The ID comes from the MemberID attribute of the configuration's first
						// grandchild, so a non-null value needs at least two levels of child
						// nodes. A missing attribute looks up an empty ID.
						this.Item.OwnerCollection.Find(XmlUtils.AttributeStringGet(value.FirstChild.FirstChild, "MemberID", string.Empty), out vFindItem);
						// The caption and tree selection are refreshed only when the configured
						// measure is found and differs from the current Item.
						if ((vFindItem != null) && (vFindItem != this.Item))
							OnCaptionSet((OlapFramework.Olap.Metadata.OlapMeasureObjectBase)vFindItem);
					}
				}
				else
				{
					// Resets the control to the default caption, with PrimaryItem as its item and
					// the ordinary measure colour.
					base.Initialize(string.Format("{0}: {1}", this.ParentCaption, ResourceUtils.StringGet("MeasureControl_Selection_Default", this.ResourceAssembly)), this.PrimaryItem);
					this.BackColor = OlapFormsFramework.Windows.Forms.OlapDragableControl.BACK_COLOR_MEASURE;

                    // The handler is detached while focus is cleared, so the reset is not treated
                    // as a new pick.
                    this.fOlapTree.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(OnOlapTreeNodeSelected);
					this.fOlapTree.FocusedNode = null;
                    this.fOlapTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(OnOlapTreeNodeSelected);
				}
			}
		}

		/// <summary>Установить заголовок</summary>
		private void OnCaptionSet(OlapMeasureObjectBase aNewMeasure)
		{
            this.Initialize(string.Format("{0}: {1}", this.ParentCaption, aNewMeasure.Caption), aNewMeasure);
            // KPI measures get their own background colour, and every other measure gets the
            // measure colour.
            this.BackColor = aNewMeasure.IsKPI ? OlapFormsFramework.Windows.Forms.OlapDragableControl.BACK_COLOR_KPI : OlapFormsFramework.Windows.Forms.OlapDragableControl.BACK_COLOR_MEASURE;

            // SelectNode moves the tree's focus, so the handler is detached for the call and
            // reattached after it.
            this.fOlapTree.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(OnOlapTreeNodeSelected);
            this.fOlapTree.SelectNode(this.Item);
            this.fOlapTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(OnOlapTreeNodeSelected);
		}

		/// <summary>Обработчик события выбора узла в дереве</summary>
		private void OnOlapTreeNodeSelected(object sender, FocusedNodeChangedEventArgs e)
		{
			// Empty nodes, untagged nodes and folder nodes are ignored, which leaves the popup
			// open and the selection unchanged.
			if ((e.Node == null) || (e.Node.Tag == null) || (e.Node.Tag is OlapTreeFolderObjectBase))
                return;

            OlapFramework.Olap.Metadata.OlapMeasureObjectBase vSelected = (OlapFramework.Olap.Metadata.OlapMeasureObjectBase)e.Node.Tag;
            LorsaZo.Olap.Designer.DesignerCalculationObject vCalculation = vSelected as LorsaZo.Olap.Designer.DesignerCalculationObject;
                       
            // A dynamic calculation is not taken directly. After an information message, the
            // control switches to the measure named by WizardState.MeasureX. If that measure is
            // not in the collection, the control clears the selection and closes the popup
            // instead.
            if ((vCalculation != null) && vCalculation.IsDynamic)
            {
                AdvancedMessageBox.Show(this, ResourceUtils.StringGet("MeasureControl_ChangeOnBaseMeasure", this.ResourceAssembly), null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                object vFind;
                if (vSelected.OwnerCollection.Find(vCalculation.WizardState.MeasureX, out vFind))
                    this.OnCaptionSet((OlapFramework.Olap.Metadata.OlapMeasureObjectBase)vFind);
                else
                {
                    AdvancedMessageBox.Show(this, ResourceUtils.StringGet("MeasureControl_MeasureNotExists", this.ResourceAssembly), null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    this.XmlConfiguration = null;
                    this.ClosePopup();                                        
                    return;
                }
                    
            }
            else
            {
                this.Initialize(string.Format("{0}: {1}", this.ParentCaption, vSelected.Caption), vSelected);
                this.BackColor = vSelected.IsKPI ? OlapFormsFramework.Windows.Forms.OlapDragableControl.BACK_COLOR_KPI : OlapFormsFramework.Windows.Forms.OlapDragableControl.BACK_COLOR_MEASURE;
            }

			// Rebuilds the configuration from the measure now held in Item.
			this.XmlConfiguration = CreateMeasureConfig(); 

			this.ClosePopup();
		}

		/// <summary>Создать корректную конфигурацию</summary>
		private XmlNode CreateMeasureConfig()
		{
			// Without an Item, null is returned, which the setter treats as a cleared selection.
			if (this.Item == null)
				return null;

			XmlNode vParentNode = this.ParentNode;
			return LorsaZo.Windows.Forms.ReportDesigner.OlapConfiguratorBase.MeasureConfigurationCreate(vParentNode, this.Item.ID);
		}

		/// <summary>Добавить основные кнопки(обычные, сложные) на конструктор элемента</summary>
		protected override void ButtonsInitialize()
		{
			base.ButtonsInitialize();

			// The Combo button is placed at index 0, ahead of the buttons the base adds.
			this.Properties.Buttons.Insert(0, new EditorButton("Combo", ButtonPredefines.Combo));
		}

		/// <summary>
		/// Processes the OnClick event of an editor button.
		/// </summary>
		/// <param name="aEventArgs">An <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> object containing event data.</param>
		protected override void OnButtonClick(ButtonPressedEventArgs aEventArgs)
		{
			// Only Delete is handled here. It clears the configuration, which resets the caption,
			// colour and tree focus through the setter.
			if (aEventArgs.Button.Kind == ButtonPredefines.Delete)
				this.XmlConfiguration = null;
		}
	}
}
