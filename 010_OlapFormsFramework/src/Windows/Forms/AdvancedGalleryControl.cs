/*
 * A gallery drop-down for the designer toolbox that hooks every popup form it creates, so the
 * contained gallery bar control redoes its layout once the form is shown. It also forwards
 * mouse-wheel input to the gallery and builds fresh popup controls on request.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraBars.Forms;
using DevExpress.XtraBars.Ribbon;

namespace OlapFormsFramework.Windows.Forms
{
   [ToolboxItem(true)]
   public class AdvancedGalleryControl : GalleryDropDown
   {
      public AdvancedGalleryControl()
      {
      }

      public AdvancedGalleryControl(IContainer aContainer) : base(aContainer)
      {
      }

      /// <summary>
      /// Assumes the sender is a form returned by CreateForm whose contained control is a
      /// GalleryDropDownBarControl; any other type throws an invalid cast.
      /// </summary>
      private void FormShown(Object aSender, EventArgs aEventArgs)
      {
         ((GalleryDropDownBarControl)((SubMenuControlForm)aSender).ContainedControl).LayoutChanged();
      }

      protected override SubMenuControlForm CreateForm(BarManager aManager, PopupMenuBarControl aPopupControl)
      {
         var Res = base.CreateForm(aManager, aPopupControl);
         Res.Shown += FormShown;

         return Res;
      }

      protected override void Dispose(Boolean aDisposing)
      {
         try
         { 
            // The Ribbon link is cleared first, and the finally block still runs base disposal if
            // that setter throws.
            this.Ribbon = null;
         }
         finally
         {
            base.Dispose(aDisposing);
         }
      }

      public void OnMouseWheelToGallery(DXMouseEventArgs aEventArgs)
      {
         this.GalleryHandler.OnMouseWheel(aEventArgs);
      }

      public GalleryDropDownBarControl SubControlGet()
      {
         // A new popup control is created from Manager on each call, and the gallery is refreshed
         // before it is returned.
         GalleryDropDownBarControl Res = (GalleryDropDownBarControl) this.CreatePopupControl(this.Manager);
         this.Gallery.RefreshGallery();

         return Res;
      }
   }
}
