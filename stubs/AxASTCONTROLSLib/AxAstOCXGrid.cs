// Stand-in for the host's grid control (an ActiveX control in the host) and its cell-edited event.
// Under Mono an AxHost cannot create its window, so this one is a UserControl holding a
// DataGridView. Grid rows are numbered as the host's grid numbers them: the first FixedRowCount
// rows are the fixed header (shown as the column headers), data rows follow. Cells hold doubles,
// shown and edited as they are held; a user edit stores the number and raises OnGridCellEdited.
// Read-only cells are shown greyed; no cell has the focus until the user picks one.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ASTCONTROLSLib;

namespace AxASTCONTROLSLib
{
    /// <summary>Arguments of the grid's cell-edited event.</summary>
    public class _DAstOCXGridEvents_OnGridCellEditedEvent
    {
    }

    public delegate void _DAstOCXGridEvents_OnGridCellEditedEventHandler(object sender, _DAstOCXGridEvents_OnGridCellEditedEvent e);

    public class AxAstOCXGrid : UserControl, ISupportInitialize
    {
        readonly DataGridView m_grid = new DataGridView();
        readonly Dictionary<long, double> m_values = new Dictionary<long, double>();
        int m_fixedRowCount;
        bool m_updating;

        public AxAstOCXGrid()
        {
            m_grid.Dock = DockStyle.Fill;
            m_grid.AllowUserToAddRows = false;
            m_grid.AllowUserToDeleteRows = false;
            m_grid.AllowUserToResizeRows = false;
            m_grid.RowHeadersVisible = false;
            m_grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            m_grid.MultiSelect = false;
            m_grid.ScrollBars = ScrollBars.None;
            m_grid.BackgroundColor = SystemColors.Window;
            // Columns share the width until they are given widths of their own.
            m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Rows of the host's grid are 20 pixels high, the fixed header row included.
            m_grid.RowTemplate.Height = 20;
            m_grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            m_grid.ColumnHeadersHeight = 20;
            m_grid.CellValueChanged += OnCellValueChanged;
            Controls.Add(m_grid);
        }

        /// <summary>Raised after the user edited a cell.</summary>
        public event _DAstOCXGridEvents_OnGridCellEditedEventHandler OnGridCellEdited;

        public AxHost.State OcxState { get; set; }

        /// <summary>Rows of the fixed header, shown as column headers (one header row is shown).</summary>
        public int FixedRowCount
        {
            get { return m_fixedRowCount; }
            set { m_fixedRowCount = value; m_grid.ColumnHeadersVisible = value > 0; }
        }

        public int ColumnCount
        {
            get { return m_grid.ColumnCount; }
            set {
                m_updating = true;
                m_grid.ColumnCount = value;
                foreach (DataGridViewColumn column in m_grid.Columns) {
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
                m_updating = false;
            }
        }

        /// <summary>All rows, the fixed header rows included.</summary>
        public int RowCount
        {
            get { return m_fixedRowCount + m_grid.RowCount; }
            set {
                m_updating = true;
                m_grid.RowCount = Math.Max(0, value - m_fixedRowCount);
                m_updating = false;
            }
        }

        public void DeleteAllItems()
        {
            m_updating = true;
            m_grid.Rows.Clear();
            m_values.Clear();
            foreach (DataGridViewColumn column in m_grid.Columns) {
                column.HeaderText = "";
            }
            m_updating = false;
        }

        /// <summary>Text of a cell; in a fixed row, the text of the column header.</summary>
        public void set_ItemTextValue(int row, int col, string text)
        {
            if (row < m_fixedRowCount) {
                m_grid.Columns[col].HeaderText = text;
                return;
            }
            m_updating = true;
            m_grid.Rows[row - m_fixedRowCount].Cells[col].Value = text;
            m_updating = false;
        }

        public void set_ItemDoubleValue(int row, int col, double value)
        {
            m_values[Key(row, col)] = value;
            m_updating = true;
            m_grid.Rows[row - m_fixedRowCount].Cells[col].Value = value.ToString("0.###", CultureInfo.InvariantCulture);
            m_updating = false;
        }

        /// <summary>The number in a cell; 0 for a cell that holds none.</summary>
        public double get_ItemDoubleValue(int row, int col)
        {
            return m_values.TryGetValue(Key(row, col), out double value) ? value : 0.0;
        }

        // Every column of the grid holds floating numbers in the stand-in; the column's kind, data
        // type and unit kind change nothing in how a cell is shown.
        public void set_ColumnType(int col, eColumnType type)
        {
        }

        public void set_ColumnDataType(int col, eCellDataType type)
        {
        }

        public void set_ColumnUnits(int col, eCellUnitType type)
        {
        }

        public void set_ColumnWidth(int col, int width)
        {
            m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            m_grid.Columns[col].Width = Math.Max(width, 2);
        }

        /// <summary>Makes a cell read-only or editable (state is a CellState value).</summary>
        public void EnableCell(int row, int col, short state)
        {
            DataGridViewCell cell = m_grid.Rows[row - m_fixedRowCount].Cells[col];
            cell.ReadOnly = state == (short)CellState.eReadOnly;
            cell.Style.BackColor = cell.ReadOnly ? SystemColors.Control : SystemColors.Window;
        }

        /// <summary>Grid row of the cell that has the focus; -1 when none has.</summary>
        public int GetFocusCellRow()
        {
            return m_grid.CurrentCell == null ? -1 : m_grid.CurrentCell.RowIndex + m_fixedRowCount;
        }

        /// <summary>
        /// Widens the columns, in proportion to their widths, so that together they fill the
        /// control, now and after any resize.
        /// </summary>
        public void ExpandToFit()
        {
            foreach (DataGridViewColumn column in m_grid.Columns) {
                column.FillWeight = Math.Max(1, column.Width);
            }
            m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The grid puts the focus on its first cell when it is shown; the host's grid waits for the user.
            if (Visible) {
                m_grid.CurrentCell = null;
            }
        }

        long Key(int row, int col)
        {
            return ((long)row << 32) | (uint)col;
        }

        void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_updating || e.RowIndex < 0 || e.ColumnIndex < 0) {
                return;
            }
            DataGridViewCell cell = m_grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            string text = Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
            int row = e.RowIndex + m_fixedRowCount;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value)) {
                // Not a number: the cell shows its previous number again.
                set_ItemDoubleValue(row, e.ColumnIndex, get_ItemDoubleValue(row, e.ColumnIndex));
                return;
            }
            m_values[Key(row, e.ColumnIndex)] = value;
            m_grid.CurrentCell = cell;
            OnGridCellEdited?.Invoke(this, new _DAstOCXGridEvents_OnGridCellEditedEvent());
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
