/*
 * A drag-and-drop editor box for one OLAP sorting or filtering entry, with a check glyph that
 * switches the entry on or off and a preview glyph that opens the selection. Clicking Check flips
 * IsActive and raises the configuration-changed event. Clicking Preview calls the virtual
 * SelectionShow, which returns false here and is meant to be overridden. Initialize records, per
 * hierarchy, the tree node for a chosen data item, and Text shortens long captions while keeping
 * the full string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Windows.Forms;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using LorsaZo.Windows.Forms.ReportDesigner;

namespace LorsaZo.Windows.Forms
{
	/// <summary>
	/// Filtering or sorting drag'n'drop control.
	/// </summary>
	/// <remarks>
	/// Control created with drag'n'drop abbility and configuration management.
	/// </remarks>
	public class SortingFilterDragableControl : OlapDragableXmlControl
	{
		private static Image			 previewImage;

		private static Images	checkImages;

		private	EditorButton			checkButton;

		private	OlapDimensionCollectionBase	dimensions;

		private	NameValueCollectionEx		hierarchies;

		private bool					isColumns;

		private	OlapMeasureCollectionBase	measures;

		private	RowsColumns				rowsColumns;

		private	string					fullText;

		static	SortingFilterDragableControl()
		{
			// Image index 1 is used for the active check glyph and index 2 for the inactive one
			// (see ActiveImageSet).
			checkImages = (AdvancedImageCollection.ImageCollectionGet(typeof(SortingFilterDragableControl), new Size(13, 13))).Images;
			previewImage = (AdvancedImageCollection.ImageCollectionGet(typeof(DimensionsDragableControl), "DragableControl.png",  new Size(13, 13))).Images[0];
		}

		public SortingFilterDragableControl(OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures, RowsColumns aRowsColumns, XmlNode aParentNode) : base(String.Empty, null, aParentNode)
		{
			dimensions = aDimensions;
			measures = aMeasures;
			rowsColumns = aRowsColumns;
			// Sets the check glyph to match the initial active state; ActiveImageSet skips the
			// glyph while checkButton is still null.
			this.ActiveImageSet();
		}

		protected override void ActiveImageSet()
		{
			base.ActiveImageSet();
			if (this.checkButton != null)
			{
				this.checkButton.Image = checkImages[base.IsActive ? 1 : 2];
			}
		}

		protected override void ButtonsInitialize()
		{
			base.ButtonsInitialize();
			this.checkButton = new EditorButton("Check", ButtonPredefines.Glyph);
			this.checkButton.IsLeft = true;
			((RepositoryItemButtonEdit)this.Properties).Buttons.Insert(0, this.checkButton);
			// Both buttons are inserted at position 0, so Preview ends up before Check in the
			// button list; OnButtonClick tells them apart by the tag strings "Check" and
			// "Preview".
			EditorButton editorButton = new EditorButton("Preview", ButtonPredefines.Glyph);
			editorButton.Image = SortingFilterDragableControl.previewImage;
			((RepositoryItemButtonEdit)this.Properties).Buttons.Insert(0, editorButton);
		}

		/// <summary>
		/// Adds the measure's configuration node under the "Hierarchies" child, creating that child
		/// first if needed. Each call appends one more node, and a null measure returns the
		/// configuration unchanged.
		/// </summary>
		protected static XmlNode ConfigurationMeasurePrepare(XmlNode aConfiguration, OlapMeasureObjectBase aMeasure)
		{
			if (aMeasure != null)
			{
				XmlNode xmlNodes = XmlUtils.ChildNodeFind(aConfiguration, "Hierarchies");
				if (xmlNodes == null)
				{
					xmlNodes = XmlUtils.ChildNodeCreate(aConfiguration, "Hierarchies");
					aConfiguration.AppendChild(xmlNodes);
				}
				xmlNodes.AppendChild(OlapConfiguratorBase.MeasureConfigurationCreate(xmlNodes,  ((OlapMetadataObjectBase)aMeasure).ID));
			}
			return aConfiguration;
		}

		protected override void OnButtonClick(ButtonPressedEventArgs aEventArgs)
		{
			base.OnButtonClick(aEventArgs);
			if (Object.Equals(aEventArgs.Button.Tag, "Preview"))
			{
				this.SelectionShow(true);
				return;
			}
			if (Object.Equals(aEventArgs.Button.Tag, "Check"))
			{
				// The toggle is published through the configuration-changed event.
				base.IsActive = !base.IsActive;
				base.EventChangedConfigurationRaise();
			}
		}

		protected OlapDimensionCollectionBase Dimensions
		{
			get
			{
				return this.dimensions;
			}
		}

		protected NameValueCollectionEx Hierarchies
		{
			get
			{
				return this.hierarchies;
			}
			set
			{
				this.hierarchies = value;
			}
		}

		protected OlapMeasureCollectionBase Measures
		{
			get
			{
				return this.measures;
			}
		}

		protected RowsColumns RowsColumns
		{
			get
			{
				return this.rowsColumns;
			}
		}
		
		/// <summary>
		/// Walks from aData up through its parents, stopping before the root, and keeps the first
		/// node of each run of same-hierarchy nodes, skipping property nodes. Example: leaf A and
		/// its parent B in H1, grandparent C in H2, then the root gives H1→A and H2→C. A null aData
		/// leaves the existing hierarchies untouched.
		/// </summary>
		public void Initialize(OlapDataTree aData)
		{
			if (aData == null)
			{
				return;
			}
			this.hierarchies = new NameValueCollectionEx();
			String nameHierchy = null;
			while (aData.Parent != null)
			{
				string nameHierchy1 = aData.NameHierchy;
				if (nameHierchy != nameHierchy1 && !aData.IsPropertyNode)
				{
					nameHierchy = aData.NameHierchy;
					this.hierarchies.Add(nameHierchy, aData);
				}
				aData = aData.Parent;
			}
		}

		/// <summary>
		/// The base version opens nothing and returns false.
		/// </summary>
		public virtual bool SelectionShow(bool aRaiseEvent)
		{
			return false;
		}

		public virtual bool SelectionQuickShow(object aState)
		{
			return false;
		}

		public bool IsColumns
		{
			get
			{
				return this.isColumns;
			}
			set
			{
				this.isColumns = value;
			}
		}

		[Description("Gets or sets the text displayed in the edit box.")]
		[Bindable(false)]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		public override string Text
		{
			get
			{
				return this.fullText;
			}
			set
			{
				// Values longer than 32 characters are cut to 29 and given "...", so the box shows
				// at most 32. A 40-character value appears as 29 characters plus "...", while the
				// getter and tooltip keep all 40.
				string str = (value != null && value.Length > 32 ? String.Concat(value.Substring(0, 29), "...") : value);
				base.Text = str;
				this.fullText = this.ToolTip = value;
			}
		}
	}
}
