/*
 * Holds GridView's state and the behaviour behind its rows: layout passes, scrolling, grouping and
 * summaries, master-detail expansion, in-place editing and the customization form. The constructor
 * connects the two summary collections, GridViewInfo, GridPainter and GridHandler to this view and
 * gives each option group a reference back to it. Most changes end in LayoutChanged or
 * GridControl.Invalidate. CalcLayout runs GridViewInfo's steps in a fixed order: rects, top-row
 * check, rows, then scroll bars. Expanded master rows are kept as row handle to relation index,
 * and group summary texts are keyed by group row handle.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Grid.Customization;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.Handler;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid {
	public partial class GridView {
		/// <summary>
		/// Event keys are compared by identity: each distinct object instance marks one event's
		/// delegate in the Events list.
		/// </summary>
		static readonly object cellMerge = new object(), customColumnGroup = new object(), dragObjectDrop = new object(),
			dragObjectStart = new object(), dragObjectOver = new object(), calcPreviewText = new object(),
			measurePreviewHeight = new object(), calcRowHeight = new object(), customDrawCell = new object(),
			customDrawColumnHeader = new object(), customDrawFooter = new object(), customDrawFooterCell = new object(),
			customDrawGroupPanel = new object(), customDrawGroupRow = new object(), customDrawRowFooter = new object(),
			customDrawRowFooterCell = new object(), customDrawRowIndicator = new object(), customDrawRowPreview = new object(),
			customRowCellEdit = new object(), customSummaryCalculate = new object(), customSummaryExists = new object(),
			gridMenuItemClick = new object(), groupLevelStyle = new object(), groupRowCollapsed = new object(),
			groupRowCollapsing = new object(), groupRowExpanded = new object(), groupRowExpanding = new object(),
			leftCoordChanged = new object(), columnWidthChanged = new object(), masterRowCollapsed = new object(),
			masterRowCollapsing = new object(), masterRowEmpty = new object(), masterRowExpanded = new object(),
			masterRowExpanding = new object(), masterRowGetChildList = new object(), masterRowGetLevelDefaultView = new object(),
			masterRowGetRelationCount = new object(), masterRowGetRelationName = new object(), masterRowGetRelationDisplayCaption = new object(),
			rowCellStyle = new object(), rowStyle = new object(), hideCustomizationForm = new object(),
			showCustomizationForm = new object(), showGridMenu = new object(), topRowChanged = new object();

		/// <summary>
		/// A negative RowHeight, GroupRowHeight, ColumnPanelRowHeight or LevelIndent makes
		/// GridViewInfo.CalcRects use a size derived from the font. While lockSummary is above
		/// zero, SynchronizeSummary does nothing.
		/// </summary>
		int groupRowHeight = -1, previewIndent = -1, rowHeight = -1, columnPanelRowHeight = -1, rowSeparatorHeight, footerPanelHeight = -1,
			levelIndent = -1, bestFitMaxRowCount = -1, previewLineCount = -1, previewFieldHandle = -1, defaultRelationIndex,
			leftCoord, topRowIndex, lockSummary, fixedLineWidth = 2, horzScrollStep = 3, indicatorWidth = -1;
		string childGridLevelName = "", vertScrollTipFieldName = "", previewFieldName = "", groupPanelText = "", newItemRowText = "",
			groupFormat = "{0}: [#image]{1} {2}";
		GroupFooterShowMode groupFooterShowMode = GroupFooterShowMode.VisibleIfExpanded;
		ScrollVisibility horzScrollVisibility = ScrollVisibility.Auto, vertScrollVisibility = ScrollVisibility.Auto;
		DrawFocusRectStyle focusRectStyle = DrawFocusRectStyle.CellFocus;
		ScrollStyleFlags scrollStyle = ScrollStyleFlags.None;
		Rectangle customizationFormBounds = Rectangle.Empty;
		CustomizationForm customizationForm;
		/// <summary>
		/// Set whenever the row count or the client size may have changed; CalcLayout then clamps
		/// topRowIndex and clears the flag.
		/// </summary>
		bool requireCheckTopRowIndex;
		ViewStyles viewStyles = new ViewStyles();
		GroupSummarySortInfoCollection groupSummarySortInfo = new GroupSummarySortInfoCollection();
		GridSummaryItemCollection groupSummary, totalSummary;
		/// <summary>
		/// groupSummaryTexts maps a group row handle to its "(...)" text; expandedMasterRows maps a
		/// row handle to its expanded relation index, and the key's presence alone means the row is
		/// expanded.
		/// </summary>
		Hashtable groupSummaryTexts = new Hashtable(), expandedMasterRows = new Hashtable();
		GridState state = GridState.Normal;
		GridOptionsPrint optionsPrint = new GridOptionsPrint();
		GridOptionsHint optionsHint = new GridOptionsHint();
		GridOptionsDetail optionsDetail = new GridOptionsDetail();
		GridOptionsCustomization optionsCustomization = new GridOptionsCustomization();
		GridOptionsNavigation optionsNavigation = new GridOptionsNavigation();
		GridOptionsMenu optionsMenu = new GridOptionsMenu();
		GridViewInfo viewInfo;
		GridPainter painter;
		GridHandler handler;
		int focusedRowHandle = InvalidRowHandle;
		GridColumn focusedColumn;

		public GridView() {
			groupSummary = new GridSummaryItemCollection(this);
			totalSummary = new GridSummaryItemCollection(this);
			viewInfo = new GridViewInfo(this);
			painter = new GridPainter(this);
			handler = new GridHandler(this);
			// A style change triggers a new layout through OnViewStyles_Changed.
			viewStyles.Changed += new EventHandler(OnViewStyles_Changed);
			// Field initializers run before this body, so every option object already exists; each
			// property listed by OptionGroups must hold a ViewBaseOptions, or the cast throws.
			foreach(System.Reflection.PropertyInfo p in OptionGroups) ((ViewBaseOptions)p.GetValue(this, null)).View = this;
		}
		#region settings read by SyncGridProperties
		[DefaultValue(2), Category("Appearance"), XtraSerializableProperty()]
		public int FixedLineWidth {
			get { return fixedLineWidth; }
			set {
				// The value is clamped to 1..12, so 0 becomes 1 and 20 becomes 12; setting the
				// current value again does not call OnPropertiesChanged.
				value = Math.Max(1, Math.Min(12, value));
				if(FixedLineWidth == value) return;
				fixedLineWidth = value;
				OnPropertiesChanged();
			}
		}
		[DefaultValue(DrawFocusRectStyle.CellFocus), Category("Appearance"), XtraSerializableProperty()]
		public DrawFocusRectStyle FocusRectStyle {
			get { return focusRectStyle; }
			set {
				if(FocusRectStyle == value) return;
				focusRectStyle = value;
				OnPropertiesChanged();
			}
		}
		[DefaultValue(3), Category("Behavior"), XtraSerializableProperty()]
		public int HorzScrollStep {
			get { return horzScrollStep; }
			set {
				// Values below 1 become 1; CalcScrollBars copies this step into the horizontal
				// bar's SmallChange.
				if(value < 1) value = 1;
				if(HorzScrollStep == value) return;
				horzScrollStep = value;
				OnPropertiesChanged();
			}
		}
		[DefaultValue(-1), Category("Appearance"), XtraSerializableProperty()]
		public int IndicatorWidth {
			get { return indicatorWidth; }
			set {
				// -1 is the lowest value kept, and anything smaller is stored as -1.
				if(value < -1) value = -1;
				if(IndicatorWidth == value) return;
				indicatorWidth = value;
				OnPropertiesChanged();
			}
		}
		[DefaultValue(ScrollStyleFlags.None), Category("Behavior"), XtraSerializableProperty()]
		public ScrollStyleFlags ScrollStyle {
			get { return scrollStyle; }
			set {
				if(ScrollStyle == value) return;
				scrollStyle = value;
				OnPropertiesChanged();
			}
		}
		#endregion
		public GridOptionsPrint OptionsPrint { get { return optionsPrint; } }
		public GridOptionsHint OptionsHint { get { return optionsHint; } }
		public GridOptionsDetail OptionsDetail { get { return optionsDetail; } }
		public GridOptionsCustomization OptionsCustomization { get { return optionsCustomization; } }
		public GridOptionsNavigation OptionsNavigation { get { return optionsNavigation; } }
		public GridOptionsMenu OptionsMenu { get { return optionsMenu; } }
		public GridSummaryItemCollection GroupSummary { get { return groupSummary; } }
		public GridSummaryItemCollection TotalSummary { get { return totalSummary; } }
		public GridViewInfo ViewInfo { get { return viewInfo; } }
		public override BaseHandler Handler { get { return handler; } }
		public GridState State { get { return state; } }
		/// <summary>
		/// There is no equality check, so every call invalidates the control, even when the state
		/// does not change.
		/// </summary>
		internal void SetState(GridState value) {
			state = value;
			if(GridControl != null) GridControl.Invalidate();
		}
		/// <summary>
		/// The handle is stored without validation, and the control is repainted.
		/// </summary>
		public int FocusedRowHandle {
			get { return focusedRowHandle; }
			set {
				focusedRowHandle = value;
				if(GridControl != null) GridControl.Invalidate();
			}
		}
		public GridColumn FocusedColumn {
			get { return focusedColumn; }
			set {
				focusedColumn = value;
				if(GridControl != null) GridControl.Invalidate();
			}
		}
		#region events
		public event GridMenuItemClickEventHandler GridMenuItemClick {
			add { Events.AddHandler(gridMenuItemClick, value); }
			remove { Events.RemoveHandler(gridMenuItemClick, value); }
		}
		public event MasterRowCanExpandEventHandler MasterRowExpanding {
			add { Events.AddHandler(masterRowExpanding, value); }
			remove { Events.RemoveHandler(masterRowExpanding, value); }
		}
		public event MasterRowCanExpandEventHandler MasterRowCollapsing {
			add { Events.AddHandler(masterRowCollapsing, value); }
			remove { Events.RemoveHandler(masterRowCollapsing, value); }
		}
		public event EventHandler TopRowChanged {
			add { Events.AddHandler(topRowChanged, value); }
			remove { Events.RemoveHandler(topRowChanged, value); }
		}
		public event EventHandler LeftCoordChanged {
			add { Events.AddHandler(leftCoordChanged, value); }
			remove { Events.RemoveHandler(leftCoordChanged, value); }
		}
		internal void RaiseGridMenuItemClick(GridMenuItemClickEventArgs e) {
			// The delegate is read from Events at call time, so handlers added up to that moment
			// are called.
			GridMenuItemClickEventHandler handler = (GridMenuItemClickEventHandler)Events[gridMenuItemClick];
			if(handler != null) handler(this, e);
		}
		void RaiseEvent(object key) {
			EventHandler handler = (EventHandler)Events[key];
			if(handler != null) handler(this, EventArgs.Empty);
		}
		#endregion
		#region layout
		/// <summary>
		/// Runs up to two passes, because showing or hiding a scroll bar changes the area that
		/// CalcRects measures; if the bars change again in the second pass, no third pass follows.
		/// </summary>
		protected override void CalcLayout() {
			// ViewInfo.ClientSize is the size stored by the previous CalcRects, so a resize forces
			// the top row to be checked again.
			if(ViewInfo.ClientSize != GridControl.ClientSize) requireCheckTopRowIndex = true;
			for(int pass = 0; pass < 2; pass++) {
				ViewInfo.CalcRects();
				// The clamp happens inside the pass because CalcMaxTopRowIndex depends on the Rows
				// rectangle that CalcRects just computed.
				if(requireCheckTopRowIndex) topRowIndex = CheckTopRowIndex(topRowIndex);
				ViewInfo.CalcRows();
				if(!ViewInfo.CalcScrollBars()) break;
			}
			requireCheckTopRowIndex = false;
		}
		protected internal override void Draw(Graphics g) {
			// CheckLoaded is called before the painter reads any state.
			CheckLoaded();
			painter.Draw(g);
		}
		/// <summary>
		/// The sum of the visible columns' widths, for example 80 + 120 + 100 = 300; 0 when no
		/// column is visible.
		/// </summary>
		public int CalcHScrollRange() {
			int range = 0;
			foreach(GridColumn column in VisibleColumns) range += column.Width;
			return range;
		}
		protected void DoLeftCoordChanged() {
			RaiseEvent(leftCoordChanged);
			LayoutChanged();
		}
		/// <summary>
		/// The index is stored without clamping, so callers must pass a valid index or set
		/// requireCheckTopRowIndex.
		/// </summary>
		protected void InternalSetTopRowIndex(int newTopRowIndex) {
			topRowIndex = newTopRowIndex;
			RaiseEvent(topRowChanged);
			LayoutChanged();
		}
		/// <summary>
		/// Keeps the last page full: the top row is never past the first row of the last page.
		/// </summary>
		protected int CheckTopRowIndex(int newTopRowIndex) {
			// With a maximum of 40, a request for 55 gives 40 and a request for -3 gives 0.
			return Math.Max(0, Math.Min(newTopRowIndex, ViewInfo.CalcMaxTopRowIndex()));
		}
		protected internal override void OnScroll(bool horizontal, int value) {
			// CalcScrollBars raises IsUpdatingScrollBars while it writes the bars' values, so
			// layout's own writes are not fed back into LeftCoord or TopRowIndex.
			if(ViewInfo.IsUpdatingScrollBars) return;
			if(horizontal) LeftCoord = value;
			else TopRowIndex = value;
		}
		void OnViewStyles_Changed(object sender, EventArgs e) {
			LayoutChanged();
		}
		#endregion
		#region groups
		public override void RefreshData() {
			// A refresh can change the row count, so the top row is checked again at the next
			// layout.
			requireCheckTopRowIndex = true;
			base.RefreshData();
			// Summaries are recalculated after the data controller has refreshed.
			SynchronizeSummary();
		}
		public bool IsGroupRow(int rowHandle) { return DataController.IsGroupRow(rowHandle); }
		public bool GetRowExpanded(int rowHandle) { return DataController.IsRowExpanded(rowHandle); }
		/// <summary>
		/// Expanding or collapsing changes the visible rows, so the top row is checked again.
		/// </summary>
		public void SetRowExpanded(int rowHandle, bool expanded) {
			DataController.ChangeExpanded(rowHandle, expanded);
			OnRowsChanged();
		}
		public void ExpandAllGroups() {
			DataController.ExpandAll();
			OnRowsChanged();
		}
		public void CollapseAllGroups() {
			DataController.CollapseAll();
			OnRowsChanged();
		}
		public void ClearGrouping() {
			// SortInfo is also the list of grouped columns that GetGroupRowDisplayText indexes by
			// level.
			SortInfo.Clear();
		}
		void OnRowsChanged() {
			requireCheckTopRowIndex = true;
			LayoutChanged();
		}
		/// <summary>
		/// GroupFormat with {0} the column caption, {1} the group value and {2} the group summary text.
		/// </summary>
		public string GetGroupRowDisplayText(int rowHandle) {
			// A row's group level indexes SortInfo, so a level-0 group row uses the first grouped
			// column.
			GridColumn column = SortInfo[DataController.GetRowLevel(rowHandle)];
			// Caption "Country", value "France" and text "(Count=3)" give "Country: France
			// (Count=3)"; with no summary text the lookup returns null, which formats as empty,
			// and Trim removes the trailing space.
			return string.Format(GroupFormat.Replace("[#image]", ""), column.Caption, DataController.GetGroupRowValue(rowHandle), groupSummaryTexts[rowHandle]).Trim();
		}
		protected internal void SynchronizeSummary() {
			// While locked, nothing is recalculated and no layout is requested.
			if(lockSummary > 0) return;
			groupSummaryTexts.Clear();
			// Group rows have negative handles from -1 down to -GroupRowCount, for example -1, -2
			// and -3 for three groups; with no groups the loop does not run.
			for(int rowHandle = -1; rowHandle >= -DataController.GroupRowCount; rowHandle--) {
				string text = "";
				foreach(GridSummaryItem item in GroupSummary)
					text += " " + item.GetDisplayText(DataController.CalcSummary(rowHandle, item.FieldName, item.SummaryType));
				// Only groups with at least one item get an entry, and the items are joined by
				// spaces, for example "(Count=3 Sum Price=40)".
				if(text.Length > 0) groupSummaryTexts[rowHandle] = "(" + text.Trim() + ")";
			}
			foreach(GridSummaryItem item in TotalSummary)
				item.summaryValue = DataController.CalcSummary(InvalidRowHandle, item.FieldName, item.SummaryType);
			LayoutChanged();
		}
		#endregion
		#region master-detail
		public bool AllowMasterDetail { get { return OptionsDetail.EnableMasterViewMode; } }
		public bool IsMasterRow(int rowHandle) {
			// All relations are counted here (onlyPredefined is false), so any relation makes a
			// non-group row a master row.
			return AllowMasterDetail && !IsGroupRow(rowHandle) && GetDetailInfo(rowHandle, false) != null;
		}
		public bool IsMasterRowEmptyEx(int rowHandle, int relationIndex) {
			IList list = DataController.GetDetailList(rowHandle, relationIndex);
			// A null list is treated the same as an empty one.
			return list == null || list.Count == 0;
		}
		/// <summary>
		/// The row's relations (the list's for InvalidRowHandle); with onlyPredefined and
		/// ShowOnlyPredefinedDetails, only those the GridControl has a predefined detail for.
		/// </summary>
		public GridDetailInfo[] GetDetailInfo(int rowHandle, bool onlyPredefined) {
			// InvalidRowHandle is allowed and asks about the list itself; any other handle whose
			// row cannot be found gives null.
			if(rowHandle != InvalidRowHandle && DataController.GetRow(rowHandle) == null) return null;
			ArrayList res = new ArrayList();
			for(int i = 0; i < DataController.GetRelationCount(); i++) {
				string name = DataController.GetRelationName(i);
				// A relation is skipped only when the caller asks for predefined details, the grid
				// is restricted to them, and the name is not among them.
				if(onlyPredefined && GridControl.ShowOnlyPredefinedDetails && !GridControl.PredefinedDetailNames.Contains(name)) continue;
				res.Add(new GridDetailInfo(i, name));
			}
			// Returns null rather than an empty array, and IsMasterRow relies on null meaning no
			// relations.
			return res.Count == 0 ? null : (GridDetailInfo[])res.ToArray(typeof(GridDetailInfo));
		}
		public int CalcDefaultRelationIndex(int rowHandle) {
			// An out-of-range DefaultRelationIndex falls back to 0; for example, 2 with two
			// relations gives 0.
			return DefaultRelationIndex < DataController.GetRelationCount() ? DefaultRelationIndex : 0;
		}
		public bool GetMasterRowExpanded(int rowHandle) { return expandedMasterRows.Contains(rowHandle); }
		public bool GetMasterRowExpandedEx(int rowHandle, int relationIndex) {
			// object.Equals compares the boxed ints by value; a missing key reads as null, which
			// gives false.
			return object.Equals(expandedMasterRows[rowHandle], relationIndex);
		}
		public IList GetExpandedDetailList(int rowHandle) {
			object relationIndex = expandedMasterRows[rowHandle];
			return relationIndex == null ? null : DataController.GetDetailList(rowHandle, (int)relationIndex);
		}
		public void SetMasterRowExpanded(int rowHandle, bool expand) {
			object relationIndex = expandedMasterRows[rowHandle];
			// Expanding always uses the default relation; collapsing uses the relation currently
			// recorded, or the default when none is recorded.
			SetMasterRowExpandedEx(rowHandle, expand || relationIndex == null ? CalcDefaultRelationIndex(rowHandle) : (int)relationIndex, expand);
		}
		public void SetMasterRowExpandedEx(int rowHandle, int relationIndex, bool expand) {
			// The method ends early when the matching CanExpandMasterRowEx or
			// CanCollapseMasterRowEx check refuses.
			if(expand ? !CanExpandMasterRowEx(rowHandle, relationIndex) : !CanCollapseMasterRowEx(rowHandle, relationIndex)) return;
			// A row holds one relation at a time, so expanding with another relation replaces the
			// recorded one.
			if(expand) expandedMasterRows[rowHandle] = relationIndex;
			else expandedMasterRows.Remove(rowHandle);
			OnRowsChanged();
		}
		#endregion
		#region editing and customization
		/// <summary>
		/// Opens an editor over the focused cell.
		/// </summary>
		public void ShowEditor() {
			// Returns silently when the view is not editable, no column is focused, the focused
			// row cannot be found, or an editor is already open.
			if(!OptionsBehavior.Editable || FocusedColumn == null || DataController.GetRow(FocusedRowHandle) == null || IsEditing) return;
			CheckLoaded();
			activeEditor = new BaseEdit();
			activeEditor.EditValue = GetRowCellValue(FocusedRowHandle, FocusedColumn);
			// GetCellBounds returns an empty rectangle when the focused row is not among the rows
			// on screen.
			activeEditor.Bounds = ViewInfo.GetCellBounds(FocusedRowHandle, FocusedColumn);
			GridControl.Controls.Add(activeEditor);
			activeEditor.Focus();
			SetState(GridState.Editing);
		}
		/// <summary>
		/// Writes the editor's value back to the row and closes the editor.
		/// </summary>
		public override void CloseEditor() {
			BaseEdit editor = activeEditor;
			if(editor == null) return;
			// The field is cleared first, so a call made while closing returns at the null check.
			activeEditor = null;
			SetState(GridState.Normal);
			GridControl.Controls.Remove(editor);
			// The value is written to whatever cell is focused at this moment; GridHandler closes
			// the editor before it moves the focus, so this is still the edited cell.
			SetRowCellValue(FocusedRowHandle, FocusedColumn, editor.EditValue);
			editor.Dispose();
		}
		public void ShowCustomization() {
			// Only one form is open at a time; OnCustomizationFormClosed clears the reference so
			// the form can be shown again.
			if(customizationForm != null) return;
			customizationForm = new CustomizationForm(this);
			Rectangle bounds = CustomizationFormBounds;
			if(!bounds.IsEmpty) {
				customizationForm.StartPosition = FormStartPosition.Manual;
				// A saved bounds with zero width or height takes that size from the form; empty
				// bounds leave the form's own start position.
				if(bounds.Width == 0) bounds.Width = customizationForm.Width;
				if(bounds.Height == 0) bounds.Height = customizationForm.Height;
				customizationForm.Bounds = bounds;
			}
			customizationForm.Show(GridControl.FindForm());
		}
		public void HideCustomization() {
			// The reference is cleared only when OnCustomizationFormClosed runs.
			if(customizationForm != null) customizationForm.Close();
		}
		internal void OnCustomizationFormClosed() {
			customizationForm = null;
		}
		#endregion
	}
}
