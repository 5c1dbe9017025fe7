using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns {
	/// <summary>
	/// A column of a view. Its visible and group indexes are kept by the view it belongs to.
	/// </summary>
	public class GridColumn {
		string fieldName = "", caption = "";
		internal int width = 75;
		int minWidth = 20;
		OptionsColumn optionsColumn = new OptionsColumn();
		internal ColumnView view;
		public string FieldName { get { return fieldName; } set { fieldName = value; } }
		public string Caption {
			get { return caption; }
			set {
				caption = value;
				if(view != null) view.LayoutChanged();
			}
		}
		public int Width {
			get { return width; }
			set {
				if(width == value) return;
				width = value;
				if(view != null) view.LayoutChanged();
			}
		}
		public int MinWidth { get { return minWidth; } set { minWidth = value; } }
		public int VisibleIndex {
			get { return view == null ? -1 : view.VisibleColumns.IndexOf(this); }
			set { if(view != null) view.SetColumnVisibleIndex(this, value); }
		}
		public int GroupIndex {
			get { return view == null ? -1 : view.SortInfo.IndexOf(this); }
			set { if(view != null) view.SortInfo.SetGroupIndex(this, value); }
		}
		public OptionsColumn OptionsColumn { get { return optionsColumn; } }
	}
	public class OptionsColumn : ViewBaseOptions {
		bool allowMove = true, allowSize = true;
		[DefaultValue(true)]
		public bool AllowMove { get { return allowMove; } set { Set(ref allowMove, value); } }
		[DefaultValue(true)]
		public bool AllowSize { get { return allowSize; } set { Set(ref allowSize, value); } }
	}
	public class GridColumnCollection : CollectionBase {
		ColumnView view;
		internal GridColumnCollection(ColumnView view) {
			this.view = view;
		}
		public GridColumn this[int index] { get { return (GridColumn)List[index]; } }
		public GridColumn this[string fieldName] {
			get {
				foreach(GridColumn column in List)
					if(column.FieldName == fieldName) return column;
				return null;
			}
		}
		public int Add(GridColumn column) { return List.Add(column); }
		protected override void OnInsertComplete(int index, object value) {
			GridColumn column = (GridColumn)value;
			column.view = view;
			view.shownColumns.Add(column);
			view.LayoutChanged();
		}
		protected override void OnClear() {
			foreach(GridColumn column in List) column.view = null;
		}
		protected override void OnClearComplete() {
			view.shownColumns.Clear();
			view.SortInfo.Clear();
		}
	}
	/// <summary>
	/// The view's grouped columns in GroupIndex order.
	/// </summary>
	public class GridColumnSortInfoCollection : CollectionBase {
		ColumnView view;
		internal GridColumnSortInfoCollection(ColumnView view) {
			this.view = view;
		}
		public GridColumn this[int index] { get { return (GridColumn)List[index]; } }
		public int GroupCount { get { return Count; } }
		public int IndexOf(GridColumn column) { return InnerList.IndexOf(column); }
		internal void SetGroupIndex(GridColumn column, int index) {
			InnerList.Remove(column);
			if(index >= 0) InnerList.Insert(Math.Min(index, Count), column);
			view.RefreshData();
		}
		protected override void OnClearComplete() {
			view.RefreshData();
		}
	}
}
