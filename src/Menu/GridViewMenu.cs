namespace DevExpress.XtraGrid.Menu {
	using System;
	using System.Drawing;
	using DevExpress.Utils.Menu;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Localization;
	using DevExpress.XtraGrid.Views.Grid;

	public enum GridMenuType { Group }

	public class GridMenuItemClickEventArgs : EventArgs {
		object item;
		GridColumn column;
		GridMenuType menuType;
		bool handled;
		public GridMenuItemClickEventArgs(object item, GridColumn column, GridMenuType menuType) {
			this.item = item;
			this.column = column;
			this.menuType = menuType;
		}
		public object Item { get { return item; } }
		public GridColumn Column { get { return column; } }
		public GridMenuType MenuType { get { return menuType; } }
		public bool Handled { get { return handled; } set { handled = value; } }
	}
	public delegate void GridMenuItemClickEventHandler(object sender, GridMenuItemClickEventArgs e);

	/// <summary>
	/// Base of the view's popup menus: builds its items when shown and reports their clicks to the view.
	/// </summary>
	public abstract class GridViewMenu : DXPopupMenu {
		GridView view;
		public GridViewMenu(GridView view) {
			this.view = view;
		}
		public GridView View { get { return view; } }
		public abstract GridMenuType MenuType { get; }
		protected virtual void CreateItems() {
			Items.Clear();
		}
		protected abstract void OnMenuItemClick(object sender, EventArgs e);
		protected DXMenuItem CreateMenuItem(GridStringId id, Image image, bool enabled) {
			return CreateMenuItem(id, image, enabled, false);
		}
		protected DXMenuItem CreateMenuItem(GridStringId id, Image image, bool enabled, bool beginGroup) {
			DXMenuItem item = new DXMenuItem(GridLocalizer.GetString(id), new EventHandler(OnMenuItemClick), image);
			item.Enabled = enabled;
			item.BeginGroup = beginGroup;
			item.Tag = id;
			return item;
		}
		protected bool RaiseClickEvent(object item, GridColumn column) {
			GridMenuItemClickEventArgs e = new GridMenuItemClickEventArgs(item, column, MenuType);
			View.RaiseGridMenuItemClick(e);
			return e.Handled;
		}
		public void Show(Point pt) {
			CreateItems();
			ShowPopup(View.GridControl, pt);
		}
	}
}
