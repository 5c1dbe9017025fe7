/*
 * Declares the grid view's enums, option groups, detail and master-row event data, and summary
 * items with their collection. Option classes keep their values in fields that their setters pass
 * through the inherited Set call. A GridSummaryItemCollection holds a reference to its GridView
 * and calls its SynchronizeSummary whenever an item is inserted or removed or the list is cleared,
 * unless an update lock is held. The view writes each computed total into an item's internal
 * summaryValue and builds group texts through GetDisplayText.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.Data.Summary;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid {
	public interface IGridDesignTime {
	}
	public interface IGridLookUp {
	}
	/// <summary>
	/// The view's interaction state: GridHandler moves between these values, and GridView.SetState
	/// repaints the control on every change.
	/// </summary>
	public enum GridState { Normal, ColumnDown, ColumnDragging, ColumnSizing, RowSizing, RowDetailSizing, Editing }
	public enum GroupFooterShowMode { VisibleIfExpanded }
	public enum ScrollVisibility { Auto, Always, Never }
	public enum DrawFocusRectStyle { CellFocus }
	[Flags]
	public enum ScrollStyleFlags { None = 0 }
	[Flags]
	public enum ViewOptionsFlags { None = 0, ShowGroupPanel = 1, ColumnAutoWidth = 2, ShowDetailButtons = 4, RowAutoHeight = 8 }
	[Flags]
	public enum BehaviorOptionsFlags { None = 0, Editable = 1, RowAutoHeight = 2, MultiSelect = 4, AllowColumnMoving = 8, AllowColumnResizing = 16, EnableMasterViewMode = 32, AllowExpandEmptyDetails = 64 }
	[Flags]
	public enum PrintOptionsFlags { None = 0 }
	[Flags]
	public enum MenuOptionsFlags { None = 0 }

	/// <summary>
	/// Both switches start as true, which matches their DefaultValue attributes.
	/// </summary>
	public class GridOptionsCustomization : ViewBaseOptions {
		bool allowColumnMoving = true, allowColumnResizing = true;
		[DefaultValue(true)]
		public bool AllowColumnMoving { get { return allowColumnMoving; } set { Set(ref allowColumnMoving, value); } }
		[DefaultValue(true)]
		public bool AllowColumnResizing { get { return allowColumnResizing; } set { Set(ref allowColumnResizing, value); } }
	}
	public class GridOptionsDetail : ViewBaseOptions {
		/// <summary>
		/// allowExpandEmptyDetails starts false through the field's default, which matches its
		/// DefaultValue(false).
		/// </summary>
		bool enableMasterViewMode = true, allowExpandEmptyDetails;
		[DefaultValue(true)]
		public bool EnableMasterViewMode { get { return enableMasterViewMode; } set { Set(ref enableMasterViewMode, value); } }
		[DefaultValue(false)]
		public bool AllowExpandEmptyDetails { get { return allowExpandEmptyDetails; } set { Set(ref allowExpandEmptyDetails, value); } }
	}
	public class GridOptionsPrint : ViewBaseOptions {
	}
	public class GridOptionsHint : ViewBaseOptions {
	}
	public class GridOptionsNavigation : ViewBaseOptions {
	}
	public class GridOptionsMenu : ViewBaseOptions {
	}
	public class OptionsLayoutGrid : OptionsLayoutBase {
		/// <summary>
		/// Unlike the ViewBaseOptions groups, this setter assigns the field directly and does not
		/// go through Set.
		/// </summary>
		bool storeAllOptions;
		[DefaultValue(false)]
		public bool StoreAllOptions { get { return storeAllOptions; } set { storeAllOptions = value; } }
	}

	/// <summary>
	/// Holds a relation's index and name, both fixed at construction; GridView.GetDetailInfo
	/// creates one for each relation it reports.
	/// </summary>
	public class GridDetailInfo {
		int relationIndex;
		string relationName;
		public GridDetailInfo(int relationIndex, string relationName) {
			this.relationIndex = relationIndex;
			this.relationName = relationName;
		}
		public int RelationIndex { get { return relationIndex; } }
		public string RelationName { get { return relationName; } }
	}
	/// <summary>
	/// Allow is the only settable member, so a handler's answer comes back through it.
	/// </summary>
	public class MasterRowCanExpandEventArgs : EventArgs {
		int rowHandle, relationIndex;
		bool allow;
		public MasterRowCanExpandEventArgs(int rowHandle, int relationIndex, bool allow) {
			this.rowHandle = rowHandle;
			this.relationIndex = relationIndex;
			this.allow = allow;
		}
		public int RowHandle { get { return rowHandle; } }
		public int RelationIndex { get { return relationIndex; } }
		public bool Allow { get { return allow; } set { allow = value; } }
	}
	public delegate void MasterRowCanExpandEventHandler(object sender, MasterRowCanExpandEventArgs e);

	public class GridSummaryItem {
		SummaryItemType summaryType;
		string fieldName;
		/// <summary>
		/// Internal so that GridView.SynchronizeSummary can store the computed total, while the
		/// public SummaryValue stays read-only.
		/// </summary>
		internal object summaryValue;
		public GridSummaryItem(SummaryItemType summaryType, string fieldName) {
			this.summaryType = summaryType;
			this.fieldName = fieldName;
		}
		public SummaryItemType SummaryType { get { return summaryType; } }
		public string FieldName { get { return fieldName; } }
		public object SummaryValue { get { return summaryValue; } }
		/// <summary>
		/// Count items omit the field, so a value of 5 gives "Count=5"; a Sum item on "Price" with
		/// 12.5 gives "Sum Price=12.5", because concatenating the enum uses its member name.
		/// </summary>
		internal string GetDisplayText(object value) {
			return SummaryType == SummaryItemType.Count ? "Count=" + value : SummaryType + " " + FieldName + "=" + value;
		}
	}
	/// <summary>
	/// Adding or removing an item resynchronizes the view's summaries, except between BeginUpdate and
	/// CancelUpdate or EndUpdate.
	/// </summary>
	public class GridSummaryItemCollection : CollectionBase {
		GridView view;
		/// <summary>
		/// Counts nested BeginUpdate calls; summaries are resynchronized only while it is zero.
		/// </summary>
		int lockUpdate;
		internal GridSummaryItemCollection(GridView view) {
			this.view = view;
		}
		public GridSummaryItem Add(SummaryItemType summaryType, string fieldName) {
			GridSummaryItem item = new GridSummaryItem(summaryType, fieldName);
			// List.Add triggers OnInsertComplete, so each Add resynchronizes the view unless an
			// update lock is held.
			List.Add(item);
			return item;
		}
		/// <summary>
		/// Copies only the type and field name of each source item, not its computed value.
		/// </summary>
		public void Assign(GridSummaryItemCollection source) {
			// Without the lock, Clear and every Add would each resynchronize; with it, the work is
			// done once in EndUpdate, and finally releases the lock even if copying throws.
			BeginUpdate();
			try {
				Clear();
				foreach(GridSummaryItem item in source) Add(item.SummaryType, item.FieldName);
			} finally {
				EndUpdate();
			}
		}
		public void BeginUpdate() { lockUpdate++; }
		/// <summary>
		/// Lowers the lock without resynchronizing, so changes made under it are not applied until
		/// a later resynchronization.
		/// </summary>
		public void CancelUpdate() { lockUpdate--; }
		public void EndUpdate() {
			// Only the call that brings the count back to zero resynchronizes; two BeginUpdate
			// calls followed by two EndUpdate calls give one SynchronizeSummary.
			if(--lockUpdate == 0) OnChanged();
		}
		void OnChanged() {
			// The check is repeated here because the insert, remove and clear hooks call this
			// method directly.
			if(lockUpdate == 0) view.SynchronizeSummary();
		}
		protected override void OnInsertComplete(int index, object value) { OnChanged(); }
		protected override void OnRemoveComplete(int index, object value) { OnChanged(); }
		protected override void OnClearComplete() { OnChanged(); }
	}
	public class GroupSummarySortInfoCollection : CollectionBase {
	}
}
