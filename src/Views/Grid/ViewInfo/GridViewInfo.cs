/*
 * Computes the view's geometry from the GridControl's client area and font, and answers hit tests
 * against it. GridView.CalcLayout calls CalcRects, which ends in RecalcColumnWidthes, then
 * CalcRows and then CalcScrollBars, each using the previous step's results. Row positions are not
 * stored: GetRowBounds adds up the total heights of the rows before the row it measures. Bounds
 * and hit tests therefore match only the Rows built by the latest CalcRows.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo {
	public class GridViewRects {
		public Rectangle Bounds, GroupPanel, ColumnPanel, Rows;
		public int ColumnPanelWidth { get { return ColumnPanel.Width; } }
	}
	public class GridColumnInfo {
		public GridColumn Column;
		public Rectangle Bounds;
		public GridColumnInfo(GridColumn column, Rectangle bounds) {
			Column = column;
			Bounds = bounds;
		}
	}
	public enum GridHitTest { None, GroupPanel, GroupPanelColumn, Column, ColumnEdge, GroupRow, GroupRowButton, Row, RowCell, MasterRowButton }
	/// <summary>
	/// What lies at a point of the view.
	/// </summary>
	public class GridHitInfo : BaseHitInfo {
		public GridHitTest HitTest = GridHitTest.None;
		public GridColumn Column;
		public int RowHandle = GridControl.InvalidRowHandle;
		/// <summary>
		/// True both for the panel's background and for a column box shown on it.
		/// </summary>
		public bool InGroupPanel { get { return HitTest == GridHitTest.GroupPanel || HitTest == GridHitTest.GroupPanelColumn; } }
	}
	/// <summary>
	/// The view's layout in the GridControl's client area: group panel, headers and the rows on screen.
	/// </summary>
	public class GridViewInfo {
		/// <summary>
		/// DetailButtonWidth is the strip kept left of the headers for master-row buttons when
		/// detail buttons are shown.
		/// </summary>
		public const int DetailButtonWidth = 16, DetailColumnWidth = 100;
		GridView view;
		public GridViewRects ViewRects = new GridViewRects();
		public GridRowCollection Rows = new GridRowCollection();
		public ArrayList ColumnsInfo = new ArrayList(), GroupPanelColumns = new ArrayList();
		public int RowHeight, GroupRowHeight, ColumnHeight, LevelIndent;
		public bool HScrollVisible, VScrollVisible, IsUpdatingScrollBars;
		public Size ClientSize;
		public GridViewInfo(GridView view) {
			this.view = view;
		}
		int TextWidth(string text) { return TextRenderer.MeasureText(text, view.GridControl.Font).Width; }
		public void CalcRects() {
			GridControl grid = view.GridControl;
			ClientSize = grid.ClientSize;
			int fontHeight = grid.Font.Height;
			// Negative settings use sizes based on the font; with a font height of 13, rows are
			// 17, group rows 21 and headers 19, and the level indent is 16.
			RowHeight = view.RowHeight < 0 ? fontHeight + 4 : view.RowHeight;
			GroupRowHeight = view.GroupRowHeight < 0 ? fontHeight + 8 : view.GroupRowHeight;
			ColumnHeight = view.ColumnPanelRowHeight < 0 ? fontHeight + 6 : view.ColumnPanelRowHeight;
			LevelIndent = view.LevelIndent < 0 ? 16 : view.LevelIndent;
			Rectangle r = grid.ClientRectangle;
			// The bars' visibility comes from the previous CalcScrollBars, which is why CalcLayout
			// may run a second pass.
			if(VScrollVisible) r.Width -= grid.vScrollBar.Width;
			if(HScrollVisible) r.Height -= grid.hScrollBar.Height;
			ViewRects.Bounds = r;
			ViewRects.GroupPanel = view.OptionsView.ShowGroupPanel ? new Rectangle(r.X, r.Y, r.Width, ColumnHeight + 16) : Rectangle.Empty;
			// With two grouped columns, a LevelIndent of 16 and detail buttons shown, the headers
			// start 2 * 16 + 16 = 48 pixels in.
			int indent = view.SortInfo.GroupCount * LevelIndent + (view.IsShowDetailButtons ? DetailButtonWidth : 0);
			ViewRects.ColumnPanel = new Rectangle(r.X + indent, r.Y + ViewRects.GroupPanel.Height, Math.Max(0, r.Width - indent), ColumnHeight);
			// The bottom is clamped so the rows area never gets a negative height when the headers
			// reach past the client area.
			ViewRects.Rows = Rectangle.FromLTRB(r.X, ViewRects.ColumnPanel.Bottom, r.Right, Math.Max(ViewRects.ColumnPanel.Bottom, r.Bottom));
			GroupPanelColumns.Clear();
			int x = r.X + 8;
			if(view.OptionsView.ShowGroupPanel)
				foreach(GridColumn column in view.SortInfo) {
					// Each box is its caption width plus 16, with 8-pixel gaps starting 8 pixels
					// from the left.
					int width = TextWidth(column.Caption) + 16;
					GroupPanelColumns.Add(new GridColumnInfo(column, new Rectangle(x, r.Y + 8, width, ColumnHeight)));
					x += width + 8;
				}
			RecalcColumnWidthes();
		}
		/// <summary>
		/// Lays the headers out from the columns' widths; ColumnAutoWidth stretches them to the panel.
		/// </summary>
		public void RecalcColumnWidthes() {
			ColumnsInfo.Clear();
			ArrayList columns = view.VisibleColumns;
			// Starting x is shifted left by LeftCoord, which scrolls the headers horizontally.
			int total = view.CalcHScrollRange(), panel = ViewRects.ColumnPanelWidth, x = ViewRects.ColumnPanel.X - view.LeftCoord;
			for(int i = 0; i < columns.Count; i++) {
				GridColumn column = (GridColumn)columns[i];
				int width = column.Width;
				if(view.OptionsView.ColumnAutoWidth)
					width = i == columns.Count - 1 ? ViewRects.ColumnPanel.Right - x : column.Width * panel / total;
				ColumnsInfo.Add(new GridColumnInfo(column, new Rectangle(x, ViewRects.ColumnPanel.Y, width, ColumnHeight)));
				x += width;
			}
		}
		public int CalcRowTotalHeight(int rowHandle) {
			// An expanded detail adds one RowHeight per detail item plus one more.
			int height = (view.IsGroupRow(rowHandle) ? GroupRowHeight : RowHeight) + view.RowSeparatorHeight;
			IList details = view.GetExpandedDetailList(rowHandle);
			if(details != null) height += (details.Count + 1) * RowHeight;
			return height;
		}
		public void CalcRows() {
			Rows = new GridRowCollection();
			int y = ViewRects.Rows.Top;
			// Stops at the first row whose top is past the bottom, so the last row may be only
			// partly visible.
			for(int i = view.TopRowIndex; i < view.RowCount && y < ViewRects.Rows.Bottom; i++) {
				int rowHandle = view.DataController.GetVisibleRowHandle(i), height = CalcRowTotalHeight(rowHandle);
				object key = view.IsGroupRow(rowHandle) ? view.DataController.GetGroupRowValue(rowHandle) : view.DataController.GetRow(rowHandle);
				Rows.Add(rowHandle, i, view.DataController.GetRowLevel(rowHandle), height, key);
				y += height;
			}
		}
		public int CalcMaxTopRowIndex() {
			// Walks back from the last row, subtracting heights until they no longer fit; with a
			// 50-pixel area and ten 20-pixel rows, this returns 8, so rows 8 and 9 fill the last
			// page. If every row fits, it returns 0.
			int height = ViewRects.Rows.Height, index = view.RowCount;
			for(; index > 0; index--) {
				height -= CalcRowTotalHeight(view.DataController.GetVisibleRowHandle(index - 1));
				if(height < 0) break;
			}
			return index;
		}
		/// <summary>
		/// Shows the scroll bars as the view's settings say and sets their ranges; returns true when
		/// one was shown or hidden, so the layout must be made again.
		/// </summary>
		public bool CalcScrollBars() {
			int maxTopRowIndex = CalcMaxTopRowIndex(), range = view.CalcHScrollRange();
			// With ColumnAutoWidth the horizontal bar is never needed, because the columns already
			// fit the panel.
			bool horz = IsScrollVisible(view.HorzScrollVisibility, !view.OptionsView.ColumnAutoWidth && range > ViewRects.ColumnPanelWidth);
			// The vertical bar is needed when the view is already scrolled or when the rows do not
			// all fit.
			bool vert = IsScrollVisible(view.VertScrollVisibility, view.TopRowIndex > 0 || maxTopRowIndex > 0);
			bool changed = horz != HScrollVisible || vert != VScrollVisible;
			HScrollVisible = horz;
			VScrollVisible = vert;
			GridControl grid = view.GridControl;
			// While this flag is set, GridView.OnScroll ignores the scroll events that writing the
			// bars' values can raise.
			IsUpdatingScrollBars = true;
			try {
				grid.hScrollBar.Visible = horz;
				grid.vScrollBar.Visible = vert;
				grid.hScrollBar.SmallChange = view.HorzScrollStep;
				SetScrollBar(grid.hScrollBar, range, ViewRects.ColumnPanelWidth, view.LeftCoord);
				// The vertical bar counts rows: with 10 rows and a maximum top row of 8, the page
				// is 2.
				SetScrollBar(grid.vScrollBar, view.RowCount, view.RowCount - maxTopRowIndex, view.TopRowIndex);
			} finally {
				IsUpdatingScrollBars = false;
			}
			return changed;
		}
		static bool IsScrollVisible(ScrollVisibility visibility, bool needed) {
			return visibility == ScrollVisibility.Always || (visibility == ScrollVisibility.Auto && needed);
		}
		static void SetScrollBar(ScrollBar bar, int range, int page, int value) {
			// Maximum is range - 1 and is never below 0, LargeChange is at least 1, and the value
			// is clamped to the new Maximum.
			bar.Maximum = Math.Max(0, range - 1);
			bar.LargeChange = Math.Max(1, page);
			bar.Value = Math.Min(value, bar.Maximum);
		}
		public Rectangle GetRowBounds(GridRow row) {
			int y = ViewRects.Rows.Top;
			foreach(GridRow r in Rows) {
				if(r == row) break;
				y += r.TotalHeight;
			}
			// The height covers only the row's own line, without the separator or expanded
			// details.
			return new Rectangle(ViewRects.Rows.X, y, ViewRects.Rows.Width, view.IsGroupRow(row.RowHandle) ? GroupRowHeight : RowHeight);
		}
		public Rectangle GetCellBounds(int rowHandle, GridColumn column) {
			GridRow row = Rows.RowByHandle(rowHandle);
			if(row == null) return Rectangle.Empty;
			Rectangle r = GetRowBounds(row);
			foreach(GridColumnInfo info in ColumnsInfo)
				if(info.Column == column) return new Rectangle(info.Bounds.X, r.Y, info.Bounds.Width, r.Height);
			return Rectangle.Empty;
		}
		public Rectangle GetGroupButtonBounds(GridRow row, Rectangle bounds) {
			// A 9x9 box, indented by the row's level and centered vertically.
			return new Rectangle(bounds.X + row.Level * LevelIndent + 4, bounds.Y + (bounds.Height - 9) / 2, 9, 9);
		}
		public Rectangle GetDetailButtonBounds(Rectangle bounds) {
			// The box sits inside the detail strip just left of the header panel.
			return new Rectangle(ViewRects.ColumnPanel.X - DetailButtonWidth + 3, bounds.Y + (bounds.Height - 9) / 2, 9, 9);
		}
		/// <summary>
		/// Returns the column's width that shows its caption and the display texts of the first
		/// BestFitMaxRowCount data rows (all when -1).
		/// </summary>
		public int CalcColumnBestWidth(GridColumn column) {
			// Reads the data rows by list-source index from 0, with any negative
			// BestFitMaxRowCount meaning all rows, and adds 10 pixels of padding.
			int width = TextWidth(column.Caption), count = view.DataController.ListSourceRowCount;
			if(view.BestFitMaxRowCount >= 0) count = Math.Min(count, view.BestFitMaxRowCount);
			for(int i = 0; i < count; i++) width = Math.Max(width, TextWidth(view.GetRowCellDisplayText(i, column)));
			return width + 10;
		}
		public GridHitInfo CalcHitInfo(Point pt) {
			GridHitInfo hit = new GridHitInfo();
			hit.HitPoint = pt;
			// Areas are tested in a fixed order: group panel, then headers, then rows; the first
			// area that contains the point decides the result.
			if(ViewRects.GroupPanel.Contains(pt)) {
				hit.HitTest = GridHitTest.GroupPanel;
				foreach(GridColumnInfo info in GroupPanelColumns)
					if(info.Bounds.Contains(pt)) {
						hit.HitTest = GridHitTest.GroupPanelColumn;
						hit.Column = info.Column;
					}
				return hit;
			}
			if(ViewRects.ColumnPanel.Contains(pt)) {
				foreach(GridColumnInfo info in ColumnsInfo)
					if(info.Bounds.Contains(pt)) {
						// The last 4 pixels of a header count as its resize edge.
						hit.HitTest = pt.X >= info.Bounds.Right - 4 ? GridHitTest.ColumnEdge : GridHitTest.Column;
						hit.Column = info.Column;
					}
				return hit;
			}
			foreach(GridRow row in Rows) {
				Rectangle r = GetRowBounds(row);
				if(!r.Contains(pt)) continue;
				hit.RowHandle = row.RowHandle;
				hit.HitTest = GridHitTest.Row;
				if(view.IsGroupRow(row.RowHandle))
					hit.HitTest = GetGroupButtonBounds(row, r).Contains(pt) ? GridHitTest.GroupRowButton : GridHitTest.GroupRow;
				else if(view.IsMasterRow(row.RowHandle) && pt.X < ViewRects.ColumnPanel.X && pt.X >= ViewRects.ColumnPanel.X - DetailButtonWidth)
					hit.HitTest = GridHitTest.MasterRowButton;
				else if(pt.X >= ViewRects.ColumnPanel.X)
					foreach(GridColumnInfo info in ColumnsInfo)
						if(pt.X >= info.Bounds.Left && pt.X < info.Bounds.Right) {
							hit.HitTest = GridHitTest.RowCell;
							hit.Column = info.Column;
						}
			}
			return hit;
		}
	}
}
