/*
 * Label that can take its text from an assembly's string resources, open a reference when clicked,
 * and draw its text rotated a quarter turn counter-clockwise. Setting ResourceID or
 * IsResourceIDCustom, or calling LanguageUpdate through IMultiLanguage, reloads Text via
 * UpdateText from the assembly captured at construction. A non-empty Reference switches the cursor
 * to a hand and is passed to Process.Start on each click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using FormsFramework.Common;
using FormsFramework.Utils;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
  [ToolboxItem(true)]
  public class AdvancedLabel : Label, IMultiLanguage
  {
    #region fields
    private bool m_lbIsResourceIDCustom;
    private bool m_lbIsRotatedCCW;
    private System.Reflection.Assembly m_loResourceAssembly;
    private string m_lsReference;
    private string m_lsResourceID;
    #endregion

    #region methods
    public AdvancedLabel()
      : base()
    {
      // GetCallingAssembly yields the assembly whose code called this constructor, so resources
      // are read from the code that created the label rather than from this library.
      this.m_loResourceAssembly = System.Reflection.Assembly.GetCallingAssembly();

      this.Font = FormsFramework.Utils.FontUtils.FontCreate("Tahoma", (float)(8.25));
    }

    private void UpdateText()
    {
      // Text stays unchanged until a ResourceID is set; the flag then picks between the custom and
      // the standard lookup.
      if ((this.m_lsResourceID != null))
      {
        if ((this.ResourceAssembly != null))
        {
          this.Text = ((this.m_lbIsResourceIDCustom) ? ResourceUtils.CustomStringGet(this.m_lsResourceID, m_loResourceAssembly) : ResourceUtils.StringGet(this.m_lsResourceID, this.ResourceAssembly));
        }
      }
    }

    protected override void OnMouseClick(MouseEventArgs aEventArgs)
    {
      base.OnMouseClick(aEventArgs);
      if (!String.IsNullOrEmpty(this.Reference))
      {
        System.Diagnostics.Process.Start(this.Reference);
      }
    }

    protected override void OnPaint(PaintEventArgs aEventArgs)
    {
      if (this.m_lbIsRotatedCCW)
      {
        // After rotating by -90 degrees the text would extend above the control, so the appended
        // translation by Height moves the origin to the bottom-left corner and text drawn at (0,0)
        // runs upward. The saved transform is restored afterwards so later painting is not
        // rotated.
        Matrix lmStandard = aEventArgs.Graphics.Transform.Clone();
        aEventArgs.Graphics.RotateTransform(-90f);
        aEventArgs.Graphics.TranslateTransform(0.0F, this.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
        aEventArgs.Graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), 0.0F, 0.0F);
        aEventArgs.Graphics.Transform = lmStandard;
      }
      else
      {
        base.OnPaint(aEventArgs);
      }
    }
    #endregion
    #region IMultiLanguage
    public void LanguageUpdate()
    {
      this.UpdateText();
    }
    #endregion

    #region properties
    [System.ComponentModel.DefaultValue(typeof(Font), "Tahoma, 8.25pt, style=Regular")]
    public override Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        Font lfFont = value;
        base.Font = lfFont;
      }
    }

    public bool IsResourceIDCustom
    {
      get
      {
        return this.m_lbIsResourceIDCustom;
      }
      set
      {
        bool lbIsResourceIDCustom = value;
        if ((this.m_lbIsResourceIDCustom != lbIsResourceIDCustom))
        {
          this.m_lbIsResourceIDCustom = lbIsResourceIDCustom;
          this.UpdateText();
        }
      }
    }

    public bool IsRotated90CounterClockwise
    {
      get
      {
        return this.m_lbIsRotatedCCW;
      }
      set
      {
        bool lbIsRotatedCCW = value;
        this.m_lbIsRotatedCCW = lbIsRotatedCCW;
      }
    }

    public System.Reflection.Assembly ResourceAssembly
    {
      get
      {
        return this.m_loResourceAssembly;
      }
    }

    [System.ComponentModel.DefaultValue(typeof(string), null)]
    public string Reference
    {
      get
      {
        return this.m_lsReference;
      }
      set
      {
        // The hand cursor marks the label as clickable whenever a reference is set.
        this.Cursor = (string.IsNullOrEmpty(value)) ? Cursors.Default : Cursors.Hand;
        this.m_lsReference = value;

      }
    }

    public string ResourceID
    {
      get
      {
        return this.m_lsResourceID;
      }
      set
      {
        string lsResourceID = value;

        // Assigning the same ID returns early and skips a reload.
        if ((this.m_lsResourceID == lsResourceID))
        {
          return;
        }

        this.m_lsResourceID = lsResourceID;

        this.UpdateText();
      }
    }
    #endregion
  } // end of class
}
