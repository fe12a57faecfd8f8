// Stand-in for Resco's AdvancedList (see Common.cs): a list control that binds a list of objects
// and draws one row for each item through its row templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Resco.Controls.AdvancedList
{
    public enum Alignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public enum BorderType { None, Rectangle, Sunken }

    public enum SelectionMode { Single }

    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public delegate void CellEventHandler(object sender, CellEventArgs e);

    public delegate void ValidateDataEventHandler(object sender, ValidateDataArgs e);

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(Row row) { DataRow = row; }

        public Row DataRow { get; private set; }
    }

    public class ValidateDataArgs : EventArgs
    {
        public ValidateDataArgs(Row row) { DataRow = row; }

        public Row DataRow { get; private set; }
    }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(Cell cell) { Cell = cell; }

        public Cell Cell { get; private set; }
    }

    /// <summary>
    /// Where a cell takes its value from: the bound item's property ColumnName, else ConstantData.
    /// </summary>
    public class CellSource
    {
        public string ColumnName { get; set; }

        public string ConstantData { get; set; }
    }

    public class Cell
    {
        public Cell()
        {
            CellSource = new CellSource();
            Alignment = Alignment.MiddleLeft;
        }

        public Cell(Cell cell)
        {
            CellSource = new CellSource { ColumnName = cell.CellSource.ColumnName, ConstantData = cell.CellSource.ConstantData };
            Name = cell.Name;
            DesignName = cell.DesignName;
            Bounds = cell.Bounds;
            Alignment = cell.Alignment;
            Anchor = cell.Anchor;
            Border = cell.Border;
            BackColor = cell.BackColor;
            ForeColor = cell.ForeColor;
        }

        public CellSource CellSource { get; private set; }

        public string Name { get; set; }

        public string DesignName { get; set; }

        public Point Location { get; set; }

        public Size Size { get; set; }

        public Rectangle Bounds
        {
            get { return new Rectangle(Location, Size); }
            set { Location = value.Location; Size = value.Size; }
        }

        public Alignment Alignment { get; set; }

        public AnchorStyles Anchor { get; set; }

        public virtual BorderType Border { get; set; }

        public virtual Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public virtual Cell Clone()
        {
            return new Cell(this);
        }

        /// <summary>
        /// The value of the cell for a row's data: the property named ColumnName, matched without
        /// regard to case, or ConstantData when no column is named.
        /// </summary>
        internal object GetData(object data)
        {
            if (string.IsNullOrEmpty(CellSource.ColumnName))
                return CellSource.ConstantData;
            return Row.GetValue(data, CellSource.ColumnName);
        }

        internal virtual void Draw(Graphics g, Rectangle r, object value, Font font, Color foreColor)
        {
            TextRenderer.DrawText(g, Convert.ToString(value), font, r, foreColor, Flags(Alignment) | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        internal static TextFormatFlags Flags(Alignment alignment)
        {
            int a = (int)alignment;
            TextFormatFlags flags = a / 3 == 0 ? TextFormatFlags.Top : a / 3 == 1 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom;
            return flags | (a % 3 == 0 ? TextFormatFlags.Left : a % 3 == 1 ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right);
        }
    }

    public class TextCell : Cell
    {
        public TextCell()
        {
        }

        public TextCell(TextCell cell) : base(cell)
        {
        }

        public override Cell Clone()
        {
            return new TextCell(this);
        }
    }

    public class ImageCell : Cell
    {
        public ImageCell()
        {
        }

        public ImageCell(ImageCell cell) : base(cell)
        {
            AutoTransparent = cell.AutoTransparent;
            ImageIndex = cell.ImageIndex;
            ImageList = cell.ImageList;
            TransparentColor = cell.TransparentColor;
        }

        public bool AutoTransparent { get; set; }

        public int ImageIndex { get; set; }

        public ImageList ImageList { get; set; }

        public Color TransparentColor { get; set; }

        public override Cell Clone()
        {
            return new ImageCell(this);
        }

        /// <summary>
        /// The image of ImageList at the index the data gives, or at ImageIndex.
        /// </summary>
        protected virtual Image GetImage(object data)
        {
            int index;
            if (ImageList == null || !int.TryParse(Convert.ToString(data), out index))
                index = ImageIndex;
            return ImageList != null && index >= 0 && index < ImageList.Images.Count ? ImageList.Images[index] : null;
        }

        internal override void Draw(Graphics g, Rectangle r, object value, Font font, Color foreColor)
        {
            Image image = GetImage(value);
            if (image == null)
                return;
            int x = Alignment == Alignment.MiddleCenter ? r.X + (r.Width - image.Width) / 2 : r.X;
            g.DrawImage(image, x, r.Y + (r.Height - image.Height) / 2, image.Width, image.Height);
        }
    }

    /// <summary>
    /// Cells of a template by name (null where none has that name) and in order.
    /// </summary>
    public class CellCollection : IEnumerable
    {
        private readonly List<Cell> _cells = new List<Cell>();

        public Cell this[string name]
        {
            get { return _cells.Find(c => c.Name == name); }
            set
            {
                int i = _cells.FindIndex(c => c.Name == name);
                if (i < 0) _cells.Add(value);
                else _cells[i] = value;
            }
        }

        public void Add(Cell cell)
        {
            _cells.Add(cell);
        }

        public IEnumerator GetEnumerator()
        {
            return _cells.ToArray().GetEnumerator();
        }
    }

    public class RowTemplate
    {
        public RowTemplate()
        {
            CellTemplates = new CellCollection();
            BackColor = Color.White;
            ForeColor = Color.Black;
            Height = 16;
        }

        public string Name { get; set; }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public int Height { get; set; }

        public CellCollection CellTemplates { get; private set; }
    }

    public class TemplateCollection
    {
        private readonly List<RowTemplate> _templates = new List<RowTemplate>();

        public RowTemplate this[string name]
        {
            get { return _templates.Find(t => t.Name == name); }
        }

        public RowTemplate this[int index]
        {
            get { return _templates[index]; }
        }

        public int Count
        {
            get { return _templates.Count; }
        }

        public void Add(RowTemplate template)
        {
            _templates.Add(template);
        }
    }

    public class Row
    {
        internal Row(object data)
        {
            Data = data;
        }

        public int Index { get; internal set; }

        public int TemplateIndex { get; set; }

        public int SelectedTemplateIndex { get; set; }

        internal object Data { get; private set; }

        /// <summary>
        /// The bound item's property of that name, matched without regard to case.
        /// </summary>
        public object this[string name]
        {
            get { return GetValue(Data, name); }
        }

        internal static object GetValue(object data, string name)
        {
            PropertyInfo p = data == null ? null : data.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return p == null ? null : p.GetValue(data, null);
        }
    }

    public class BoundRow : Row
    {
        internal BoundRow(object data) : base(data)
        {
        }

        public new object Data
        {
            get { return base.Data; }
        }
    }

    public class HeaderRow : Row
    {
        public HeaderRow(int templateIndex, string[] data) : base(data)
        {
            TemplateIndex = templateIndex;
        }
    }

    public class RowCollection
    {
        internal readonly List<Row> Rows = new List<Row>();
        private readonly AdvancedList _owner;

        internal RowCollection(AdvancedList owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return Rows.Count; }
        }

        public Row this[int index]
        {
            get { return Rows[index]; }
        }

        public void Clear()
        {
            Rows.Clear();
            _owner.SelectedRow = null;
        }
    }

    /// <summary>
    /// Binds DataSource, a list of objects, and draws the header row and one row for each item.
    /// A row is chosen by a click, SelectedRow or ActiveRowIndex; each choice raises RowSelect and
    /// draws the row with its SelectedTemplateIndex.
    /// </summary>
    public class AdvancedList : Control
    {
        private readonly VScrollBar _scroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private object _dataSource;
        private Row _selected;

        public AdvancedList()
        {
            DataRows = new RowCollection(this);
            Templates = new TemplateCollection();
            SelectedTemplateIndex = 1;
            Font = new Font(FontFamily.GenericSansSerif, 7F);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.Selectable, true);
            _scroll.ValueChanged += (s, e) => Invalidate();
            Controls.Add(_scroll);
        }

        public event RowEventHandler RowSelect;

        public event CellEventHandler HeaderClick;

        public event ValidateDataEventHandler ValidateData;

        public RowCollection DataRows { get; private set; }

        public TemplateCollection Templates { get; private set; }

        public HeaderRow HeaderRow { get; set; }

        public bool ShowHeader { get; set; }

        public bool ShowScrollbar { get; set; }

        public bool TouchScrolling { get; set; }

        public bool ScrollbarOverlap { get; set; }

        public bool AutoScroll { get; set; }

        public BorderStyle BorderStyle { get; set; }

        public SelectionMode SelectionMode { get; set; }

        public int SelectedTemplateIndex { get; set; }

        public new bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }

        /// <summary>
        /// Setting it makes one bound row for each item, asks ValidateData about each and clears
        /// the selection.
        /// </summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                DataRows.Rows.Clear();
                _selected = null;
                if (value is IEnumerable)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        var row = new BoundRow(item) { Index = DataRows.Count, SelectedTemplateIndex = SelectedTemplateIndex };
                        DataRows.Rows.Add(row);
                        if (ValidateData != null) ValidateData(this, new ValidateDataArgs(row));
                    }
                }
                _scroll.Value = 0;
                UpdateScroll();
                Invalidate();
            }
        }

        public Row SelectedRow
        {
            get { return _selected; }
            set
            {
                _selected = value;
                if (value != null)
                {
                    if (RowSelect != null) RowSelect(this, new RowEventArgs(value));
                    EnsureVisible(value);
                }
                Invalidate();
            }
        }

        public int ActiveRowIndex
        {
            get { return _selected == null ? -1 : _selected.Index; }
            set { SelectedRow = DataRows[value]; }
        }

        private RowTemplate TemplateOf(Row row, bool selected)
        {
            int i = selected ? row.SelectedTemplateIndex : row.TemplateIndex;
            return i >= 0 && i < Templates.Count ? Templates[i] : Templates[0];
        }

        private int HeaderHeight
        {
            get { return ShowHeader && HeaderRow != null && Templates.Count > 0 ? TemplateOf(HeaderRow, false).Height : 0; }
        }

        private int RowTop(int index)
        {
            int y = 0;
            for (int i = 0; i < index; i++)
                y += TemplateOf(DataRows[i], DataRows[i] == _selected).Height;
            return y;
        }

        private int RowsWidth
        {
            get { return _scroll.Visible ? Width - _scroll.Width : Width; }
        }

        private void UpdateScroll()
        {
            int content = RowTop(DataRows.Count), view = Height - HeaderHeight;
            _scroll.Visible = ShowScrollbar && content > view && view > 0;
            if (!_scroll.Visible) _scroll.Value = 0;
            _scroll.Top = HeaderHeight;
            _scroll.Height = Math.Max(0, view);
            _scroll.Maximum = Math.Max(0, content);
            _scroll.LargeChange = Math.Max(1, view);
            _scroll.SmallChange = 16;
        }

        private void EnsureVisible(Row row)
        {
            UpdateScroll();
            if (!_scroll.Visible) return;
            int top = RowTop(row.Index), bottom = top + TemplateOf(row, true).Height, view = Height - HeaderHeight;
            if (top < _scroll.Value) _scroll.Value = top;
            else if (bottom > _scroll.Value + view) _scroll.Value = Math.Min(_scroll.Maximum, bottom - view);
        }

        protected override void OnResize(EventArgs e)
        {
            UpdateScroll();
            base.OnResize(e);
            Invalidate();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
            // The right button chooses the row too, before its context menu opens.
            if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right) return;
            if (e.Y < HeaderHeight)
            {
                foreach (Cell cell in TemplateOf(HeaderRow, false).CellTemplates)
                    if (CellBounds(cell, 0, 0).Contains(e.Location) && HeaderClick != null && e.Button == MouseButtons.Left)
                        HeaderClick(this, new CellEventArgs(cell));
                return;
            }
            int y = e.Y - HeaderHeight + _scroll.Value;
            for (int i = 0, top = 0; i < DataRows.Count; i++)
            {
                top += TemplateOf(DataRows[i], DataRows[i] == _selected).Height;
                if (y < top)
                {
                    SelectedRow = DataRows[i];
                    return;
                }
            }
        }

        /// <summary>
        /// A width or height of -1 runs to the row's end.
        /// </summary>
        private Rectangle CellBounds(Cell cell, int top, int height)
        {
            int w = cell.Size.Width < 0 ? RowsWidth - cell.Location.X : cell.Size.Width;
            int h = cell.Size.Height < 0 ? height - cell.Location.Y : cell.Size.Height;
            return new Rectangle(cell.Location.X, top + cell.Location.Y, w, h);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            int header = HeaderHeight;
            g.SetClip(new Rectangle(0, header, RowsWidth, Height - header));
            int top = header - _scroll.Value;
            foreach (Row row in DataRows.Rows)
            {
                RowTemplate t = TemplateOf(row, row == _selected);
                if (top + t.Height > header && top < Height)
                    DrawRow(g, row, t, top);
                top += t.Height;
            }
            g.ResetClip();
            if (header > 0)
                DrawRow(g, HeaderRow, TemplateOf(HeaderRow, false), 0);
            if (BorderStyle != BorderStyle.None)
                g.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
        }

        private void DrawRow(Graphics g, Row row, RowTemplate t, int top)
        {
            using (var back = new SolidBrush(t.BackColor))
                g.FillRectangle(back, 0, top, RowsWidth, t.Height);
            foreach (Cell cell in t.CellTemplates)
            {
                Rectangle r = CellBounds(cell, top, t.Height);
                if (r.Width <= 0 || r.Height <= 0) continue;
                if (!cell.BackColor.IsEmpty)
                    using (var back = new SolidBrush(cell.BackColor))
                        g.FillRectangle(back, r);
                if (cell.Border == BorderType.Rectangle)
                    g.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width - 1, r.Height - 1);
                else if (cell.Border == BorderType.Sunken)
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
                cell.Draw(g, r, cell.GetData(row.Data), Font, cell.ForeColor.IsEmpty ? t.ForeColor : cell.ForeColor);
            }
        }
    }
}
