/*
 * Supplies the group panel context menu of a grid view and the image lists used by grid menus.
 * GridViewGroupPanelMenu builds three items: expand all, collapse all and clear grouping. On a
 * click, it lets a handler of the menu's click event take over or calls the matching view method.
 * GridMenuImages loads each image list from an embedded bitmap the first time it is read.
 */
namespace DevExpress.XtraGrid.Menu {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using DevExpress.Utils.Menu;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Filter;
	using DevExpress.XtraGrid.Filter.Parser;
	using DevExpress.Utils.Controls;
	using DevExpress.XtraGrid.Localization;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraEditors;

	public class GridViewGroupPanelMenu : GridViewMenu {
		public GridViewGroupPanelMenu(GridView view) : base(view) {
		}

		protected override void CreateItems() {
			Items.Clear();
			// Each item gets the image at its own position (0, 1, 2) in the group panel list, and
			// the flag GroupCount > 0, true only while the view has at least one group.
			Items.Add(CreateMenuItem(GridStringId.MenuGroupPanelFullExpand, GridMenuImages.GroupPanel.Images[0], View.SortInfo.GroupCount > 0));
			Items.Add(CreateMenuItem(GridStringId.MenuGroupPanelFullCollapse, GridMenuImages.GroupPanel.Images[1], View.SortInfo.GroupCount > 0));
			Items.Add(CreateMenuItem(GridStringId.MenuGroupPanelClearGrouping, GridMenuImages.GroupPanel.Images[2], View.SortInfo.GroupCount > 0, true));
		}

		public override GridMenuType MenuType { get { return GridMenuType.Group; } }

		protected override void OnMenuItemClick(object sender, EventArgs e) {
			// When RaiseClickEvent returns true, the click counts as handled and the view is left
			// unchanged.
			if(RaiseClickEvent(sender, null)) return;
			DXMenuItem item = sender as DXMenuItem;
			// Items whose Tag is not a GridStringId are ignored.
			if(!(item.Tag is GridStringId)) return;
			switch((GridStringId)item.Tag) {
				case GridStringId.MenuGroupPanelFullExpand:
					View.ExpandAllGroups();
					break;
				case GridStringId.MenuGroupPanelFullCollapse:
					View.CollapseAllGroups();
					break;
				case GridStringId.MenuGroupPanelClearGrouping:
					View.ClearGrouping();
					break;
			}
		}
	}
	public class GridMenuImages {
		#region static
		/// <summary>
		/// ThreadStatic gives each thread its own list, created the first time that thread reads
		/// the property, with a 16x16 image size.
		/// </summary>
		[ThreadStatic()]
		static ImageList groupPanel = null;
		public static ImageList GroupPanel {
			get {
				if(groupPanel == null) groupPanel = ImageHelper.CreateImageListFromResources("DevExpress.XtraGrid.Images.GridGroupMenu.bmp", typeof(GridMenuImages).Assembly, new Size(16, 16));
				return groupPanel;
			}
		}
		[ThreadStatic()]
		static ImageList column = null;
		public static ImageList Column {
			get {
				if(column == null) column = ImageHelper.CreateImageListFromResources("DevExpress.XtraGrid.Images.GridColumnMenu.bmp", typeof(GridMenuImages).Assembly, new Size(16, 16));
				return column;
			}
		}
		[ThreadStatic()]
		static ImageList footer = null;
		public static ImageList Footer {
			get {
				if(footer == null) footer = ImageHelper.CreateImageListFromResources("DevExpress.XtraGrid.Images.GridFooterMenu.bmp", typeof(GridMenuImages).Assembly, new Size(16, 16));
				return footer;
			}
		}
		#endregion
	}
}
