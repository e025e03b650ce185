// Replacement for the control library's DORTATECTableControlItem: a flat button-like item that
// paints its text on a colour that follows the mouse and the selection.
namespace DORTATEC.DORTATECControls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class DORTATECTableControlItem : Control
    {
        private bool mouseOver;

        public Color ColorNormal { get; set; }
        public Color ColorMouseOver { get; set; }
        public Color ColorSelect { get; set; }
        public string DisplayText { get; set; }
        public int Index { get; set; }
        public bool Selected { get; set; }
        public bool ShowBorder { get; set; }
        public Control TabControl { get; set; }
        public Control TabPanel { get; set; }
        public StringAlignment TextAlign { get; set; }
        public Color TextColor { get; set; }
        public Font TextFont { get; set; }
        public int TextLeft { get; set; }
        public int TextTop { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            this.mouseOver = true;
            this.Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.mouseOver = false;
            this.Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color back = this.Selected ? this.ColorSelect : (this.mouseOver ? this.ColorMouseOver : this.ColorNormal);
            e.Graphics.Clear(back);
            using (Brush brush = new SolidBrush(this.TextColor))
            {
                e.Graphics.DrawString(this.DisplayText, this.TextFont ?? this.Font, brush, this.TextLeft, this.TextTop);
            }
            if (this.ShowBorder)
            {
                e.Graphics.DrawRectangle(Pens.Gray, 0, 0, this.Width - 1, this.Height - 1);
            }
            base.OnPaint(e);
        }
    }
}
