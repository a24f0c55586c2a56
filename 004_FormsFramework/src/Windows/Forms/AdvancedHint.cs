using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FormsFramework.Utils;

namespace FormsFramework.Windows.Forms
{
  /// <summary>
  /// Класс подсказки для любого контрола с набором настроек.
  /// </summary>
  public partial class AdvancedHint : AdvancedUserControl
  {
    #region private

    #region static readonly fields

    private static readonly Color c_highlightColor = Color.FromArgb(111, 111, 111);
    private static readonly Brush c_textBrush = new SolidBrush(Color.Black);
    private static readonly Brush c_backgroundBrush = new SolidBrush(Color.White);
    private static readonly Font c_baseFont = FontUtils.FontCreate("Verdana", 7);
    private static readonly Pen c_baseHighlightPen = new Pen(c_highlightColor, 2f);

    /// <summary>
    /// These keys index the Events list, one for each public event.
    /// </summary>
    private static readonly Object eventBoundsUpdate = new Object();
    private static readonly Object eventClose = new Object();
    private static readonly Object eventDragStart = new Object();
    private static readonly Object eventDragEnd = new Object();
    private static readonly Object eventLocationShiftChanged = new Object();
    
    #endregion

    #region fields

    private CachedBmp mBuffer;
    private bool mCanDrag;
    private bool mCanShow = true;
    private string mText;
    private Control mControlledControl;
    private Point mOffset = Point.Empty;
    private bool mIsDragging;
    private Point mControlControlledFirstPoint;
    private Color mHighlightColor;
    private bool mHighlighted;
    private Rectangle mHintRectangle;
    private bool mHintArea;
    private bool mWasCanceled;
    private HintPosition mHintPosition;
    private readonly StringFormat c_HintTextFormat = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };
    private int mID;
    private Point mControlControlledSecondPoint;
    private Point mLocation;
    private Point mLocationShiftShift = Point.Empty;
    private Size mMaxTextSize;
    private Point mLocationShiftShiftTemp;
    private bool mIsTopLevel;
    private readonly Pen mHighlightPen;
    private HintPointerLocation mHintPointerLocation;
    private float mPointerShift;
    private Point[] mPointerPoints;
    private Point mOldLocation;
    private bool mShowPointer = true;
    private HintTextOrientation mTextOrientation;
    private readonly Timer m_showTimer;
    private int mVisibleTime;

    #endregion

    /// <summary>
    /// Предварительное вычисление размера подсказки.
    /// </summary>
    private void AdvancedHint_BoundsPrecalculate()
    {
      // Measuring and placing use Parent, so the hint is re-parented first.
      if (!mIsTopLevel)
        AdvancedHint_MakeTopLevel();
      SizeF textSize;
      using (Graphics g = CreateGraphics())
      {
        Graphics g1 = g;
        AdvancedHint_SetGraphicsProperties(g1);
        textSize = g1.MeasureString(mText, c_baseFont, mMaxTextSize);
      }
      textSize.Width += 5; // увеличение ширины для того, чтобы последний символ не обрезался
      // The text is measured horizontally. When the orientation does not match the side, width and
      // height are swapped here, because left and right hints get their Size swapped again below.
      // Horizontal text on the left therefore ends up wide, and vertical text on the top or bottom
      // ends up tall.
      if (mTextOrientation == HintTextOrientation.htoVertical && (mHintPosition == HintPosition.hpTop || mHintPosition == HintPosition.hpBottom) ||
          mTextOrientation == HintTextOrientation.htoHorizontal && (mHintPosition == HintPosition.hpLeft || mHintPosition == HintPosition.hpRight))
        textSize = new SizeF(textSize.Height, textSize.Width); // поворот размера текста на 90 градусов
      // A hidden pointer still reserves a 1 px strip. For example, text measured as 100 by 12
      // becomes 105 wide, giving Width 109 and Height 16 + 6 = 22.
      int pointerLength = (mShowPointer ? 6 : 1);
      Width = (int)(Math.Ceiling(textSize.Width + 4));
      Height = (int)(Math.Ceiling(textSize.Height + 4)) + pointerLength;
      int w = Width;
      int h = Height;
      // мы будем рисовать указатель сверху вниз, от левой по часовой стрелке, поэтому задаем координаты для него тоже сверху, слева, по часовой
      mPointerPoints = new Point[8];
      // The outline is built for a bottom hint: the tip at index 2 sits at the top centre, and the
      // body runs from pointerLength down to h - 1. Later code relies on these indices. Index 2
      // anchors the location, indices 0 and 5 are opposite body corners for the text rectangle,
      // and indices 1 to 3 move when the hint is clamped.
      mPointerPoints[0] = new Point(0, pointerLength);
      mPointerPoints[1] = new Point(w / 2 - 2, pointerLength);
      mPointerPoints[2] = new Point(w / 2, 1);
      mPointerPoints[3] = new Point(w / 2 + 2, pointerLength);
      mPointerPoints[4] = new Point(w - 1, pointerLength);
      mPointerPoints[5] = new Point(w - 1, h - 1);
      mPointerPoints[6] = new Point(1, h - 1);
      mPointerPoints[7] = new Point(1, pointerLength);

      // разворот указателя в зависимости от его положения
      switch (mHintPointerLocation)
      {
        // This moves the triangle to the left end. With w = 109, points 1, 2 and 3 at 52, 54 and
        // 56 shift by 52 to 0, 2 and 4.
        case HintPointerLocation.hplNear:
          mPointerPoints[3].X -= mPointerPoints[1].X - mPointerPoints[0].X;
          mPointerPoints[2].X -= mPointerPoints[1].X - mPointerPoints[0].X;
          mPointerPoints[1].X = mPointerPoints[0].X;
          if (mHintPosition == HintPosition.hpTop || mHintPosition == HintPosition.hpLeft)
            mPointerPoints[1].X += 1;
          break;
        // This mirrors the near case. With w = 109 the shift is 108 - 56 = 52, which moves points
        // 1, 2 and 3 to 104, 106 and 108.
        case HintPointerLocation.hplFar:
          mPointerPoints[1].X += mPointerPoints[4].X - mPointerPoints[3].X;
          mPointerPoints[2].X += mPointerPoints[4].X - mPointerPoints[3].X;
          mPointerPoints[3].X = mPointerPoints[4].X;
          break;
      }
      Point pointer = CalculatePointerPosition(mPointerShift);
      Point location = Location;
      switch (mHintPosition)
      {
        // The outline is transposed and flipped so the tip lands on the right edge. Width here is
        // already the swapped value, the old height.
        case HintPosition.hpLeft:
          Size = new Size(Height, Width);
          for (int i = 0; i < 8; i++)
            mPointerPoints[i] = new Point(Width - mPointerPoints[i].Y, mPointerPoints[i].X);
          location = new Point(pointer.X - mPointerPoints[2].X, pointer.Y - mPointerPoints[2].Y);
          break;
        // A plain transpose puts the tip on the left edge, pointing at a control to the left.
        case HintPosition.hpRight:
          Size = new Size(Height, Width);
          for (int i = 0; i < 8; i++)
            mPointerPoints[i] = new Point(mPointerPoints[i].Y, mPointerPoints[i].X);
          location = new Point(pointer.X - mPointerPoints[2].X + 1, pointer.Y - mPointerPoints[2].Y);
          break;
        // A vertical flip puts the tip on the bottom edge.
        case HintPosition.hpTop:
          for (int i = 0; i < 8; i++)
            mPointerPoints[i] = new Point(mPointerPoints[i].X, Height - mPointerPoints[i].Y);
          location = new Point(pointer.X - mPointerPoints[2].X, pointer.Y - mPointerPoints[2].Y);
          break;
        case HintPosition.hpBottom:
          // сдвиг влево вверх, в точку указателя
          location = new Point(pointer.X - mPointerPoints[2].X, pointer.Y - mPointerPoints[2].Y + 1);
          break;
        default:
          break;
      }
      // Without a pointer, the body is moved 5 px (6 - 1) further from the anchor, so the gap
      // matches the one a drawn pointer would leave.
      if (!ShowPointer)
      {
        int dx = 0;
        int dy = 0;
        switch (mHintPosition)
        {
          case HintPosition.hpTop:
            dy = 5;
            break;
          case HintPosition.hpBottom:
            dy = -5;
            break;
          case HintPosition.hpLeft:
            dx = 5;
            break;
          case HintPosition.hpRight:
            dx = -5;
            break;
        }
        location = new Point(location.X - dx, location.Y - dy);
      }
      // A user-set shift overrides the computed placement. It is measured from the midpoint of the
      // anchor segment, the same reference OnMouseMove uses. It is skipped while dragging so the
      // drag position is not pulled back.
      if (IsCustomPosition && !IsDragging)
      {
        location = CalculatePointerPosition(0.5f);
        location.Offset(mLocationShiftShift);
      }
      int dx2, dy2;
      AdvancedHint_CalculateShiftsByAreaBorders(location, out dx2, out dy2);
      // With a pointer, only the shift along the edge that carries the pointer is kept. The body
      // slides along that edge and the tip points move back by the same amount, so the tip stays
      // on the anchor. The hint is never pushed across that edge, so it may still cross the area
      // border in that direction.
      if (ShowPointer)
      {
        // корректировка координат указателя, когда подсказка упирается в границы экрана
        if (mHintPosition == HintPosition.hpBottom || mHintPosition == HintPosition.hpTop)
          dy2 = 0;
        else
          dx2 = 0;
        mPointerPoints[1].Offset(dx2, dy2);
        mPointerPoints[2].Offset(dx2, dy2);
        mPointerPoints[3].Offset(dx2, dy2);
      }
      location = new Point(location.X - dx2, location.Y - dy2);
      Location = location;
    }

    /// <summary>
    /// Установка сглаживания.
    /// </summary>
    /// <param name="aGraphics">Graphics.</param>
    private static void AdvancedHint_SetGraphicsProperties(Graphics aGraphics)
    {
      aGraphics.SmoothingMode = SmoothingMode.Default;
    }

    /// <summary>
    /// Быстрое перерисовывание бекграунда.
    /// </summary>
    private void AdvancedHint_DrawUpdate()
    {
      // Stopping the timer first keeps a pending delayed show or auto-hide tick from firing during
      // the update. Bounds are computed before the buffer because the size can change; the buffer
      // is recreated only when it does.
      m_showTimer.Stop();
      AdvancedHint_BoundsPrecalculate();
      if (!Visible)
        BringToFront();
      if (mBuffer == null || mBuffer.Size != Size)
      {
        if (mBuffer != null)
          mBuffer.Dispose();
        mBuffer = new CachedBmp(Width, Height, CreateGraphics());
      }
      AdvancedHint_DrawGraphics(mBuffer.BufferedGraphics);
      Visible = true;
      // The same timer is reused for auto-hide; a visible time of zero or less keeps the hint
      // shown.
      if (mVisibleTime > 0)
      {
        m_showTimer.Interval = mVisibleTime;
        m_showTimer.Start();
      }
    }

    /// <summary>
    /// Оповещение слушателей о том, что нужно обновить границы подсказки.<br/>
    /// Изменяет состояние (User Interface), поэтому вызывать его нужно из потока, создавшего обработчик<see cref="Form.Load"/>.
    /// </summary>
    private void AdvancedHint_Events_BoundsUpdateInvoke()
    {
      EventHandler handler = (EventHandler) Events[eventBoundsUpdate];
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Оповещение слушателей о том, что нужно закрыть форму.
    /// </summary>
    private void AdvancedHint_Events_CloseInvoke()
    {
      EventHandler handler = (EventHandler) Events[eventClose];
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Оповещение слушателей о том, что началось перетаскивание подсказки.
    /// </summary>
    private void AdvancedHint_Events_DragStartInvoke()
    {
      EventHandler handler = (EventHandler) Events[eventDragStart];
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Оповещение слушателей о том, что окончено перетаскивание подсказки.
    /// </summary>
    private void AdvancedHint_Events_DragEndInvoke()
    {
      EventHandler handler = (EventHandler) Events[eventDragEnd];
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Оповещение слушателей о том, что изменилось перемещение подсказки.
    /// </summary>
    private void AdvancedHint_Events_LocationShiftChangedInvoke()
    {
      EventHandler handler = (EventHandler) Events[eventLocationShiftChanged];
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Вычисление размера коррекции так, чтобы подсказка вмещалась в заданный или родительский контрол.
    /// </summary>
    /// <param name="aLocation">Верхняя левая координата подсказки.</param>
    /// <param name="aShiftX">Размер смещения по горизонтали.</param>
    /// <param name="aShiftY">Размер смещения по вертикали.</param>
    private void AdvancedHint_CalculateShiftsByAreaBorders(Point aLocation, out int aShiftX, out int aShiftY)
    {
      aShiftX = 0;
      aShiftY = 0;
      // The area is HintArea once set; otherwise it is the parent's size from the origin, so
      // Parent must be set. The left and top checks run last, so they win when the hint is larger
      // than the area. Example: area width 300, X 250, Width 109 gives a shift of 59, and X
      // becomes 191.
      Rectangle area = (mHintArea ? mHintRectangle : new Rectangle(new Point(0, 0), Parent.Size));
      if (aLocation.X + Width > area.Right)
        aShiftX = aLocation.X + Width - area.Right;
      if (aLocation.Y + Height > area.Bottom)
        aShiftY = aLocation.Y + Height - area.Bottom;
      if (aLocation.X < area.Left)
        aShiftX = aLocation.X - area.Left;
      if (aLocation.Y < area.Top)
        aShiftY = aLocation.Y - area.Top;
    }

    /// <summary>
    /// Превращение контрола самостоятельным (выведение на самый верх).
    /// </summary>
    private void AdvancedHint_MakeTopLevel()
    {
      // The hint is moved to the topmost ancestor so it draws over sibling controls, and listeners
      // are told to recompute bounds.
      Parent = ControlFindParent(mControlledControl);
      mIsTopLevel = true;
      
      AdvancedHint_Events_BoundsUpdateInvoke();
    }

    /// <summary>
    /// Вычисление точки указателя.
    /// </summary>
    /// <param name="aShift">Детерминирует, где расположен указатель: на сколько процентов отодвинул перемещаемый пользователем контрол от своего изначального положения.</param>
    /// <returns>Точка указателя.</returns>
    private Point CalculatePointerPosition(float aShift)
    {
      Control parent = Parent;
      Control cont = mControlledControl;
      // The anchor points are in the controlled control's client coordinates and are mapped
      // through the screen into the parent's. A shift of 0 gives the first point, 1 the second and
      // 0.5 the midpoint. For points (0,10) and (100,10) with shift 0.25, the result is (25,10) in
      // mapped coordinates.
      Point aControlFirstAbsolute = parent.PointToClient(cont.PointToScreen(mControlControlledFirstPoint));
      Point aControlSecondAbsolute = Parent.PointToClient(mControlledControl.PointToScreen(mControlControlledSecondPoint));
      return new Point((int)(aControlFirstAbsolute.X + (aControlSecondAbsolute.X - aControlFirstAbsolute.X) * aShift),
                       (int)(aControlFirstAbsolute.Y + (aControlSecondAbsolute.Y - aControlFirstAbsolute.Y) * aShift));
    }

    /// <summary>
    /// Перерисовывание контрола.<br/>
    /// Изменяет состояние (User Interface), поэтому вызывать его нужно из потока, создавшего обработчик<see cref="Form.Load"/>.
    /// </summary>
    private void AdvancedHint_Redraw()
    {
      AdvancedHint_DrawGraphics(mBuffer.BufferedGraphics);
    }

    /// <summary>
    /// Отрисовка подсказки, в том числе указателя и границы.
    /// </summary>
    /// <param name="aGraphics">Графическое пространство, на котором будет отрисовываться подсказка.</param>
    private void AdvancedHint_DrawGraphics(Graphics aGraphics)
    {
      AdvancedHint_SetGraphicsProperties(aGraphics);

      #region Редкий случай (когда нужно нарисовать картинку из-под подсказки)

      // нужно затереть старую картинку
      if (mShowPointer)
      {
        // прозрачность фона
        aGraphics.CopyFromScreen(Parent.PointToScreen(Location), new Point(0, 0), Size);
      }
      #endregion

      // рисование указателя
      aGraphics.FillPolygon(c_backgroundBrush, mPointerPoints);
      // эдж с сяньем
      if (mHighlighted)
      {
        // The pen colour is changed during the draw, so changes are serialised. The glow is one
        // full-colour outline, then three passes at alpha 100, each moved 1 px toward the centre.
        lock (mHighlightPen)
        {
          mHighlightPen.Color = mHighlightColor;
          aGraphics.DrawLines(mHighlightPen, mPointerPoints);
          mHighlightPen.Color = Color.FromArgb(100, mHighlightColor);
          using (GraphicsPath gp = new GraphicsPath())
          {
            gp.AddLines(mPointerPoints);
            RectangleF rect = gp.GetBounds();
            PointF center = new PointF(rect.X + rect.Width/2, rect.Y + rect.Height/2);
            Point[] points = new Point[mPointerPoints.Length];
            Array.Copy(mPointerPoints, points, mPointerPoints.Length);
            for (int i = 0; i < 3; i++)
            {
              aGraphics.DrawLines(mHighlightPen, points);
              for (int j = 0; j < points.Length; j++)
              {
                points[j].X += points[j].X < center.X ? 1 : -1;
                points[j].Y += points[j].Y < center.Y ? 1 : -1;
              }
            }
          }
        }
      }
      // эдж без сьяния
      else
      {
        // This pen is static and shared by every hint, and it always uses the default colour, not
        // HighlightColor.
        c_baseHighlightPen.Alignment = PenAlignment.Inset;
        aGraphics.DrawLines(c_baseHighlightPen, mPointerPoints);
      }
      // сохраняем трансформации из-за проблем с потом раскруткой трансформации
      Matrix originalTransform = aGraphics.Transform;
      Matrix textTransform = null;
      // After rotation the order of corners 0 and 5 differs by side, so Min and Abs rebuild the
      // body rectangle without the pointer.
      RectangleF textRectangle = new RectangleF(Math.Min(mPointerPoints[0].X, mPointerPoints[5].X),
                                              Math.Min(mPointerPoints[0].Y, mPointerPoints[5].Y),
                                              Math.Abs(mPointerPoints[0].X - mPointerPoints[5].X),
                                              Math.Abs(mPointerPoints[0].Y - mPointerPoints[5].Y));
      // text
      lock (c_HintTextFormat)
      {
        c_HintTextFormat.Alignment = StringAlignment.Near;
        // If fewer than two font heights fit, the text is centred. Otherwise it is near-aligned
        // with a 2.5 px inset, which is half of the 5 px added to the measured width.
        if (textRectangle.Height/c_baseFont.Height < 2)
          c_HintTextFormat.Alignment = StringAlignment.Center;
        else if (mTextOrientation != HintTextOrientation.htoVertical)
          textRectangle.X += 2.5f; // отбив увеличень в CalculateLocation
        // Vertical text is drawn with the vertical flags and then turned 180 degrees about the
        // rectangle centre. The original transform is restored after DrawString.
        if (mTextOrientation == HintTextOrientation.htoVertical)
        {
          textTransform = originalTransform.Clone();
          textTransform.RotateAt(180, new PointF(textRectangle.X + textRectangle.Width/2,
                                               textRectangle.Y + textRectangle.Height/2));
          aGraphics.Transform = textTransform;
          c_HintTextFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.DirectionVertical;
          if (textRectangle.Width/c_baseFont.Height < 2)
            c_HintTextFormat.Alignment = StringAlignment.Center;
          else
            textRectangle.Y += 2.5f; // отбив увеличень в CalculateLocation
        }
        else
          c_HintTextFormat.FormatFlags = 0;
        aGraphics.DrawString(mText, c_baseFont, c_textBrush, textRectangle, c_HintTextFormat);
      }
      // если включали поворот, то отключаем
      if (textTransform != null)
      {
        aGraphics.Transform = originalTransform;
        textTransform.Dispose();
      }
      // The buffer is only a bitmap, so the control is invalidated to make OnPaint copy it to the
      // screen.
      Invalidate();
    }

    /// <summary>
    /// Обработчик события старта показывания 
    /// </summary>
    /// <param name="sender">Объект, вызвавший событие.</param>
    /// <param name="e">Пустой аргумент.</param>
    private void AdvancedHint_ShowTimer_Tick(Object sender, EventArgs e)
    {
      // One timer serves both jobs. A tick while visible means the visible time has run out;
      // otherwise it is the delayed show.
      if (VisibleInternal)
        HintHide();
      else
      {
        AdvancedHint_DrawUpdate();
        BringToFront();
      }
    }

    /// <summary>
    /// Поиск самого верхнего предка.
    /// </summary>
    /// <param name="aChild">Имя контрола, предка которого нужно найти.</param>
    /// <returns>Контрол, стоящий самым верхним в предках.</returns>
    private static Control ControlFindParent(Control aChild)
    {
      // A control with no parent is returned as is.
      Control parent = aChild;
      while (parent.Parent != null)
        parent = parent.Parent;
      return parent;
    }

    #endregion

    #region protected

    /// <summary>
    /// Обработчик события нажатия мыши.
    /// </summary>
    /// <param name="aEventArgs"></param>
    protected override void OnMouseDown(MouseEventArgs aEventArgs)
    {
      // A drag starts only when the left button is the only button down. Any other press during a
      // drag ends it just as a release does.
      if (aEventArgs.Button == MouseButtons.Left && Control.MouseButtons == MouseButtons.Left)
      {
        mWasCanceled = false;
        if (mCanDrag)
        {
          mIsDragging = true;
          mOffset = aEventArgs.Location;
          mLocationShiftShiftTemp = mLocationShiftShift;
          AdvancedHint_Events_DragStartInvoke();
        }
      }
      else if (mCanDrag && mIsDragging)
      {
        mIsDragging = false;
        mOffset = Point.Empty;
        // DragEnd is always raised. The new shift is committed and LocationShiftChanged raised
        // only if the drag changed it, and always after DragEnd.
        bool dragged = mLocationShiftShiftTemp != mLocationShiftShift;
        if (dragged)
          mLocationShiftShift = mLocationShiftShiftTemp;
        AdvancedHint_Events_DragEndInvoke();
        if (dragged)
          AdvancedHint_Events_LocationShiftChangedInvoke();
      }
    }

    /// <summary>
    /// Обработчик события перемещения мыши
    /// </summary>
    /// <param name="aEventArgs"></param>
    protected override void OnMouseMove(MouseEventArgs aEventArgs)
    {
      BringToFront(); // do not remove - something wonderful disappears
      if (aEventArgs.Button == MouseButtons.Left)
      {
        // Any move with the left button down blocks Close on release, so only a click without
        // movement closes the hint.
        mWasCanceled = true;
        if (mCanDrag && mIsDragging)
        {
          Point newPos = new Point(Location.X + aEventArgs.X - mOffset.X, Location.Y + aEventArgs.Y - mOffset.Y);
          int dx, dy;
          AdvancedHint_CalculateShiftsByAreaBorders(newPos, out dx, out dy);
          Point pointerPos = CalculatePointerPosition(0.5f);
          newPos.X -= dx;
          newPos.Y -= dy;
          mLocationShiftShiftTemp = new Point(newPos.X - pointerPos.X, newPos.Y - pointerPos.Y);
          Location = newPos;
        }
      }
    }

    /// <summary>
    /// Обработчик события отпускания мыши.
    /// </summary>
    /// <param name="aEventArgs"></param>
    protected override void OnMouseUp(MouseEventArgs aEventArgs)
    {
      base.OnMouseUp(aEventArgs);
      if (aEventArgs.Button == MouseButtons.Left)
      {
        // Close is raised before the drag is finished.
        if (!mWasCanceled)
          AdvancedHint_Events_CloseInvoke();
        if (mCanDrag && mIsDragging)
        {
          mIsDragging = false;
          mOffset = Point.Empty;
          bool dragged = mLocationShiftShiftTemp != mLocationShiftShift;
          if (dragged)
            mLocationShiftShift = mLocationShiftShiftTemp;
          AdvancedHint_Events_DragEndInvoke();
          if (dragged)
            AdvancedHint_Events_LocationShiftChangedInvoke();
        }
      }
    }

    /// <summary>
    /// Обработчик события перемещения подсказки
    /// </summary>
    /// <param name="aEventArgs"></param>
    protected override void OnLocationChanged(EventArgs aEventArgs)
    {
      // The previous location is updated before base raises LocationChanged, so handlers see both
      // values.
      mOldLocation = mLocation;
      mLocation = Location;
      base.OnLocationChanged(aEventArgs);
    }

    /// <summary>
    /// Обработчик события рисования элементов управления.
    /// </summary>
    /// <param name="aEventArgs">Аргументы события рисования, принимающие поверхность рисования в виде <see cref="Graphics"/>.</param>
    protected override void OnPaint(PaintEventArgs aEventArgs)
    {
      AdvancedHint_SetGraphicsProperties(aEventArgs.Graphics);
      // This draws the buffer made in DrawUpdate; Visible stays false until that has run.
      mBuffer.Draw(aEventArgs.Graphics);
    }

    /// <summary>
    /// Обработчик события рисования фона.
    /// </summary>
    /// <param name="aEventArgs">Аргументы события рисования, принимающие поверхность рисования в виде <see cref="Graphics"/>.</param>
    protected override void OnPaintBackground(PaintEventArgs aEventArgs)
    {
    }

    /// <summary>
    /// Освобождение ресурсов подсказки
    /// </summary>
    /// <param name="aDisposing"></param>
    protected override void Dispose(bool aDisposing)
    {
      try
      {
        if (aDisposing)
        {
          m_showTimer.Dispose();
          if (mBuffer != null)
            mBuffer.Dispose();
          mControlledControl = null;
        }
      }
      finally
      {
        base.Dispose(aDisposing);
      }
    }

    #endregion

    #region public

    public AdvancedHint(Control aControlledControl)
      : this(aControlledControl, true)
    {
    }

    /// <summary>
    /// Создание класса подсказки.
    /// </summary>
    /// <param name="aControlledControl">Контрол, для которого создается подсказка.</param>
    /// <param name="aUseTopLevelControl">Если работаем не с топ контролами, то подсказка будет не видна на некоторых других контролах, но в них можно будет использовать Minimize и Maximize вместо Hide и Show, тогда это значение нужно установить в false,
    /// иначе случится рекурсивный ресайз!!!!</param>
    public AdvancedHint(Control aControlledControl, bool aUseTopLevelControl)
    {
      if (aControlledControl == null)
        throw new ArgumentException("ContainerControl can not be null", "aContainerControl");
      // BoundsUpdate is raised only once the hint has a parent.
      aControlledControl.SizeChanged += (e, m) =>
      {
        if (Parent != null)
          AdvancedHint_Events_BoundsUpdateInvoke();
      };
      mControlledControl = aControlledControl;
      mHighlightColor = c_highlightColor;

      Pen highlightPen = new Pen(mHighlightColor, 2f);
      highlightPen.Alignment = PenAlignment.Inset;
      mHighlightPen = highlightPen;

      // In nested mode the controlled control becomes the parent, and the top-level flag is set so
      // MakeTopLevel never re-parents the hint.
      if (!aUseTopLevelControl)
      {
        Parent = aControlledControl;
        mIsTopLevel = true;
      }

      SetStyle(ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.UserPaint, true);
      Visible = false;

      Timer showTimer = new Timer();
      showTimer.Interval = 200;
      m_showTimer = showTimer;
      m_showTimer.Tick += AdvancedHint_ShowTimer_Tick;

      // Text beyond 200 by 100 is trimmed with an ellipsis.
      mMaxTextSize = new Size(200, 100);
      mLocation = Point.Empty;
      mOldLocation = Location;
    }

    /// <summary>
    /// Отрисовка подсказки на канвасе.
    /// </summary>
    /// <param name="aGraphics">
    /// <see cref="Graphics"/>, на котором нужно отобразить подсказку без последующего затирания.<br/>
    /// Складывается впечатление, что не рисует CopyPixel в нижней границе рисунка, но это ошибки дизайна, блин.
    /// </param>
    /// <param name="aDestPoint">Позиция, в которой рисовать подсказку в <see cref="Graphics"/>.</param>
    public void DrawToGraphics(Graphics aGraphics, Point aDestPoint)
    {
      // The caller's transform is saved and restored around the offset draw.
      Matrix transform = aGraphics.Transform;
      aGraphics.TranslateTransform(aDestPoint.X, aDestPoint.Y);
      AdvancedHint_DrawGraphics(aGraphics);
      aGraphics.Transform = transform;
    }

    /// <summary>
    /// Скрыть подсказку
    /// </summary>
    public void HintHide()
    {
      m_showTimer.Stop();
      Visible = false;
      mVisibleTime = 0;
    }

    /// <summary>
    /// Показать подсказку
    /// </summary>
    public void HintShow()
    {
      HintShow(true, 0f);
    }

    /// <summary>
    /// Показать подсказку
    /// </summary>
    /// <param name="aWithDelay">Показывать ли подсказку с задержкой.</param>
    public void HintShow(bool aWithDelay)
    {
      HintShow(aWithDelay, 0f);
    }

    /// <summary>
    /// Показать подсказку
    /// </summary>
    /// <param name="aWithDelay">Показывать ли подсказку с задержкой.</param>
    /// <param name="aVisibleTime">Время отображения подсказки.</param>
    public void HintShow(bool aWithDelay, float aVisibleTime)
    {
      // The hint is re-parented before it is measured, and a visible hint is hidden first, which
      // also clears the visible time. Empty text or CanShow false stops here.
      if (!mIsTopLevel)
        AdvancedHint_MakeTopLevel();
      if (Visible)
        HintHide();
      if (String.IsNullOrEmpty(mText) || !mCanShow)
        return;
      // Seconds become milliseconds: 2.5 gives 2500, and 0 means no auto-hide.
      mVisibleTime = (int) (aVisibleTime*1000);
      if (aWithDelay)
      {
        // запуск таймера на показ, если наводить мышь не меняя контрола
        m_showTimer.Interval = 200;
        m_showTimer.Start();
      }
      else
      {
        AdvancedHint_DrawUpdate();
        BringToFront();
      }
    }

    /// <summary>
    /// Показать подсказку.
    /// </summary>
    /// <param name="aCaption">Текст.</param>
    /// <param name="aPosition">Позиция в процентах от общего размера по направлению указателя.</param>
    public void HintShow(String aCaption, float aPosition)
    {
      // This overload always shows after the delay and never auto-hides.
      mText = aCaption;
      mPointerShift = aPosition;
      HintShow(true, 0f);
    }

    public void PositionSet(Point aFirst, Point aLast)
    {
      mControlControlledFirstPoint = aFirst;
      mControlControlledSecondPoint = aLast;
      if (VisibleInternal)
        AdvancedHint_DrawUpdate();
    }

    public void SettingsSet(Point aFirst, Point aLast)
    {
      SettingsSet(aFirst, aLast, HintPosition.hpBottom, HintTextOrientation.htoHorizontal, HintPointerLocation.hplCenter);
    }

    public void SettingsSet(Point aFirst, Point aLast, HintPosition aHintPosition, HintTextOrientation aTextOrientation)
    {
      SettingsSet(aFirst, aLast, aHintPosition, aTextOrientation, HintPointerLocation.hplCenter);
    }

    /// <summary>
    /// Установка границ контрола.
    /// </summary>
    /// <param name="aFirst">Первая точка.</param>
    /// <param name="aLast">Последняя точка.</param>
    /// <param name="aHintPosition">Расположение подсказки.</param>
    /// <param name="aTextOrientation">Расположение текста.</param>
    /// <param name="aPointerLocation">Расположение указателя.</param>
    public void SettingsSet(Point aFirst, Point aLast, HintPosition aHintPosition, HintTextOrientation aTextOrientation, HintPointerLocation aPointerLocation)
    {
      mControlControlledFirstPoint = aFirst;
      mControlControlledSecondPoint = aLast;
      mHintPosition = aHintPosition;
      mTextOrientation = aTextOrientation;
      mHintPointerLocation = aPointerLocation;
      // The fields are assigned before this check, so they keep the new values even when it
      // throws.
      if (mControlControlledFirstPoint.X != mControlControlledSecondPoint.X &&
          mControlControlledFirstPoint.Y != mControlControlledSecondPoint.Y)
      {
        throw new ArgumentException("Points must lie at one line: horizontal or vertical");
      }
    }

    /// <summary>
    /// Предварительное вычисление размера подсказки.
    /// </summary>
    public void SizePrecalculate()
    {
      AdvancedHint_BoundsPrecalculate();
    }

    /// <summary>
    /// Флаг показа подсказки
    /// </summary>
    public bool CanShow
    {
      get { return mCanShow; }
      set
      {
        mCanShow = value;
        if (!mCanShow)
          HintHide();
      }
    }

    /// <summary>
    /// Флаг перетаскивания подсказки
    /// </summary>
    public bool CanDrag
    {
      get { return mCanDrag; }
      set { mCanDrag = value; }
    }

    /// <summary>
    /// Текст подсказки
    /// </summary>
    public string Caption
    {
      set { mText = value; }
    }

    /// <summary>
    /// Область, в пределах которой будут отображены подсказки, обязательно в пределах родительского контрола (Parent Control).
    /// </summary>
    public Rectangle HintArea
    {
      set
      {
        mHintRectangle = value;
        // Once set, the area is used instead of the parent's bounds, and no setter turns it off.
        mHintArea = true;
      }
    }

    /// <summary>
    /// Расположение указателя хелпа. Также задается при вызове <see cref="SettingsSet(System.Drawing.Point,System.Drawing.Point,FormsFramework.Windows.Forms.HintPosition,FormsFramework.Windows.Forms.HintTextOrientation,FormsFramework.Windows.Forms.HintPointerLocation)"/>.
    /// </summary>
    public HintPointerLocation HintPointerLocation
    {
      get { return mHintPointerLocation; }
      set { mHintPointerLocation = value; }
    }

    /// <summary>
    /// Положение хелпа. Также задается при вызове <see cref="SettingsSet(System.Drawing.Point,System.Drawing.Point,FormsFramework.Windows.Forms.HintPosition,FormsFramework.Windows.Forms.HintTextOrientation,FormsFramework.Windows.Forms.HintPointerLocation)"/>.
    /// </summary>
    public HintPosition HintPosition
    {
      get { return mHintPosition; }
      set { mHintPosition = value; }
    }

    /// <summary>
    /// Цвет контура подсказки
    /// </summary>
    public Color HighlightColor
    {
      get { return mHighlightColor; }
      set
      {
        if (mHighlightColor != value)
        {
          mHighlightColor = value;
          if (mHighlighted && Visible)
            AdvancedHint_Redraw();
        }
      }
    }

    /// <summary>
    /// Сияние вокруг указателя.
    /// </summary>
    public bool Highlighted
    {
      set
      {
        if (value != mHighlighted)
        {
          mHighlighted = value;
          if (Visible)
            AdvancedHint_Redraw();
          BringToFront();
        }
      }
      get { return mHighlighted; }
    }

    /// <summary>
    /// Идентификатор подсказки.
    /// </summary>
    public Int32 ID
    {
      get { return mID; }
      set { mID = value; }
    }

    /// <summary>
    /// Возвращает true, если есть какое-либо смещение у подсказки, иначе false.
    /// </summary>
    public bool IsCustomPosition
    {
      // A shift of exactly (0,0) counts as no custom position, so the computed placement is used
      // again.
      get { return mLocationShiftShift != Point.Empty; }
    }

    /// <summary>
    /// Время перетаскивания подсказки.
    /// </summary>
    public bool IsDragging
    {
      get { return mOffset != Point.Empty; }
    }

    /// <summary>
    /// Смещение подсказки относительно рассчитанной.
    /// </summary>
    public Point LocationShift
    {
      get { return mLocationShiftShift; }
      set
      {
        if (mLocationShiftShift != value)
        {
          mLocationShiftShift = value;
          // A visible hint is redrawn at once, and the event fires whether or not it is visible.
          if (VisibleInternal)
            AdvancedHint_DrawUpdate();
          AdvancedHint_Events_LocationShiftChangedInvoke();
        }
      }
    }

    /// <summary>
    /// Максимальный размер текста подсказки.
    /// </summary>
    public Size MaxTextSize
    {
      get { return mMaxTextSize; }
      set { mMaxTextSize = value; }
    }

    /// <summary>
    /// Процент сдвига указателя от базового положения.
    /// </summary>
    public float PointerPosition
    {
      get { return mPointerShift; }
      set { mPointerShift = value; }
    }

    /// <summary>
    /// Старое положение подсказки.
    /// </summary>
    public Point PreviousLocation
    {
      get { return mOldLocation; }
    }

    /// <summary>
    /// Включено ли отображение указателя.
    /// </summary>
    public bool ShowPointer
    {
      get { return mShowPointer; }
      set { mShowPointer = value; }
    }

    /// <summary>
    /// Положение текста подсказки. Горизонтальное или вертикальное относительно положения подсказки и плоскости.
    /// </summary>
    public HintTextOrientation TextOrientation
    {
      set { mTextOrientation = value; }
    }

    /// <summary>
    /// Оповещение слушателей о том, что нужно обновить границы подсказки.
    /// </summary>
    public event EventHandler EventBoundsUpdate
    {
      add { Events.AddHandler(eventBoundsUpdate, value); }
      remove { Events.RemoveHandler(eventBoundsUpdate, value); }
    }

    /// <summary>
    /// Оповещение слушателей о том, что нужно закрыть форму.
    /// </summary>
    public event EventHandler EventClose
    {
      add { Events.AddHandler(eventClose, value); }
      remove { Events.RemoveHandler(eventClose, value); }
    }

    /// <summary>
    /// Оповещение слушателей о том, что окончено перетаскивание подсказки.
    /// </summary>
    public event EventHandler EventDragEnd
    {
      add { Events.AddHandler(eventDragEnd, value); }
      remove { Events.RemoveHandler(eventDragEnd, value); }
    }

    /// <summary>
    /// Оповещение слушателей о том, что началось перетаскивание подсказки.
    /// </summary>
    public event EventHandler EventDragStart
    {
      add { Events.AddHandler(eventDragStart, value); }
      remove { Events.RemoveHandler(eventDragStart, value); }
    }

    /// <summary>
    /// Оповещение слушателей о том, что изменилось перемещение подсказки.
    /// </summary>
    public event EventHandler EventLocationShiftChanged
    {
      add { Events.AddHandler(eventLocationShiftChanged, value); }
      remove { Events.RemoveHandler(eventLocationShiftChanged, value); }
    }

    #endregion
  }
}
