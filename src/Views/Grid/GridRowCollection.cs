/*
 * Keeps grid rows in insertion order and also indexes them by row handle in a hashtable, so a row
 * is read by position or found by handle without a scan. Add creates the GridRow and fills both
 * stores.
 */
namespace DevExpress.XtraGrid.Views.Grid {
	using System.Collections;
	using System.Windows.Forms;
	using DevExpress.XtraGrid.Filter;
	using DevExpress.XtraGrid.Menu;

	public class GridRowCollection : CollectionBase {
		Hashtable hash; 
		internal GridRowCollection() {
			hash = new Hashtable();
		}
		public GridRow this[int index] { get { return List[index] as GridRow; } }
		public GridRow Add(int rowHandle, int visibleIndex, int level, int totalHeight, object rowKey) {
			GridRow r = new GridRow(rowHandle, visibleIndex, level, totalHeight, rowKey);
			List.Add(r);
			// Hashtable.Add throws on a handle already present, so handles must be unique.
			hash.Add(rowHandle, r);
			return r;
		}
		public GridRow RowByHandle(int rowHandle) {
			// Returns null for a handle not in the table.
			return (GridRow)hash[rowHandle];
		}
	}
	public class GridRow {
		public int VisibleIndex;
		public int RowHandle;
		public int Level;
		public int TotalHeight;
		public object RowKey;
		public GridRow() : this(0, 0, 0, 0, null) { }
		public GridRow(int rowHandle, int visibleIndex, int level, int totalHeight, object rowKey) {
			RowKey = rowKey;
			TotalHeight = totalHeight;
			VisibleIndex = visibleIndex;
			Level = level;
			RowHandle = rowHandle;
		}
	}
}
