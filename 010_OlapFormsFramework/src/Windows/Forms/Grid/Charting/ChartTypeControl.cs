/*
 * Drop-down button for picking a chart type. Clicking it opens a gallery of every chart type
 * except octNone, split into a 2D group and a 3D group. Choosing an item updates the stored type
 * and the button's image and caption, then passes the click on to EventGalleryItemClick
 * subscribers. UpdateLanguage rebuilds all items with localized captions; it runs on construction
 * and on each LanguageUpdate, and ignores item clicks while it rebuilds.
 */
using System;
using System.Drawing;
using System.Reflection;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraEditors;
using FormsFramework.Common;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
  public class ChartTypeControl : DropDownButton, IMultiLanguage
  {
    /// <summary>
    /// Both collections get the same images in the same order, 16 and 32 pixels, so one image index
    /// fits the button and the gallery alike.
    /// </summary>
    private static readonly ImageCollection FImageCollection;
    private static readonly ImageCollection FLargeImageCollection;
    private OlapChartType FChartType;
    /// <summary>
    /// Cleared while UpdateLanguage rebuilds the gallery, so item clicks are ignored during the
    /// rebuild.
    /// </summary>
    private bool FFireEvents = true;
    private readonly System.ComponentModel.IContainer FFormContainer;
    private AdvancedGalleryControl FgalleryControlForDropdown;
    private readonly Assembly FResourceAssembly;

    private static readonly object EventGalleryItemClickKey;

    static ChartTypeControl()
    {
      EventGalleryItemClickKey = new object();
      FImageCollection = new ImageCollection();
      FImageCollection.ImageSize = new Size(16, 16);
      FLargeImageCollection = new ImageCollection();
      FLargeImageCollection.ImageSize = new Size(32, 32);
      foreach (Image IImage in SeriesViewFactory.SeriesViewImages)
      {
        FImageCollection.AddImage(IImage);
        FLargeImageCollection.AddImage(IImage);
      }
    }




    public ChartTypeControl(System.ComponentModel.IContainer container)
    {
      FFormContainer = container;
      FResourceAssembly = GetType().Assembly;
      InitializeComponent();
      UpdateLanguage();
    }

    private void UpdateLanguage()
    {
      FFireEvents = false;
      try
      {
        Text = ResourceUtils.StringGet(FChartType);
        // Очистить группы и добавить заново каждый элемент
        foreach (GalleryItemGroup IGroup in FgalleryControlForDropdown.Gallery.Groups)
        {
          // Items are cleared and recreated rather than renamed, so each call leaves exactly one
          // item per chart type.
          IGroup.Items.Clear();
        }
        foreach (OlapChartType IOlapChartType in Enum.GetValues(typeof(OlapChartType)))
        {
          if (IOlapChartType != OlapChartType.octNone)
          {
            GalleryItem IGalleryItem = new GalleryItem();
            string IString;
            IGalleryItem.Caption = IString = ResourceUtils.StringGet(IOlapChartType);
            IGalleryItem.Hint = IString;
            // The chart type is cast straight to the library's ViewType, so the image index is
            // that view type's position in ViewTypes; Array.IndexOf gives -1 when it is absent.
            IGalleryItem.ImageIndex = Array.IndexOf(SeriesViewFactory.ViewTypes, (ViewType)IOlapChartType);
            IGalleryItem.Tag = IOlapChartType;
            // Values below 27 go to the 2D group at index 0 and all others to the 3D group at
            // index 1; for example, 26 lands in 2D and 27 in 3D.
            FgalleryControlForDropdown.Gallery.Groups[(int)IOlapChartType < 27 ? 0 : 1].
              Items.Add(IGalleryItem);
          }
        }
        // Вывести определённые элементы в начало группы 3D
        GalleryItem IListManhattanBarGalleryItem = null;
        GalleryItem IListPie3DGalleryItem = null;
        GalleryItem IListDoughnut3DGalleryItem = null;
        foreach (GalleryItem IGalleryItem in FgalleryControlForDropdown.Gallery.Groups[1].Items)
        {
          OlapChartType IOlapChartType = (OlapChartType)IGalleryItem.Tag;
          if (IOlapChartType == OlapChartType.octManhattanBar)
          {
            IListManhattanBarGalleryItem = IGalleryItem;
          }
          else
          {
            if (IOlapChartType == OlapChartType.octPie3D)
            {
              IListPie3DGalleryItem = IGalleryItem;
            }
            else
            {
              if (IOlapChartType == OlapChartType.octDoughnut3D)
              {
                IListDoughnut3DGalleryItem = IGalleryItem;
              }
            }
          }
        }
        // Each found item is moved to position 0 in turn, so the last one moved ends up first. The
        // final order is ManhattanBar, Pie3D, Doughnut3D, then the rest in enum order.
        if (IListDoughnut3DGalleryItem != null)
        {
          FgalleryControlForDropdown.Gallery.Groups[1].Items.Remove(IListDoughnut3DGalleryItem);
          FgalleryControlForDropdown.Gallery.Groups[1].Items.Insert(0, IListDoughnut3DGalleryItem);
        }
        if (IListPie3DGalleryItem != null)
        {
          FgalleryControlForDropdown.Gallery.Groups[1].Items.Remove(IListPie3DGalleryItem);
          FgalleryControlForDropdown.Gallery.Groups[1].Items.Insert(0, IListPie3DGalleryItem);
        }
        if (IListManhattanBarGalleryItem != null)
        {
          FgalleryControlForDropdown.Gallery.Groups[1].Items.Remove(IListManhattanBarGalleryItem);
          FgalleryControlForDropdown.Gallery.Groups[1].Items.Insert(0, IListManhattanBarGalleryItem);
        }
      }
      finally
      {
        // Restored in finally, so a failure during the rebuild does not leave clicks suppressed.
        FFireEvents = true;
      }
    }

    private void FgalleryControlForDropdown_GalleryItemClick(object sender, GalleryItemClickEventArgs e)
    {
      if (FFireEvents)
      {
        // The Tag set in UpdateLanguage carries the chart type. Subscribers below receive the
        // gallery as sender, not this button.
        FChartType = (OlapChartType)e.Item.Tag;
        ImageIndex = e.Item.ImageIndex;
        Text = e.Item.Caption;
        if (Events[EventGalleryItemClickKey] != null)
        {
          ((GalleryItemClickEventHandler)Events[EventGalleryItemClickKey])(sender, e);
        }
      }
    }




    /// <summary>
    /// Builds the gallery with two groups and fixed-size items in 8 columns by 5 rows, using the
    /// large images. It hooks item clicks and makes the gallery the button's drop-down; ChartType =
    /// octBar sets the initial image and caption.
    /// </summary>
    private void InitializeComponent()
    {
      SuspendLayout();
      GalleryItemGroup IGalleryItemGroup2D = new GalleryItemGroup();
      GalleryItemGroup IGalleryItemGroup3D = new GalleryItemGroup();
      this.FgalleryControlForDropdown = new AdvancedGalleryControl(FFormContainer);
      ((System.ComponentModel.ISupportInitialize)(this.FgalleryControlForDropdown)).BeginInit();
      IGalleryItemGroup2D.Caption = ResourceUtils.StringGet("ChartTypeControl_galleryItemGroup2D_Text",
        FResourceAssembly);
      IGalleryItemGroup3D.Caption = ResourceUtils.StringGet("ChartTypeControl_galleryItemGroup3D_Text",
        FResourceAssembly);
      this.FgalleryControlForDropdown.Gallery.ColumnCount = 8;
      this.FgalleryControlForDropdown.Gallery.Groups.AddRange(new GalleryItemGroup[] {
      IGalleryItemGroup2D,
      IGalleryItemGroup3D});
      this.FgalleryControlForDropdown.Gallery.ItemImageLocation = Locations.Left;
      this.FgalleryControlForDropdown.Gallery.RowCount = 5;
      this.FgalleryControlForDropdown.Gallery.SizeMode = GallerySizeMode.FixedSize;
      this.FgalleryControlForDropdown.Gallery.AllowFilter = false;
      this.FgalleryControlForDropdown.Gallery.Images = FLargeImageCollection;
      this.FgalleryControlForDropdown.Name = "_galleryControlForDropdown";
      this.FgalleryControlForDropdown.GalleryItemClick += new GalleryItemClickEventHandler(FgalleryControlForDropdown_GalleryItemClick);
      ((System.ComponentModel.ISupportInitialize)(this.FgalleryControlForDropdown)).EndInit();
      this.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
      this.DropDownControl = FgalleryControlForDropdown;
      this.ImageList = FImageCollection;
      ChartType = OlapChartType.octBar;
      Click += new System.EventHandler((x, y) =>
      {
        ShowDropDown();
      });
      ResumeLayout(false);
    }

    /// <summary>Освобождает занятые ресурсы</summary>
    protected override void Dispose(bool aDisposing)
    {
      try
      {
        if (aDisposing)
        {
          // Base disposal runs in finally even if disposing the gallery throws.
          FgalleryControlForDropdown.Dispose();
        }
      }
      finally
      {
        base.Dispose(aDisposing);
      }
    }


    /// <summary>Тип графика</summary>
    public OlapChartType ChartType
    {
      get
      {
        return FChartType;
      }
      set
      {
        FChartType = value;
        // Same image lookup as in UpdateLanguage; setting the type here raises no
        // EventGalleryItemClick.
        ImageIndex = Array.IndexOf(SeriesViewFactory.ViewTypes, (ViewType)value);
        Text = ResourceUtils.StringGet(value);
      }
    }

    /// <summary>Ресурсная сборка</summary>
    public virtual Assembly ResourceAssembly
    {
      get
      {
        return FResourceAssembly;
      }
    }

    /// <summary>Ленточный элемент-владелец</summary>
    public RibbonControl RibbonControl
    {
      get
      {
        return FgalleryControlForDropdown.Ribbon;
      }
      set
      {
        FgalleryControlForDropdown.Ribbon = value;
      }
    }


    /// <summary>Событие: при нажатии элемента галереи</summary>
    public event GalleryItemClickEventHandler EventGalleryItemClick
    {
      add
      {
        Events.AddHandler(EventGalleryItemClickKey, value);
      }
      remove
      {
        Events.RemoveHandler(EventGalleryItemClickKey, value);
      }
    }

    void IMultiLanguage.LanguageUpdate()
    {
      UpdateLanguage();
    }
  }
}
