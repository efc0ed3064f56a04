using System;
using System.Windows.Forms;
using System.Drawing;

public class SplitButton : Button
{
    private ContextMenuStrip _splitMenu;
    private const int SplitSectionWidth = 17;

    // Event for menu item 1 click
    public event EventHandler MenuItem1Clicked;

    private void OnMenuItem1Click(object sender, EventArgs e)
    {
        MenuItem1Clicked?.Invoke(this, EventArgs.Empty);
    }

    public SplitButton()
    {
    }

    public ContextMenuStrip SplitMenu
    {
        get => _splitMenu;
        // Only the first item is wired. Removing the handler from the old menu before replacing it
        // stops that menu from raising MenuItem1Clicked, and stops a repeat assignment from
        // subscribing twice.
        set
        {
            // Unsubscribe from the previous menu item click handler
            if (_splitMenu != null && _splitMenu.Items.Count > 0)
                _splitMenu.Items[0].Click -= OnMenuItem1Click;

            _splitMenu = value;

            // Subscribe to the click of the first menu item
            if (_splitMenu != null && _splitMenu.Items.Count > 0)
                _splitMenu.Items[0].Click += OnMenuItem1Click;

            // Repaints so the arrow appears or disappears with the new menu.
            Invalidate();
        }
    }

    private bool ShowSplit => _splitMenu != null && _splitMenu.Items.Count > 0;

    protected override void OnPaint(PaintEventArgs pevent)
    {
        base.OnPaint(pevent);
        if (!ShowSplit) return;

        Graphics g = pevent.Graphics;
        Rectangle clientRect = ClientRectangle;
        Rectangle splitRect = new Rectangle(clientRect.Right - SplitSectionWidth, clientRect.Top, SplitSectionWidth, clientRect.Height);

        // Draw a divider line
        g.DrawLine(Pens.LightGray, splitRect.Left, clientRect.Top + 4, splitRect.Left, clientRect.Bottom - 4);

        // Determine color based on enabled state
        Brush brushColor = Enabled ? Brushes.Black : Brushes.Gray;

        // Draw the arrow pointing downwards
        int arrowX = clientRect.Right - 8 - 1;
        // For example, a right edge of 100 and a height of 23 give arrowX 91 and arrowY 10. The
        // triangle then spans x 87 to 95, with its tip at y 14.
        int arrowY = clientRect.Height / 2 - 1;
        Point[] arrow = {
                new Point(arrowX - 4, arrowY),         // Left point of the triangle base
                new Point(arrowX + 4, arrowY),         // Right point of the triangle base
                new Point(arrowX, arrowY + 4)          // Bottom point (centered) for the tip
            };
        g.FillPolygon(brushColor, arrow);
    }

    protected override void OnMouseDown(MouseEventArgs mevent)
    {
        if (ShowSplit)
        {
            // This rectangle must match the strip drawn in OnPaint, so a press on the drawn arrow
            // opens the menu.
            Rectangle splitRect = new Rectangle(Width - SplitSectionWidth, 0, SplitSectionWidth, Height);
            if (splitRect.Contains(mevent.Location))
            {
                // Show the menu directly below the button, aligning its top edge with the button's bottom edge
                SplitMenu.Show(this, new Point(0, Height));
                // Returning here skips the base Button handling for this press.
                return;
            }
        }
        base.OnMouseDown(mevent);
    }
}
