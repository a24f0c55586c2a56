/*
 * Shared definitions for the forms framework: cached Type objects for the advanced MDX editor's
 * metadata classes, and a "not actual" shading pattern. The static constructor paints a 2x2 bitmap
 * once with the hatch brush. Each getter then returns a new brush or a clone of that bitmap, so
 * the caller owns what it receives.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata;

namespace OlapFormsFramework
{
  public static class OlapFormsFrameworkDefs
  {
    /// <summary>
    /// Alpha 85 of 255 on black gives a roughly one-third opaque hatch foreground over a
    /// transparent background.
    /// </summary>
    private static readonly Color notActualColor = Color.FromArgb(85, 0, 0, 0);
    private static readonly Image notActualPatternImage;

    public static readonly Type
      TYPE_EditorCubeObject = typeof(EditorCubeObject),
      TYPE_EditorDimensionObject = typeof(EditorDimensionObject),
      TYPE_EditorHierarchyObject = typeof(EditorHierarchyObject),
      TYPE_EditorLevelObject = typeof(EditorLevelObject),
      TYPE_EditorMeasureObject = typeof(EditorMeasureObject),
      TYPE_EditorMemberObject = typeof(EditorMemberObject);


    static OlapFormsFrameworkDefs()
    {
      notActualPatternImage = new Bitmap(2, 2);
      // A Percent50 hatch over 2x2 pixels gives a checkerboard tile that can be repeated as a
      // pattern.
      Graphics.FromImage(notActualPatternImage).FillRectangle(NotActualBrushGet(), 0, 0, 2, 2);
    }
    public static HatchBrush NotActualBrushGet()
    {
      return new HatchBrush(HatchStyle.Percent50, notActualColor, Color.Transparent);
    }
    public static Image NotActualPatternImageGet()
    {
      return (Image)notActualPatternImage.Clone();
    }
  }
}
