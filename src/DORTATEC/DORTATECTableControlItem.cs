/*
 * Draws a button-like item as text over a background colour chosen by its state. Selection takes
 * priority over hover, which takes priority over the normal colour. Setting Selected and moving
 * the mouse in or out both invalidate the control, so OnPaint redraws with the new colour. Index,
 * TabControl and TabPanel are only stored here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DORTATEC.DORTATECControls
{
    /// <summary>
    /// 表格式按钮：按状态显示不同底色的文字
    /// </summary>
    public class DORTATECTableControlItem : Control
    {
        private bool mouseOver;
        private bool selected;

        public Color ColorNormal { get; set; }
        public Color ColorMouseOver { get; set; }
        public Color ColorSelect { get; set; }
        public string DisplayText { get; set; }
        public Font TextFont { get; set; }
        public Color TextColor { get; set; }
        public int TextLeft { get; set; }
        public int TextTop { get; set; }
        public StringAlignment TextAlign { get; set; }
        public int Index { get; set; }
        public Control TabControl { get; set; }
        public Control TabPanel { get; set; }

        public bool Selected
        {
            get { return selected; }
            // Invalidate makes a change of selection repaint at once instead of waiting for
            // another paint.
            set { selected = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            mouseOver = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mouseOver = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Because selection is tested first, a selected item under the mouse keeps
            // ColorSelect.
            e.Graphics.Clear(selected ? ColorSelect : mouseOver ? ColorMouseOver : ColorNormal);
            using (StringFormat format = new StringFormat())
            using (Brush brush = new SolidBrush(TextColor))
            {
                format.Alignment = TextAlign;
                // The text box is inset by TextLeft on both sides but by TextTop only at the top;
                // with Width 100 and TextLeft 10 it spans x 10 to 90, and a null TextFont falls
                // back to the control's Font.
                e.Graphics.DrawString(DisplayText, TextFont ?? Font, brush, new RectangleF(TextLeft, TextTop, Width - 2 * TextLeft, Height - TextTop), format);
            }
        }
    }
}
