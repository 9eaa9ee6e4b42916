// Stand-in for the vbAccelerator explorer bar control, which no registry serves. Written from the calls in
// src/NavigationBar.cs: each bar shows a title row and under it its link items; a click on a title collapses or
// expands the bar, a click on a link raises ItemClick. Mode, DrawingStyle and the other designer settings are
// plain properties.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace vbAccelerator.Components.Controls
{
    /// <summary>
    /// Imitates the vbAccelerator explorer bar with plain classes and a UserControl. The control
    /// paints the bars as a single column of fixed 24-pixel rows, each bar's title row followed by
    /// its links while it is expanded. A click on a link row raises ItemClick, and a click on a
    /// title row of an expandable bar toggles it. Moving the mouse over a link with tooltip text
    /// shows that text. Mode, DrawingStyle, the colours, Redraw and ShowFocusRect are stored but
    /// never read.
    /// </summary>
    public enum ExplorerBarMode { Xp }

    public enum ExplorerBarDrawingStyle { Classic, XP }

    public class ExplorerBar
    {
        public string Text { get; set; }
        public int IconIndex { get; set; }
        public bool CanExpand { get; set; }
        public bool Expanded { get; set; } = true;
        public List<ExplorerBarLinkItem> Items { get; } = new List<ExplorerBarLinkItem>();
    }

    public class ExplorerBarLinkItem
    {
        public string Text { get; set; }
        public string ToolTipText { get; set; }
        public int IconIndex { get; set; }
        public object Tag { get; set; }
    }

    public class ExplorerBarItemClickEventArgs : EventArgs
    {
        public ExplorerBarItemClickEventArgs(ExplorerBarLinkItem item)
        {
            Item = item;
        }

        public ExplorerBarLinkItem Item { get; }
    }

    public delegate void ExplorerBarItemClickEventHandler(object sender, ExplorerBarItemClickEventArgs e);

    public class acclExplorerBar : UserControl
    {
        const int RowHeight = 24;
        string shownTip;

        public List<ExplorerBar> Bars { get; } = new List<ExplorerBar>();
        public ImageList ImageList { get; set; }
        public ImageList TitleImageList { get; set; }
        public ToolTip ToolTip { get; set; }
        public ExplorerBarMode Mode { get; set; }
        public ExplorerBarDrawingStyle DrawingStyle { get; set; }
        public bool AnimateStateChanges { get; set; }
        public Color BackColorStart { get; set; }
        public Color BackColorEnd { get; set; }
        public bool Redraw { get; set; }
        public bool ShowFocusRect { get; set; }

        public event ExplorerBarItemClickEventHandler ItemClick;

        /// <summary>
        /// The rows from the top: each bar's title (with a null item), then its items while it is expanded.
        /// </summary>
        IEnumerable<Tuple<ExplorerBar, ExplorerBarLinkItem>> Rows()
        {
            foreach (ExplorerBar bar in Bars)
            {
                yield return Tuple.Create(bar, (ExplorerBarLinkItem)null);
                if (bar.Expanded)
                    foreach (ExplorerBarLinkItem item in bar.Items) yield return Tuple.Create(bar, item);
            }
        }

        Tuple<ExplorerBar, ExplorerBarLinkItem> RowAt(int y)
        {
            return Rows().ElementAtOrDefault(y / RowHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = 0;
            using (Font titleFont = new Font(Font, FontStyle.Bold))
                foreach (Tuple<ExplorerBar, ExplorerBarLinkItem> row in Rows())
                {
                    bool title = row.Item2 == null;
                    if (title) e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, 0, y, Width, RowHeight);
                    ImageList images = title ? TitleImageList : ImageList;
                    int index = title ? row.Item1.IconIndex : row.Item2.IconIndex;
                    if (images != null && index >= 0 && index < images.Images.Count)
                        e.Graphics.DrawImage(images.Images[index], 4, y + 4, 16, 16);
                    TextRenderer.DrawText(e.Graphics, title ? row.Item1.Text : row.Item2.Text, title ? titleFont : Font,
                        new Point(24, y + 5), title ? SystemColors.ActiveCaptionText : SystemColors.HotTrack);
                    y += RowHeight;
                }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Tuple<ExplorerBar, ExplorerBarLinkItem> row = RowAt(e.Y);
            if (row == null) return;
            if (row.Item2 != null)
            {
                ItemClick?.Invoke(this, new ExplorerBarItemClickEventArgs(row.Item2));
            }
            else if (row.Item1.CanExpand)
            {
                row.Item1.Expanded = !row.Item1.Expanded;
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            string tip = RowAt(e.Y)?.Item2?.ToolTipText;
            if (ToolTip == null || tip == shownTip) return;
            shownTip = tip;
            if (tip == null) ToolTip.Hide(this);
            else ToolTip.Show(tip, this, e.X, e.Y + 20, 5000);
        }
    }
}
