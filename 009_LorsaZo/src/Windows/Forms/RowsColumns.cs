using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using LorsaZo.Olap.Designer;
using Olap = OlapFramework.Olap;
using OlapMetadata = OlapFramework.Olap.Metadata;
using OlapInterfaces = OlapFramework.Olap.Metadata.OlapInterfaces;
using FormsFramework.Windows.Forms;
using OlapFormsFramework;
using OlapFormsFramework.Common;
using OlapFramework;
using OlapFormsFramework.Windows.Forms;
using LorsaZo.Windows.Forms.ReportDesigner;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms
{
  /// <summary>
  /// Raised when the formatting of a member changes; aArea is 0 for rows, 1 for columns, 2 for measures.
  /// </summary>
  public delegate void EventHandlerDesignerPageFormattingChange(int aArea, string aCell);

  /// <summary>
  /// Represents user control with 2 drag-n-drop containers (for rows and columns).
  /// </summary>
  /// <remarks>
  /// You can use following control name constants: COLUMNS_NAME and ROWS_NAME.
  /// </remarks>
  [ToolboxItem(false)]
  public class RowsColumns : AdvancedUserControl
  {
    /// <summary>
    /// Keys of the events stored in the Events list.
    /// </summary>
    static readonly object EVENT_DRAG_DROP_OVER = new object();
    static readonly object EVENT_FORMATTING_CHANGE = new object();
		
    /// <summary>
    /// These names are assigned to the containers' Name property, so code holding only a container
    /// can tell which area it is.
    /// </summary>
    public const string COLUMNS_NAME = "_odcColumns";
    private AdvancedLabel labelRows;
    private AdvancedLabel labelColumns;
    public const string ROWS_NAME = "_odcRows";
    private OlapDragableContainer odcRows;
    private OlapDragableContainer odcColumns;
    private OlapDimensionCollectionBase m_dimensions = null;
    private OlapMeasureCollectionBase m_measures = null;
    private OlapMemberCollectionBase m_calculatedMembers = null;
    private XmlDocument m_xmlDocument = null;
    private DesignerPropertyCollection m_properties = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="RowsColumns"/> class.
    /// </summary>
    public RowsColumns()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();			
    }
		
    /// <summary>
    /// Occurs when is requisted new member caption.
    /// </summary>
    public event OlapFramework.EventHandlerCaptionsRequired EventCaptionsRequired
    {
      // Each subscription is added to both containers, so the handler fires for changes in either
      // area. Remove must mirror add, or a handler stays attached to one area.
      add
      {
        Columns.EventCaptionsRequired += value;
        Rows.EventCaptionsRequired    += value;
      }
      remove
      {
        Columns.EventCaptionsRequired -= value;
        Rows.EventCaptionsRequired    -= value;
      }
    }
    /// <summary>
    /// Occurs when is required configuration saving.
    /// </summary>
    public event EventHandler EventChangedConfiguration
    {
      add
      {
        Columns.EventChangedConfiguration += value;
        Rows.EventChangedConfiguration    += value;
      }
      remove
      {
        Columns.EventChangedConfiguration -= value;
        Rows.EventChangedConfiguration    -= value;
      }
    }
    /// <summary>
    /// Occurs when is required configuration saving of non-MDX cube element.
    /// </summary>
    public event EventHandler EventChangedNonMDXConfiguration
    {
      add
      {
        Columns.EventChangedNonMDXConfiguration += value;
        Rows.EventChangedNonMDXConfiguration    += value;
      }
      remove
      {
        Columns.EventChangedNonMDXConfiguration -= value;
        Rows.EventChangedNonMDXConfiguration    -= value;
      }
    }
    /// <summary>
    /// Occurs when measure was changed.
    /// </summary>
    public event EventHandlerDesignerPageFormattingChange EventFormattingChange
    {
      // Kept in this control's Events list instead of being forwarded. The panel raises it itself,
      // after mapping the sender to an area index.
      add    {           Events.AddHandler(EVENT_FORMATTING_CHANGE, value);  }
      remove {        Events.RemoveHandler(EVENT_FORMATTING_CHANGE, value);  }
    }
    public event EventHandler<OlapFormsFramework.Common.EventArguments.EventArgsDragableControlAction> EventDragableControlAction
    {
      add
      {
        Columns.EventDragableControlAction += value;
        Rows.EventDragableControlAction    += value;
      }
      remove
      {
        Columns.EventDragableControlAction -= value;
        Rows.EventDragableControlAction    -= value;
      }
    }
    /// <summary>
    /// Occurs when is required locking of conrols that connects to application source.
    /// </summary>
    public event EventHandlerLockControls EventLockControls
    {
      add
      {
        Columns.EventLockControls += value;
        Rows.EventLockControls    += value;
      }
      remove
      {
        Columns.EventLockControls -= value;
        Rows.EventLockControls    -= value;
      }
    }
    /// <summary>
    /// Occurs when measure properties were changed.
    /// </summary>
    public event EventHandlerMeasurePropertiesChanged EventMeasurePropertiesChanged
    {
      add
      {
        Columns.EventMeasurePropertiesChanged += value;
        Rows.EventMeasurePropertiesChanged    += value;
      }
      remove
      {
        Columns.EventMeasurePropertiesChanged -= value;
        Rows.EventMeasurePropertiesChanged    -= value;
      }
    }
    /// <summary>
    /// Occurs when is new control dropped or added to container.
    /// </summary>
    public event EventHandlerObjectAdded EventObjectAdded
    {
      add
      {
        Columns.EventObjectAdded += value;
        Rows.EventObjectAdded    += value;
      }
      remove
      {
        Columns.EventObjectAdded -= value;
        Rows.EventObjectAdded    -= value;
      }
    }
    /// <summary>
    /// Occurs when index of control in container was changed.
    /// </summary>
    public event EventHandlerObjectIndexChanged EventObjectIndexChanged
    {
      add
      {
        Columns.EventObjectIndexChanged += value;
        Rows.EventObjectIndexChanged += value;
      }
      remove
      {
        Columns.EventObjectIndexChanged -= value;
        Rows.EventObjectIndexChanged -= value;
      }
    }
    /// <summary>
    /// Occurs when is existing control removed from container.
    /// </summary>
    public event EventHandlerObjectRemoved EventObjectRemoved
    {
      add
      {
        Columns.EventObjectRemoved += value;
        Rows.EventObjectRemoved    += value;
      }
      remove
      {
        Columns.EventObjectRemoved -= value;
        Rows.EventObjectRemoved    -= value;
      }
    }
    /// <summary>
    /// Occurs when is object dragged over drag-n-drop container's region.
    /// </summary>
    public event EventHandlerDragDropOver EventDragDropOver
    {
      // Kept locally because the panel asks this handler only after its own checks pass, and uses
      // the returned value as the verdict.
      add {           Events.AddHandler(EVENT_DRAG_DROP_OVER, value); }
      remove {        Events.RemoveHandler(EVENT_DRAG_DROP_OVER, value); }
    }
		
    /// <summary>
    /// Gets or sets the BarManager.
    /// </summary>
    public override DevExpress.XtraBars.BarManager BarManager
    {
      get
      {
        return base.BarManager;
      }
      set
      {
        // The base, Rows and Columns all share one BarManager.
        base.BarManager = this.odcRows.BarManager = 
                  this.odcColumns.BarManager = value;
      }
    }
    /// <summary>
    /// Gets or sets can formatting measures and levels by user
    /// </summary>
    public bool CanFormatting
    {
      get
      {
        return this.odcColumns.LevelsFormattingCanChange;
      }
      set
      {
        // All four flags are written together so both areas stay in step. The getter reads only
        // the Columns level flag and relies on that.
        this.odcColumns.LevelsFormattingCanChange = this.odcColumns.MeasuresFormattingCanChange = 
        this.odcRows.LevelsFormattingCanChange = this.odcRows.MeasuresFormattingCanChange = value;
      }
    }
    /// <summary>
    /// Gets user control with columns.
    /// </summary>
    public OlapDragableContainer Columns
    {
      get
      {
        return this.odcColumns;
      }
    }
    /// <summary>
    /// Gets user control with rows.
    /// </summary>
    public OlapDragableContainer Rows
    {
      get
      {
        return this.odcRows;
      }
    }
    /// <summary>
    /// Gets or sets calculated members.
    /// </summary>
    public OlapMemberCollectionBase CalculatedMembers
    {
      get
      {
        return this.m_calculatedMembers;
      }
      set
      {
        this.m_calculatedMembers = value;
      }
    }
    /// <summary>
    /// Gets or sets XmlDocument with configuration.
    /// </summary>
    public XmlDocument XmlDocument
    {
      get
      {
        return this.m_xmlDocument;
      }
      set
      {
        this.m_xmlDocument = value;
      }
    }
    /// <summary>
    /// Gets or sets olap measures.
    /// </summary>
    public OlapMeasureCollectionBase Measures
    {
      get
      {
        return this.m_measures;
      }
      set
      {
        this.m_measures = value;
      }
    }
    /// <summary>
    /// Gets or sets olap dimensions.
    /// </summary>
    public OlapDimensionCollectionBase Dimensions
    {
      get
      {
        return this.m_dimensions;
      }
      set
      {
        this.m_dimensions = value;
      }
    }

    /// <summary>
    /// Gets or sets MiniProperties.
    /// </summary>
    public DesignerPropertyCollection Properties
    {
      get
      {
        return this.m_properties;
      }
      set
      {
        this.m_properties = value;
      }
    }

    /// <summary>
    /// Checks if container contains dimension.
    /// </summary>
    private static bool containsDimensionCheck(OlapDragableContainer container, OlapInterfaces.IOlapDimension dimension)
    {
      return ReportPageBase.ContainsHierarchyCheck(container, dimension);
    }
    /// <summary>
    /// Gets if is dropped control already in some container.
    /// </summary>
    private static bool isDroppedControlCheck(OlapDragableContainer container, OlapMetadataObjectBase mdo)
    {
      // Compares each item with == against the dragged metadata object.
      foreach(OlapMetadataObjectBase item in container.Items)
        if (item == mdo)
          return true;
      return false;
    }
    /// <summary>
    /// Process dragging event.
    /// </summary>
    private bool odc_EventDragDropOver(OlapDragDropObject e)
    {
      // A null drag object is refused. With no subscriber, every drop that reaches this point is
      // allowed.
      if (e == null)
        return false;
      
      if (Events[EVENT_DRAG_DROP_OVER] != null)
      {
        return ((EventHandlerDragDropOver)Events[EVENT_DRAG_DROP_OVER])(this, e);
      }
      else
        return true;
    }
    /// <summary>
    /// Measures formatting change.
    /// </summary>
    private void odc_EventFormattingChange(object sender, string cell)
    {
      // Tells the subscriber which area changed: 2 for any measure, whichever area holds it, 0
      // when the control sits in Rows, and 1 when it sits in Columns. Nothing is raised when no
      // handler is registered.
      if (Events[EVENT_FORMATTING_CHANGE] != null)
        ((EventHandlerDesignerPageFormattingChange)Events[EVENT_FORMATTING_CHANGE])(
          (((OlapDragableControl)sender).Item is OlapMeasureObjectBase) ? 2 : (object.ReferenceEquals(((OlapDragableControl)sender).ParentContainer, this.odcRows)) ? 0 : 1, cell);
    }

    /// <summary>
    /// Both containers share the same drop, drag-over and formatting handlers. Columns sits above
    /// Rows, and the label text comes from the resource IDs.
    /// </summary>
    private void InitializeComponent()
    {
      this.odcRows = new OlapDragableContainer();
      this.odcColumns = new OlapDragableContainer();
      this.labelRows = new AdvancedLabel();
      this.labelColumns = new AdvancedLabel();
      ((ISupportInitialize)(this.odcRows)).BeginInit();
      ((ISupportInitialize)(this.odcColumns)).BeginInit();
      this.SuspendLayout();
      // 
      // odcRows
      // 
      this.odcRows.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.odcRows.Location = new System.Drawing.Point(83, 34);
      this.odcRows.Name = ROWS_NAME;
      this.odcRows.Size = new System.Drawing.Size(511, 24);
      this.odcRows.TabIndex = 3;
      this.odcRows.EventDragDrop += new EventHandlerDragDrop(this.odc_EventDragDrop);
      this.odcRows.EventDragDropOver += new EventHandlerDragDropOver(this.odc_EventDragDropOver);
      this.odcRows.EventMembersFormattingChange += new OlapFramework.EventHandlerMembersFormattingChange(this.odc_EventFormattingChange);
      // 
      // odcColumns
      // 
      this.odcColumns.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.odcColumns.Location = new System.Drawing.Point(83, 6);
      this.odcColumns.Name = COLUMNS_NAME;
      this.odcColumns.Size = new System.Drawing.Size(511, 24);
      this.odcColumns.TabIndex = 1;
      this.odcColumns.EventDragDrop += new EventHandlerDragDrop(this.odc_EventDragDrop);
      this.odcColumns.EventDragDropOver += new EventHandlerDragDropOver(this.odc_EventDragDropOver);
      this.odcColumns.EventMembersFormattingChange += new OlapFramework.EventHandlerMembersFormattingChange(this.odc_EventFormattingChange);
      // 
      // labelRows
      // 
      this.labelRows.Location = new System.Drawing.Point(4, 38);
      this.labelRows.Name = "_lblRows";
      this.labelRows.ResourceID = "RowsColumns_lblRows_Text";
      this.labelRows.Size = new System.Drawing.Size(75, 23);
      this.labelRows.TabIndex = 2;
      // 
      // labelColumns
      // 
      this.labelColumns.Location = new System.Drawing.Point(4, 10);
      this.labelColumns.Name = "_lblColumns";
      this.labelColumns.ResourceID = "RowsColumns_lblColumns_Text";
      this.labelColumns.Size = new System.Drawing.Size(75, 23);
      this.labelColumns.TabIndex = 0;
      // 
      // RowsColumns
      // 
      this.Controls.Add(this.labelColumns);
      this.Controls.Add(this.labelRows);
      this.Controls.Add(this.odcColumns);
      this.Controls.Add(this.odcRows);
      this.Name = "RowsColumns";
      this.Size = new System.Drawing.Size(600, 68);
      ((ISupportInitialize)(this.odcRows)).EndInit();
      ((ISupportInitialize)(this.odcColumns)).EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Handles the EventDragDrop event of the odcColumns and odcRows controls.
    /// </summary>
    private OlapDragableControl odc_EventDragDrop(OlapDragDropObject e)
    {
      // Existing rows/columns and set controls are returned unchanged, so moving them keeps their
      // state.
      if (e.Control is RowsColumnsDragableControl)
        return e.Control;

      if (e.Control is SetDragableControl)
        return e.Control;

      if (e.Control is DimensionsDragableControl)
      {
        DimensionsDragableControl ddc = (DimensionsDragableControl)e.Control;
        RowsColumnsDragableControl rcdc = this.CreatePrimaryDragableControl(
          ddc.PrimaryItem);
        rcdc.XmlConfiguration = ddc.XmlConfiguration;
        // The dimension control is replaced by a new rows/columns control. Its XML configuration
        // is copied before the old control is removed from its source container, so the item ends
        // up in only one place.
        ddc.ParentContainer.DragableControlRemove(e.Control, false);
        return rcdc;
      }

      if (e.MetadataObject is OlapLevelObjectBase)
        return this.CreatePrimaryDragableControl(e.MetadataObject);
        
      if (e.MetadataObject is OlapHierarchyObjectBase)
      {
        // A hierarchy maps to its first level whose ID does not end with "[(All)]". If every level
        // is an "All" level, the first child is used. This relies on the drag-over check having
        // refused hierarchies with no children.
        foreach (OlapMetadataObjectBase item in e.MetadataObject.Children.Values)
          if (item is OlapLevelObjectBase && !item.ID.EndsWith("[(All)]"))
            return this.CreatePrimaryDragableControl(item);
        
        return this.CreatePrimaryDragableControl((OlapMetadataObjectBase)((IList)e.MetadataObject.Children)[0]);
      }
      
      if (e.MetadataObject is OlapDimensionObjectBase)
      {
        // Only the first hierarchy of a dimension is used. Drag-over refuses dimensions whose
        // first hierarchy has no children, so the index 0 lookups below have something to read.
        OlapMetadataObjectBase tempHierarchy = (OlapMetadataObjectBase)((IList)e.MetadataObject.Children)[0];
        foreach (OlapMetadataObjectBase item in tempHierarchy.Children.Values)
          if (item is OlapLevelObjectBase && !item.ID.EndsWith("[(All)]"))
            return this.CreatePrimaryDragableControl(item);
        return this.CreatePrimaryDragableControl((OlapMetadataObjectBase)((IList)tempHierarchy.Children)[0]);
      }
      
      if (e.MetadataObject is OlapSetObjectBase)
        return new SetDragableControl(e.MetadataObject, XmlDocument.DocumentElement);

      // Anything not matched above is treated as a measure. XmlDocument must be set before a drop,
      // or reading DocumentElement throws.
      return new MeasuresDragableControl(e.MetadataObject, XmlDocument.DocumentElement);
    }
    /// <summary>
    /// Handles the EventDragDropOver event of the odcColumns and odcRows controls.
    /// </summary>
    /// <param name="c">Container</param>
    /// <param name="e">Drag-n-drop object</param>
    /// <returns>true - is allowed</returns>
    private bool odc_EventDragDropOver(Control c, OlapDragDropObject e)
    {
      // Controls already built by this panel, or coming from the dimensions list, may always be
      // dropped, so moves between Rows and Columns are never blocked here.
      if (e.Control is RowsColumnsDragableControl)
        return true;
      if (e.Control is DimensionsDragableControl)
        return true;
      if (e.Control is SetDragableControl)
        return true;
      // A measure control already in either area is being moved, so it is allowed. A new one is
      // allowed only if its metadata object is in neither area.
      if (e.Control is MeasuresDragableControl)
      {
        // If is measure dragged from other container (top or bottom) allow.
        bool ret = false;

        foreach (OlapDragableControl dc in this.odcRows.ItemControls)
          if (dc is MeasuresDragableControl && dc == e.Control)
            ret = true;
        
        foreach (OlapDragableControl dc in this.odcColumns.ItemControls)
          if (dc is MeasuresDragableControl && dc == e.Control)
            ret = true;

        if (ret == false)
          return isDroppedControlCheck(this.odcColumns, e.MetadataObject) == false
            && isDroppedControlCheck(this.odcRows, e.MetadataObject) == false;
        else
          return true;
      }

      // Dragged from hierarchy tree.
      if (e.Control == null && e.MetadataObject != null)
      {
        // Check if specific type integrity.
        if (e.MetadataObject is OlapSetObjectBase ||
          e.MetadataObject is OlapLevelObjectBase ||
          (e.MetadataObject is OlapHierarchyObjectBase && e.MetadataObject.Children.Count > 0) ||
          (e.MetadataObject is OlapDimensionObjectBase && e.MetadataObject.Children.Count > 0 && ((OlapMetadataObjectBase)((IList)e.MetadataObject.Children)[0]).Children.Count > 0))
        {
          // Tree drops that pass the type check are cast to IOlapDimension, so a set, level,
          // hierarchy or dimension reaching this point must implement it or the cast throws. The
          // subscriber is asked only when neither area already holds the dimension; otherwise the
          // drop is refused without asking.
          return (containsDimensionCheck(this.odcColumns,
            (OlapInterfaces.IOlapDimension)e.MetadataObject) == false
            && containsDimensionCheck(this.odcRows,
            (OlapInterfaces.IOlapDimension)e.MetadataObject) == false) ?
            this.odc_EventDragDropOver(e) : false;
        }
      }

      // Measures cannot be next to another container.
      if (e.MetadataObject is OlapMeasureObjectBase)
      {
        // If is hierarchy already in container, returns false (cannot be dropped).
        if (isDroppedControlCheck((OlapDragableContainer)c, e.MetadataObject) == false)
        {
          // Don't allow next containers.
          if (containsDimensionCheck((c == this.odcColumns) ? this.odcRows : this.odcColumns,
            (OlapInterfaces.IOlapDimension)e.MetadataObject) == false)
            return true;
          else
            return false;
        }
        else
          return false;
      }

      // Refused here: hierarchies or dimensions with no levels to pick, measures already present,
      // and unknown drag sources.
      return false;
    }
    /// <summary>
    /// Creates control fo dragable container.
    /// </summary>
    private RowsColumnsDragableControl CreatePrimaryDragableControl(OlapMetadataObjectBase mdo)
    {
      // Collections and properties are passed as they stand at drop time. XmlDocument must not be
      // null.
      return new RowsColumnsDragableControl(mdo, this.XmlDocument.DocumentElement, this.CalculatedMembers, this.Measures, this.Dimensions, this.Properties, true);
    }
  }
}
