namespace DevExpress.XtraGrid.Localization {
	public enum GridStringId { MenuGroupPanelFullExpand, MenuGroupPanelFullCollapse, MenuGroupPanelClearGrouping, GridGroupPanelText }

	public class GridLocalizer {
		static string[] texts = { "Full Expand", "Full Collapse", "Clear Grouping", "Drag a column header here to group by that column" };
		public static string GetString(GridStringId id) { return texts[(int)id]; }
	}
}
