using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base {
	/// <summary>
	/// A view of columns over the rows of its data layer.
	/// </summary>
	public abstract class ColumnView : BaseView {
		GridColumnCollection columns;
		GridColumnSortInfoCollection sortInfo;
		internal ArrayList shownColumns = new ArrayList();
		DataController dataController = new DataController();
		ColumnViewOptionsView optionsView = new ColumnViewOptionsView();
		ColumnViewOptionsBehavior optionsBehavior = new ColumnViewOptionsBehavior();
		ColumnViewOptionsSelection optionsSelection = new ColumnViewOptionsSelection();
		int lockData;
		protected BaseEdit activeEditor;
		protected ColumnView() {
			columns = new GridColumnCollection(this);
			sortInfo = new GridColumnSortInfoCollection(this);
			dataController.ListChanged += new EventHandler(OnDataListChanged);
		}
		public GridColumnCollection Columns { get { return columns; } }
		public GridColumnSortInfoCollection SortInfo { get { return sortInfo; } }
		public DataController DataController { get { return dataController; } }
		public ColumnViewOptionsView OptionsView { get { return optionsView; } }
		public ColumnViewOptionsBehavior OptionsBehavior { get { return optionsBehavior; } }
		public ColumnViewOptionsSelection OptionsSelection { get { return optionsSelection; } }
		/// <summary>
		/// The columns with headers, in order: shown and not grouped.
		/// </summary>
		public ArrayList VisibleColumns {
			get {
				ArrayList res = new ArrayList();
				foreach(GridColumn column in shownColumns)
					if(column.GroupIndex < 0) res.Add(column);
				return res;
			}
		}
		internal void SetColumnVisibleIndex(GridColumn column, int value) {
			ArrayList visible = VisibleColumns;
			visible.Remove(column);
			shownColumns.Remove(column);
			if(value >= 0) shownColumns.Insert(value < visible.Count ? shownColumns.IndexOf(visible[value]) : shownColumns.Count, column);
			LayoutChanged();
		}
		public int RowCount { get { return DataController.VisibleCount; } }
		public BaseEdit ActiveEditor { get { return activeEditor; } }
		public virtual object EditingValue {
			get { return activeEditor == null ? null : activeEditor.EditValue; }
			set { if(activeEditor != null) activeEditor.EditValue = value; }
		}
		public abstract void CloseEditor();
		public virtual bool CanResizeColumn(GridColumn column) {
			return column != null && column.OptionsColumn.AllowSize;
		}
		public int GetColumnMinWidth(GridColumn column) { return column.MinWidth; }
		public object GetRowCellValue(int rowHandle, GridColumn column) {
			return DataController.GetRowValue(rowHandle, column.FieldName);
		}
		public string GetRowCellDisplayText(int rowHandle, GridColumn column) {
			return Convert.ToString(GetRowCellValue(rowHandle, column));
		}
		public void SetRowCellValue(int rowHandle, GridColumn column, object value) {
			DataController.SetRowValue(rowHandle, column.FieldName, value);
		}
		public void PopulateColumns() {
			BeginUpdate();
			Columns.Clear();
			foreach(PropertyDescriptor p in DataController.Columns) {
				GridColumn column = new GridColumn();
				column.FieldName = p.Name;
				column.Caption = p.DisplayName;
				Columns.Add(column);
			}
			EndUpdate();
		}
		public override void CheckLoaded() {
			if(Columns.Count == 0 && DataController.Columns.Count > 0) PopulateColumns();
			base.CheckLoaded();
		}
		protected internal override void OnDataSourceChanged() {
			DataController.SetDataSource(GridControl.DataSource, GridControl.DataMember);
			if(Columns.Count == 0) PopulateColumns();
			RefreshData();
		}
		void OnDataListChanged(object sender, EventArgs e) {
			RefreshData();
		}
		/// <summary>
		/// Groups the rows by the grouped columns, unless BeginDataUpdate holds it.
		/// </summary>
		public virtual void RefreshData() {
			if(lockData > 0) return;
			string[] fields = new string[SortInfo.GroupCount];
			for(int i = 0; i < fields.Length; i++) fields[i] = SortInfo[i].FieldName;
			DataController.Group(fields);
			LayoutChanged();
		}
		public void BeginDataUpdate() {
			lockData++;
			BeginUpdate();
		}
		protected void EndDataUpdateCore(bool refresh) {
			lockData--;
			if(refresh) RefreshData();
			EndUpdate();
		}
		/// <summary>
		/// Copies the columns, their grouping and visual settings, and the base option groups.
		/// </summary>
		public virtual void Assign(BaseView v, bool copyEvents) {
			ColumnView cv = v as ColumnView;
			if(cv == null) return;
			BeginDataUpdate();
			try {
				Columns.Clear();
				foreach(GridColumn source in cv.Columns) {
					GridColumn column = new GridColumn();
					column.FieldName = source.FieldName;
					column.Caption = source.Caption;
					column.MinWidth = source.MinWidth;
					column.OptionsColumn.Assign(source.OptionsColumn);
					Columns.Add(column);
				}
				SyncData(cv);
				SyncVisual(cv);
			} finally {
				EndDataUpdateCore(true);
			}
		}
		public virtual void SynchronizeData(BaseView viewSource) {
			ColumnView cv = viewSource as ColumnView;
			if(cv == null) return;
			BeginDataUpdate();
			try {
				SyncData(cv);
			} finally {
				EndDataUpdateCore(true);
			}
		}
		public virtual void SynchronizeVisual(BaseView viewSource) {
			ColumnView cv = viewSource as ColumnView;
			if(cv == null) return;
			BeginUpdate();
			try {
				SyncVisual(cv);
			} finally {
				EndUpdate();
			}
		}
		void SyncData(ColumnView cv) {
			SortInfo.Clear();
			foreach(GridColumn source in cv.SortInfo) {
				GridColumn column = Columns[source.FieldName];
				if(column != null) column.GroupIndex = SortInfo.GroupCount;
			}
		}
		void SyncVisual(ColumnView cv) {
			OptionsView.Assign(cv.OptionsView);
			OptionsBehavior.Assign(cv.OptionsBehavior);
			OptionsSelection.Assign(cv.OptionsSelection);
			foreach(GridColumn source in cv.Columns) {
				GridColumn column = Columns[source.FieldName];
				if(column != null) column.width = source.width;
			}
			shownColumns.Clear();
			foreach(GridColumn source in cv.shownColumns) {
				GridColumn column = Columns[source.FieldName];
				if(column != null) shownColumns.Add(column);
			}
		}
		protected override void OnResetSerializationProperties(OptionsLayoutBase options) {
			base.OnResetSerializationProperties(options);
			if(StoreAllOptions(options)) {
				OptionsView.Reset();
				OptionsBehavior.Reset();
				OptionsSelection.Reset();
			}
		}
	}
}
