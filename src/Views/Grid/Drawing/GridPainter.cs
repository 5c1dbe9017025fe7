using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid.Drawing {
	/// <summary>
	/// Draws the view's layout with the colours of its ViewStyles: "Empty", "GroupPanel",
	/// "HeaderPanel", "GroupRow", "Row" and "FocusedRow"; an unset colour falls back to a system colour.
	/// </summary>
	public class GridPainter {
		GridView view;
		public GridPainter(GridView view) {
			this.view = view;
		}
		Color GetColor(string style, bool back) {
			ViewStyle viewStyle = view.ViewStyles[style];
			Color color = back ? viewStyle.BackColor : viewStyle.ForeColor;
			if(!color.IsEmpty) return color;
			if(style == "FocusedRow") return back ? SystemColors.Highlight : SystemColors.HighlightText;
			if(!back) return SystemColors.ControlText;
			return style == "Row" || style == "Empty" ? SystemColors.Window : style == "GroupPanel" ? SystemColors.ControlDark : SystemColors.Control;
		}
		void Fill(Graphics g, string style, Rectangle r) {
			using(SolidBrush brush = new SolidBrush(GetColor(style, true))) g.FillRectangle(brush, r);
		}
		void DrawText(Graphics g, string style, string text, Rectangle r) {
			TextRenderer.DrawText(g, text, view.GridControl.Font, r, GetColor(style, false),
				TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
		}
		public void Draw(Graphics g) {
			GridViewInfo vi = view.ViewInfo;
			Fill(g, "Empty", vi.ViewRects.Bounds);
			if(!vi.ViewRects.GroupPanel.IsEmpty) {
				Fill(g, "GroupPanel", vi.ViewRects.GroupPanel);
				string text = view.GroupPanelText == "" ? GridLocalizer.GetString(GridStringId.GridGroupPanelText) : view.GroupPanelText;
				if(vi.GroupPanelColumns.Count == 0) DrawText(g, "GroupPanel", text, Rectangle.Inflate(vi.ViewRects.GroupPanel, -8, 0));
				foreach(GridColumnInfo info in vi.GroupPanelColumns) DrawHeader(g, info);
			}
			g.SetClip(vi.ViewRects.ColumnPanel);
			foreach(GridColumnInfo info in vi.ColumnsInfo) DrawHeader(g, info);
			g.ResetClip();
			foreach(GridRow row in vi.Rows) DrawRow(g, vi, row);
		}
		void DrawHeader(Graphics g, GridColumnInfo info) {
			Fill(g, "HeaderPanel", info.Bounds);
			ControlPaint.DrawBorder3D(g, info.Bounds, info.Column == view.PressedColumn ? Border3DStyle.Sunken : Border3DStyle.Raised);
			DrawText(g, "HeaderPanel", info.Column.Caption, Rectangle.Inflate(info.Bounds, -4, 0));
		}
		void DrawButton(Graphics g, Rectangle r, bool expanded) {
			g.FillRectangle(SystemBrushes.Window, r);
			g.DrawRectangle(SystemPens.ControlDark, r);
			g.DrawLine(SystemPens.ControlText, r.X + 2, r.Y + 4, r.Right - 2, r.Y + 4);
			if(!expanded) g.DrawLine(SystemPens.ControlText, r.X + 4, r.Y + 2, r.X + 4, r.Bottom - 2);
		}
		void DrawRow(Graphics g, GridViewInfo vi, GridRow row) {
			Rectangle r = vi.GetRowBounds(row);
			if(view.IsGroupRow(row.RowHandle)) {
				Fill(g, "GroupRow", r);
				Rectangle button = vi.GetGroupButtonBounds(row, r);
				DrawButton(g, button, view.GetRowExpanded(row.RowHandle));
				DrawText(g, "GroupRow", view.GetGroupRowDisplayText(row.RowHandle), Rectangle.FromLTRB(button.Right + 4, r.Top, r.Right, r.Bottom));
				return;
			}
			if(view.IsMasterRow(row.RowHandle)) DrawButton(g, vi.GetDetailButtonBounds(r), view.GetMasterRowExpanded(row.RowHandle));
			string style = row.RowHandle == view.FocusedRowHandle ? "FocusedRow" : "Row";
			g.SetClip(Rectangle.FromLTRB(vi.ViewRects.ColumnPanel.X, r.Top, r.Right, r.Bottom));
			foreach(GridColumnInfo info in vi.ColumnsInfo) {
				Rectangle cell = new Rectangle(info.Bounds.X, r.Y, info.Bounds.Width, r.Height);
				Fill(g, style, cell);
				g.DrawRectangle(SystemPens.ControlLight, cell);
				DrawText(g, style, view.GetRowCellDisplayText(row.RowHandle, info.Column), Rectangle.Inflate(cell, -3, 0));
			}
			g.ResetClip();
			IList details = view.GetExpandedDetailList(row.RowHandle);
			if(details != null) DrawDetails(g, details, new Rectangle(vi.ViewRects.ColumnPanel.X, r.Bottom, r.Right, vi.RowHeight));
		}
		/// <summary>
		/// Draws an expanded row's detail rows under it: a caption line, then a line per detail row.
		/// </summary>
		void DrawDetails(Graphics g, IList details, Rectangle line) {
			PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(details);
			for(int i = -1; i < details.Count; i++) {
				int x = line.X;
				foreach(PropertyDescriptor p in properties) {
					if(typeof(IList).IsAssignableFrom(p.PropertyType)) continue;
					Rectangle cell = new Rectangle(x, line.Y + (i + 1) * line.Height, GridViewInfo.DetailColumnWidth, line.Height);
					Fill(g, i < 0 ? "HeaderPanel" : "Row", cell);
					DrawText(g, i < 0 ? "HeaderPanel" : "Row", i < 0 ? p.DisplayName : Convert.ToString(p.GetValue(details[i])), cell);
					x += GridViewInfo.DetailColumnWidth;
				}
			}
		}
	}
}
