/*
 * Shows one hierarchy's member selection as a caption on a designer control and lets the user
 * edit, preview or remove it. The selection is stored in the XmlConfiguration node. Every
 * assignment to it, whether from the member selector dialog that SelectionShow opens or from the
 * Delete button, rebuilds the displayed text from the node's SelectionKind attribute.
 * ToolTipConstruct reads the same attribute to build a longer description. The remove flag decides
 * whether Delete detaches the whole control or only clears its selection.
 */
namespace LorsaZo.Windows.Forms.SortFilter
{
	using System;
	using System.Xml;
	using DevExpress.XtraEditors.Controls;

	using LorsaZo.Olap.Designer;

	/// <summary>
	/// Summary description for HierarchyControl.
	/// </summary>
	public class HierarchyControl : OlapDragableXmlControl
	{
		#region Variables

		/// <summary>
		/// Chooses what Delete does: true detaches the control from its parent, false only clears
		/// the selection.
		/// </summary>
		private readonly bool fRemoveAllowed;
		/// <summary>
		/// Passed unchanged to MemberSelectorForm each time the selection dialog opens.
		/// </summary>
		private readonly DesignerPropertyCollection fProperties;

		#endregion

		/// <summary>
		/// Конструктор элемента управления выбора атрибутов для формирования запроса
		/// </summary>
		/// <param name="aItem">Выбранный объект</param>
		/// <param name="aParentNode">Узел Xml, для которого данный контрол является узлом конфигурации</param>
		/// <param name="aCalculatedMembers">Коллекция временных срезов (вычислимых членов измерения)</param>
		public HierarchyControl(OlapFramework.Olap.Metadata.OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapFramework.Olap.Metadata.OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties) : this(aItem, aParentNode, aCalculatedMembers, aProperties, false)
		{
		}

		/// <summary>
		/// Конструктор элемента управления выбора атрибутов для формирования запроса
		/// </summary>
		/// <param name="aItem">Выбранный объект</param>
		/// <param name="aParentNode">Узел Xml, для которого данный контрол является узлом конфигурации</param>
		/// <param name="aCalculatedMembers">Коллекция временных срезов (вычислимых членов измерения)</param>
		/// <param name="aRemoveAllowed">Признак разрешения удаления элемента из визуальной формы</param>
		public HierarchyControl(OlapFramework.Olap.Metadata.OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapFramework.Olap.Metadata.OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties, bool aRemoveAllowed) : base(string.Empty, aItem, aParentNode, aCalculatedMembers)
		{
			this.fRemoveAllowed = aRemoveAllowed;
			// Starts with the parent caption alone; the "caption: selection" form appears once
			// XmlConfiguration is assigned.
			this.Text = this.ParentCaption;
			this.CanDrag = false;

			this.fProperties = aProperties;
		}

		/// <summary>Отобразить фомру выбора позиций измерения</summary>
		public bool SelectionShow()
		{
			// With no metadata item the method returns false without opening a dialog.
			if (this.Item != null) 
			{
				using (MemberSelectorForm vForm = new MemberSelectorForm(this.Item, this.ParentNode, this.XmlConfiguration, null, null, this.CalculatedMembers, this.fProperties, false, false, false, false, false, false, true, null))
				{

                    if (vForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Lets pending window messages be processed after the dialog closes,
                        // before the new configuration is applied and the caption is rebuilt.
                        System.Windows.Forms.Application.DoEvents();

                        // Keeps the configuration from before the dialog so it can be compared
                        // with the one the dialog returns.
                        System.Xml.XmlNode vNewNode = this.XmlConfiguration;

                        this.XmlConfiguration = vForm.XmlConfiguration;

                        // The change event fires only when the dialog reports edits and the XML
                        // really differs from the earlier node. An OK with no effective change
                        // still returns true but raises nothing.
                        if ((vForm.IsDirty) && (!FrameworkBase.Utils.XmlUtils.NodeCompare(vNewNode, this.XmlConfiguration)))
                            this.EventChangedConfigurationRaise();

                        return true;
                    }
				}
			}
			return false;
		}

		/// <summary>Получить / установить конфигурацию flow контрола</summary>
		public override XmlNode XmlConfiguration
		{
			get { return base.XmlConfiguration; }
			set 
			{
				base.XmlConfiguration = value;

				string vCaption = null;

				// A null configuration, such as the one Delete sets when removal is not allowed,
				// shows the default-selection caption.
				if (this.XmlConfiguration == null)
				{
					vCaption = FrameworkBase.Utils.ResourceUtils.StringGet("CommonHierarchyControl_Selection_Default", this.ResourceAssembly);
				}
				else
				{
					// A missing SelectionKind attribute is read as skTreeBranch.
					OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum vHierarchySelectionKind = 
						(OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum)FrameworkBase.Utils.XmlUtils.AttributeEnumGet(this.XmlConfiguration, "SelectionKind", typeof(OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum), OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skTreeBranch);

					switch (vHierarchySelectionKind)
					{
						case OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skMDX:
							vCaption = FrameworkBase.Utils.ResourceUtils.StringGet("CommonHierarchyControl_Selection_MDX", this.ResourceAssembly);
							break;
						case OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skTreeBranch:
							System.Collections.Generic.List<string> vSelectedNodePath = new System.Collections.Generic.List<string>();
							// When SelectedCount reports exactly one selected member, the caption
							// is the path list it was given, joined with dots, so entries A, B and
							// C give "A.B.C". Any other count shows the multiple-selection
							// resource text.
							vCaption = OlapDragableXmlControl.SelectedCount(this.XmlConfiguration, vSelectedNodePath) == 1 ? string.Join(".", vSelectedNodePath.ToArray()) : FrameworkBase.Utils.ResourceUtils.StringGet("CommonHierarchyControl_Selection_Tree_Multiple", this.ResourceAssembly);
							break;
						case OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skKeyRange:
							// A key-range selection is built from the first child of the
							// configuration node and shown through its ToString.
							vCaption = (new OlapFramework.Olap.MDX.Configuration.SelectionKeyRangeConfiguration(this.XmlConfiguration.FirstChild)).ToString();
							break;
					}
				}

                // A SelectionKind value not handled above leaves vCaption null, which
                // string.Format renders as empty, giving "Parent: ".
                this.Text = string.Format("{0}: {1}", this.ParentCaption, vCaption);
			}
		}

		/// <summary>Добавить основные кнопки(обычные, сложные) на конструктор элемента</summary>
		protected override void ButtonsInitialize()
		{
			base.ButtonsInitialize();

			// Inserted at index 0, so Preview sits ahead of the buttons the base adds.
			// OnButtonClick recognises it by the Tag "Preview".
			this.Properties.Buttons.Insert(0, new EditorButton("Preview", ButtonPredefines.Ellipsis));
		}

		/// <summary>
		/// Processes the OnClick event of an editor button.
		/// </summary>
		/// <param name="aEventArgs">An <see cref="DevExpress.XtraEditors.Controls.ButtonPressedEventArgs"/> object containing event data.</param>
		protected override void OnButtonClick(ButtonPressedEventArgs aEventArgs)
		{
			// Only Preview and Delete are handled. Other buttons do nothing here, and the base
			// handler is not called.
			if (object.Equals(aEventArgs.Button.Tag, "Preview"))
			{
				this.SelectionShow();
			}
			else if (aEventArgs.Button.Kind == ButtonPredefines.Delete)
			{
				// Setting Parent to null removes the control from its container. Otherwise,
				// clearing XmlConfiguration resets the caption to the default through the setter.
				if (this.fRemoveAllowed)
					this.Parent = null;
				else
					this.XmlConfiguration = null;
			}
		}

		/// <summary>Построить тултип</summary>
		protected override string ToolTipConstruct()
		{
			string vHierarchyCaption = null;
			if (this.XmlConfiguration != null)
			{
				// Any exception while the configuration is read is caught below, so the tooltip
				// caption stays as it was before the throw, possibly null.
				try
				{
					OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum vHierarchySelectedKind = (OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum)FrameworkBase.Utils.XmlUtils.AttributeEnumGet(this.XmlConfiguration, "SelectionKind", typeof(OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum), OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skTreeBranch);
					switch (vHierarchySelectedKind)
					{
						case OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skMDX:
							// For an MDX selection the tooltip shows the MDX expression text. If
							// the configuration holds none, the caption stays null.
							OlapFramework.Olap.MDX.Configuration.HierarchyConfiguration vMDXSel = new OlapFramework.Olap.MDX.Configuration.HierarchyConfiguration(XmlConfiguration);
							if (vMDXSel.SelectionMDX != null)
								vHierarchyCaption = vMDXSel.SelectionMDX.ToString();
							break;
						case OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skTreeBranch:
							// Tree-branch and key-range tooltips are built by CaptionsConfigurator
							// from the whole configuration node, unlike the caption, which uses
							// only a selected count or the first child.
							vHierarchyCaption = LorsaZo.Windows.Forms.ReportDesigner.CaptionsConfigurator.CaptionsSliceGet(this.XmlConfiguration);
							break;
						case OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skKeyRange:
							vHierarchyCaption = LorsaZo.Windows.Forms.ReportDesigner.CaptionsConfigurator.CaptionsKeyRangeGet(this.XmlConfiguration);
							break;
					}
				}
				catch {}
			}

			return base.ToolTipClip(vHierarchyCaption);
		}
	}
}
