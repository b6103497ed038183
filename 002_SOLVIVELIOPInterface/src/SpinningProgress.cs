/*
 * Keeps a highlight index and a flag and redraws the ring from them. A WinForms timer steps the
 * index through the TransistionSegment setter, which wraps the value and invalidates the control
 * so OnPaint redraws it. UpdateTimer decides whether the timer runs. It is re-run whenever the
 * handle, the visibility or the frequency changes, so the timer ticks only while the control has a
 * handle, is visible and has a positive frequency. Dispose releases the timer and sets it to null,
 * which is why every later use checks for null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SOLVIVEL.IOPInterface
{
/// <summary>
/// A busy indicator: short thick segments in a circle, the one at TransistionSegment highlighted
/// (with BehindTransistionSegmentIsActive, the ones before it too). While the control is shown a
/// timer moves the highlight on every AutoIncrementFrequency milliseconds.
/// </summary>
public class SpinningProgress : System.Windows.Forms.Control
{
    /// <summary>
    /// Used both to wrap the index and to space the segments: 360 / 12 puts them 30 degrees apart.
    /// </summary>
    private const int SegmentCount = 12;
    private static readonly Color ActiveColor = Color.FromArgb(64, 64, 64);
    private static readonly Color InactiveColor = Color.FromArgb(210, 210, 210);

    private System.Windows.Forms.Timer timer;
    private int autoIncrementFrequency = 100;
    private bool behindTransistionSegmentIsActive = false;
    private int transistionSegment = 0;

    public SpinningProgress()
    {
        // The ring is repainted every tick, so painting is double-buffered and done only in
        // WM_PAINT. ResizeRedraw repaints on resize because every length in OnPaint depends on the
        // client size.
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint |
                 ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        SetStyle(ControlStyles.Selectable, false);
        timer = new System.Windows.Forms.Timer();
        // The timer starts disabled; it only begins ticking once UpdateTimer finds a handle and
        // visibility.
        timer.Interval = autoIncrementFrequency;
        timer.Tick += new EventHandler(timer_Tick);
    }

    /// <summary>
    /// Milliseconds between two steps; 0 or less stops the automatic steps.
    /// </summary>
    [DefaultValue(100)]
    public int AutoIncrementFrequency
    {
        get { return autoIncrementFrequency; }
        set
        {
            autoIncrementFrequency = value;
            // A value of 0 or less is stored but not passed on, because Timer.Interval rejects
            // values below 1. The timer keeps its last interval, and UpdateTimer switches it off.
            if (value > 0 && timer != null)
            {
                timer.Interval = value;
            }
            UpdateTimer();
        }
    }

    /// <summary>
    /// When true, the segments before TransistionSegment are highlighted as well.
    /// </summary>
    [DefaultValue(false)]
    public bool BehindTransistionSegmentIsActive
    {
        get { return behindTransistionSegmentIsActive; }
        set
        {
            behindTransistionSegmentIsActive = value;
            Invalidate();
        }
    }

    /// <summary>
    /// The highlighted segment, 0 to 11 clockwise from the top; other values wrap round.
    /// </summary>
    [DefaultValue(0)]
    public int TransistionSegment
    {
        get { return transistionSegment; }
        set
        {
            // C#'s % keeps the sign of the dividend, so a second modulo is needed. For example, -1
            // % 12 = -1, then (-1 + 12) % 12 = 11; and 13 gives 1.
            transistionSegment = ((value % SegmentCount) + SegmentCount) % SegmentCount;
            Invalidate();
        }
    }

    private void timer_Tick(object sender, EventArgs e)
    {
        // Going through the setter makes 11 wrap to 0 and schedules the repaint.
        TransistionSegment = transistionSegment + 1;
    }

    private void UpdateTimer()
    {
        if (timer != null)
        {
            // After Dispose the timer is null, so calls made then change nothing.
            timer.Enabled = IsHandleCreated && Visible && autoIncrementFrequency > 0;
        }
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        UpdateTimer();
    }

    protected override void OnHandleDestroyed(EventArgs e)
    {
        if (timer != null)
        {
            // Ticks stop as soon as the window handle is gone; a later OnHandleCreated turns them
            // back on through UpdateTimer.
            timer.Enabled = false;
        }
        base.OnHandleDestroyed(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        UpdateTimer();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // The ring fits the largest square centred in the client area; below 4 pixels nothing is
        // drawn.
        float size = Math.Min(ClientSize.Width, ClientSize.Height);
        if (size < 4)
        {
            return;
        }
        // For example, at size 48 the pen is 6 wide, outer is 24 - 3 = 21 and inner is 10.5. The
        // round cap (radius 3) then ends exactly at the square's edge, 24 from the centre.
        float penWidth = Math.Max(2f, size / 8f);
        float outer = size / 2f - penWidth / 2f;
        float inner = outer / 2f;
        PointF centre = new PointF(ClientSize.Width / 2f, ClientSize.Height / 2f);

        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        using (Pen active = new Pen(ActiveColor, penWidth))
        using (Pen inactive = new Pen(InactiveColor, penWidth))
        {
            active.StartCap = active.EndCap = LineCap.Round;
            inactive.StartCap = inactive.EndCap = LineCap.Round;
            for (int i = 0; i < SegmentCount; i++)
            {
                // With index 3, only segment 3 is dark; with the flag set, segments 0 to 3 are
                // dark.
                bool on = i == transistionSegment || (behindTransistionSegmentIsActive && i < transistionSegment);
                // Subtracting 90 degrees puts segment 0 at the top. Because the y axis points
                // down, growing angles turn clockwise, so segment 3 (0 degrees) points right.
                double angle = (i * 360.0 / SegmentCount - 90.0) * Math.PI / 180.0;
                float cos = (float)Math.Cos(angle);
                float sin = (float)Math.Sin(angle);
                e.Graphics.DrawLine(on ? active : inactive,
                    centre.X + inner * cos, centre.Y + inner * sin,
                    centre.X + outer * cos, centre.Y + outer * sin);
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The timer is only released when disposing; setting it to null makes the setters and
        // UpdateTimer skip it afterwards.
        if (disposing && timer != null)
        {
            timer.Dispose();
            timer = null;
        }
        base.Dispose(disposing);
    }
}
}
