/*
 * Turns the GridControl's mouse events into GridView state changes and commands. A press stores
 * its hit info in downPointHitInfo and may enter ColumnSizing or ColumnDown. Moves then resize
 * that column, or turn ColumnDown into ColumnDragging once the pointer has moved more than 3
 * pixels. Release drops a dragged column and returns the view to Normal, unless the press opened
 * an editor.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.Handler {
	/// <summary>
	/// Turns the GridControl's mouse input into the view's states and commands.
	/// </summary>
	public class GridHandler : BaseHandler {
		GridView view;
		GridHitInfo downPointHitInfo = new GridHitInfo();
		/// <summary>
		/// The column's width at the press, so each move sets the width from this value plus the
		/// total offset.
		/// </summary>
		int startWidth;
		public GridHandler(GridView view) {
			this.view = view;
		}
		public GridHitInfo DownPointHitInfo { get { return downPointHitInfo; } }
		public override void OnMouseDown(MouseEventArgs e) {
			// Any press first commits an open editor.
			view.CloseEditor();
			GridHitInfo hit = view.CalcHitInfo(e.Location);
			downPointHitInfo = hit;
			// The hit is still recorded for later presses, but double presses go no further;
			// double-click actions are handled in OnDoubleClick.
			if(e.Clicks > 1) return;
			if(e.Button == MouseButtons.Right) {
				if(hit.InGroupPanel) new GridViewGroupPanelMenu(view).Show(e.Location);
				return;
			}
			if(e.Button != MouseButtons.Left) return;
			// An edge press starts resizing only when resizing is allowed; otherwise it is treated
			// as a header press in the next branch.
			if(hit.HitTest == GridHitTest.ColumnEdge && view.CanResizeColumn(hit.Column)) {
				startWidth = hit.Column.Width;
				view.SetState(GridState.ColumnSizing);
			} else if(hit.HitTest == GridHitTest.Column || hit.HitTest == GridHitTest.ColumnEdge || hit.HitTest == GridHitTest.GroupPanelColumn)
				view.SetState(GridState.ColumnDown);
			else if(hit.HitTest == GridHitTest.GroupRowButton)
				view.SetRowExpanded(hit.RowHandle, !view.GetRowExpanded(hit.RowHandle));
			else if(hit.HitTest == GridHitTest.MasterRowButton)
				view.SetMasterRowExpanded(hit.RowHandle, !view.GetMasterRowExpanded(hit.RowHandle));
			else if(hit.HitTest == GridHitTest.RowCell) {
				// A second click on the cell that is already focused opens the editor; the first
				// click only focuses the cell.
				if(view.FocusedRowHandle == hit.RowHandle && view.FocusedColumn == hit.Column) view.ShowEditor();
				view.FocusedRowHandle = hit.RowHandle;
				view.FocusedColumn = hit.Column;
			}
		}
		public override void OnMouseMove(MouseEventArgs e) {
			// Offsets are measured from the press point, not from the previous move.
			int dx = e.X - downPointHitInfo.HitPoint.X, dy = e.Y - downPointHitInfo.HitPoint.Y;
			if(view.State == GridState.ColumnSizing)
				downPointHitInfo.Column.Width = Math.Max(view.GetColumnMinWidth(downPointHitInfo.Column), startWidth + dx);
			else if(view.State == GridState.ColumnDown && (Math.Abs(dx) > 3 || Math.Abs(dy) > 3) && view.CanDragColumn(downPointHitInfo.Column))
				view.SetState(GridState.ColumnDragging);
		}
		public override void OnMouseUp(MouseEventArgs e) {
			if(view.State == GridState.ColumnDragging) DropColumn(downPointHitInfo.Column, view.CalcHitInfo(e.Location));
			// Editing is kept because ShowEditor may have set it during the press.
			if(view.State != GridState.Editing) view.SetState(GridState.Normal);
		}
		public override void OnDoubleClick(MouseEventArgs e) {
			GridHitInfo hit = view.CalcHitInfo(e.Location);
			if(hit.HitTest == GridHitTest.GroupRow) view.SetRowExpanded(hit.RowHandle, !view.GetRowExpanded(hit.RowHandle));
		}
		/// <summary>
		/// On the group panel the column is grouped at the place it is dropped; on a header it is
		/// ungrouped and moved to that header's place.
		/// </summary>
		void DropColumn(GridColumn column, GridHitInfo hit) {
			if(hit.InGroupPanel) {
				int index = 0;
				foreach(GridColumnInfo info in view.ViewInfo.GroupPanelColumns)
					if(info.Column != column && info.Bounds.Left + info.Bounds.Width / 2 < hit.HitPoint.X) index++;
				column.GroupIndex = index;
			} else if((hit.HitTest == GridHitTest.Column || hit.HitTest == GridHitTest.ColumnEdge) && hit.Column != column) {
				// The column is removed from grouping before it takes the target header's visible
				// position.
				column.GroupIndex = -1;
				column.VisibleIndex = hit.Column.VisibleIndex;
			}
		}
	}
}
