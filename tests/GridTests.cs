/*
 * Builds small grids on real, visible WinForms forms and checks the grid view's behaviour through
 * public calls and simulated mouse input, then asserts on row counts, hit tests, states and stored
 * values. GridTests holds the shared helpers: a five-row sample table that can be padded with
 * extra rows, a Show helper that binds data into a GridView on a shown form, a Mouse helper that
 * feeds events to the view's handler, and header-bounds lookups. Every other test class uses these
 * helpers and builds a fresh form and view for each test. Expected numbers come from the sample
 * data: prices 10, 20, 30, 5 and 7, countries USA, UK and France, so grouping by Country gives
 * three groups sorted as France, UK, USA.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Data.Summary;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Filter;
using DevExpress.XtraGrid.Filter.Parser;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared fixtures and the parser, binding, settings and column-rule tests; the helpers are
/// internal static so the other test classes can call them.
/// </summary>
public class GridTests {
	/// <summary>
	/// Rows 0 to 4 are fixed: row 1 and row 3 are both UK/London, and the prices sum to 72. Each
	/// extra row is Spain with a unique city MadridN and price N, so Table(50) has 55 rows.
	/// </summary>
	internal static DataTable Table(int extraRows) {
		DataTable t = new DataTable();
		t.Columns.Add("Country", typeof(string));
		t.Columns.Add("City", typeof(string));
		t.Columns.Add("Price", typeof(int));
		t.Rows.Add("USA", "NY", 10);
		t.Rows.Add("UK", "London", 20);
		t.Rows.Add("USA", "LA", 30);
		t.Rows.Add("UK", "London", 5);
		t.Rows.Add("France", "Paris", 7);
		for(int i = 0; i < extraRows; i++) t.Rows.Add("Spain", "Madrid" + i, i);
		return t;
	}
	// A view bound to data in a GridControl on a shown form, as a program has it.
	internal static GridView Show(object data, int width = 400, int height = 300) {
		Form form = new Form();
		form.ClientSize = new Size(width, height);
		GridControl grid = new GridControl();
		grid.Dock = DockStyle.Fill;
		form.Controls.Add(grid);
		GridView view = new GridView();
		grid.MainView = view;
		grid.DataSource = data;
		form.Show();
		view.CheckLoaded();
		return view;
	}
	/// <summary>
	/// Builds a single-click event at the point and passes it straight to the view's handler. Any
	/// action other than "down" or "move" is sent as mouse up.
	/// </summary>
	internal static void Mouse(GridView view, string action, Point pt, MouseButtons button = MouseButtons.Left) {
		MouseEventArgs e = new MouseEventArgs(button, 1, pt.X, pt.Y, 0);
		if(action == "down") view.Handler.OnMouseDown(e);
		else if(action == "move") view.Handler.OnMouseMove(e);
		else view.Handler.OnMouseUp(e);
	}
	internal static Point Center(Rectangle r) { return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }
	/// <summary>
	/// The index counts header cells in the order they are shown, so once Country is grouped, index
	/// 0 is City.
	/// </summary>
	internal static Rectangle HeaderBounds(GridView view, int index) { return ((GridColumnInfo)view.ViewInfo.ColumnsInfo[index]).Bounds; }

	[Fact]
	public void ParserReadsComparisonsJoinedByAndOrNot() {
		// With AND, ExpressionsOperator is true. The property keeps its brackets, and the quotes
		// around a string constant are removed.
		Parser p = new Parser("[Price] >= 10 AND [Name] = 'abc'");
		Assert.Equal(2, p.ExpressionsCount);
		Assert.True(p.ExpressionsOperator);
		Assert.Equal("[Price]", p.First.Property);
		Assert.Equal(ExpressionOperators.GreaterOrEqual, p.First.ExpressionOperator);
		Assert.Equal("10", p.First.Constant);
		Assert.Equal(ExpressionOperators.Equals, p.Second.ExpressionOperator);
		Assert.Equal("abc", p.Second.Constant);
		p = new Parser("[A] < 1 OR [B] LIKE 'x%'");
		Assert.False(p.ExpressionsOperator);
		Assert.Equal(ExpressionOperators.Like, p.Second.ExpressionOperator);
		// A leading NOT turns an equals comparison into NotEquals.
		p = new Parser("NOT [A] = 1");
		Assert.Equal(ExpressionOperators.NotEquals, p.First.ExpressionOperator);
		// Text with no bracketed field gives no expressions, and First stays null.
		p = new Parser("abc");
		Assert.Equal(0, p.ExpressionsCount);
		Assert.Null(p.First);
		ExpressionParser ex = null;
		p.CreateExpression(ref ex, "abc");
		Assert.Null(ex);
		// CreateExpression writes through the ref argument: on success Property holds the bare
		// name without brackets. After the "x" call the assertion still finds Price, so that text
		// did not replace ex.
		p.CreateExpression(ref ex, "[Price] >= 10");
		p.CreateExpression(ref ex, "x");
		Assert.Equal("Price", ex.Property);
		// An unbracketed field still gives an expression, but with an empty Property.
		p.CreateExpression(ref ex, "Price 10");
		Assert.Equal("", ex.Property);
	}
	[Fact]
	public void FilterItemShowsItsTextInAList() {
		ListBox list = new ListBox();
		// GetItemText must return the item's text rather than its type name; the value travels
		// with the item.
		list.Items.Add(new FilterItem("Ten", 10));
		Assert.Equal("Ten", list.GetItemText(list.Items[0]));
		Assert.Equal(10, ((FilterItem)list.Items[0]).Value);
	}
	[Fact]
	public void BindingCreatesColumnsAndReadsRows() {
		GridView view = Show(Table(0));
		// Columns follow the table's column order, and the caption of City defaults to its field
		// name.
		Assert.Equal(new string[] { "Country", "City", "Price" }, new string[] { view.Columns[0].FieldName, view.Columns[1].Caption, view.Columns[2].FieldName });
		Assert.Equal(5, view.RowCount);
		Assert.Equal(30, view.GetRowCellValue(2, view.Columns["Price"]));
		// A plain array binds too: the properties of Point become columns, so Y of the only row
		// reads 4.
		view = Show(new Point[] { new Point(3, 4) });
		Assert.Equal(4, view.GetRowCellValue(0, view.Columns["Y"]));
	}
	[Fact]
	public void SettingsAreClampedAndRelayoutAfterEndUpdate() {
		GridView view = Show(Table(0));
		// GroupRowHeight is capped at 100, and any negative value becomes -1. RowSeparatorHeight
		// runs from 0 to 100.
		view.GroupRowHeight = 150; Assert.Equal(100, view.GroupRowHeight);
		view.GroupRowHeight = -5; Assert.Equal(-1, view.GroupRowHeight);
		view.RowSeparatorHeight = 200; Assert.Equal(100, view.RowSeparatorHeight);
		view.RowSeparatorHeight = -1; Assert.Equal(0, view.RowSeparatorHeight);
		view.PreviewIndent = -7; view.ColumnPanelRowHeight = -9; view.FooterPanelHeight = -3; view.LevelIndent = -4; view.IndicatorWidth = -6;
		Assert.Equal(new int[] { -1, -1, -1, -1, -1 }, new int[] { view.PreviewIndent, view.ColumnPanelRowHeight, view.FooterPanelHeight, view.LevelIndent, view.IndicatorWidth });
		// Each of these settings has its own floor: -1 for the first two, 0 for
		// DefaultRelationIndex, and 1 for the scroll step and line width.
		view.PreviewLineCount = 0; view.BestFitMaxRowCount = -5; view.DefaultRelationIndex = -2; view.HorzScrollStep = 0; view.FixedLineWidth = 0;
		Assert.Equal(new int[] { -1, -1, 0, 1, 1 }, new int[] { view.PreviewLineCount, view.BestFitMaxRowCount, view.DefaultRelationIndex, view.HorzScrollStep, view.FixedLineWidth });
		// Null field names are stored as empty strings, so joining them gives "".
		view.PreviewFieldName = null; view.VertScrollTipFieldName = null;
		Assert.Equal("", view.PreviewFieldName + view.VertScrollTipFieldName);
		// Between BeginUpdate and EndUpdate the new RowHeight is stored but not laid out; ViewInfo
		// picks it up only on EndUpdate.
		view.BeginUpdate();
		view.RowHeight = 40;
		Assert.NotEqual(40, view.ViewInfo.RowHeight);
		view.EndUpdate();
		Assert.Equal(40, view.ViewInfo.RowHeight);
	}
	[Fact]
	public void DragAndResizeFollowTheColumnAndViewOptions() {
		GridView view = Show(Table(0));
		GridColumn country = view.Columns["Country"], city = view.Columns["City"], price = view.Columns["Price"];
		Assert.True(view.CanDragColumn(city));
		// AllowMove on a column blocks dragging that column. AllowColumnMoving on the view blocks
		// dragging for every column.
		city.OptionsColumn.AllowMove = false;
		Assert.False(view.CanDragColumn(city));
		view.OptionsCustomization.AllowColumnMoving = false;
		Assert.False(view.CanDragColumn(price));
		view.OptionsCustomization.AllowColumnMoving = true;
		// Country is now grouped and Price is hidden, so City is the only column left in the
		// header. The test expects City not to be draggable even after AllowMove is restored,
		// while the grouped and hidden columns remain draggable.
		country.GroupIndex = 0;
		price.VisibleIndex = -1;
		Assert.False(view.CanDragColumn(city));
		city.OptionsColumn.AllowMove = true;
		Assert.False(view.CanDragColumn(city));
		Assert.True(view.CanDragColumn(country));
		Assert.True(view.CanDragColumn(price));
		Assert.True(view.CanResizeColumn(city));
		// Resizing has the same two levels: the column's AllowSize and the view's
		// AllowColumnResizing. A null column can never be resized.
		city.OptionsColumn.AllowSize = false;
		Assert.False(view.CanResizeColumn(city));
		view.OptionsCustomization.AllowColumnResizing = false;
		Assert.False(view.CanResizeColumn(price));
		Assert.False(view.CanResizeColumn(null));
	}
}
/// <summary>
/// Tests that group rows by column values and expand or collapse the groups.
/// </summary>
public class GroupingTests {
	[Fact]
	public void GroupingByTwoColumnsGivesGroupRowsInOrder() {
		DataTable table = GridTests.Table(0);
		GridView view = GridTests.Show(table);
		// Giving Country group index 0 pushes City, which already had 0, to 1, so the grid groups
		// by Country and then City. Only Price remains as an ordinary visible column.
		view.Columns["City"].GroupIndex = 0;
		view.Columns["Country"].GroupIndex = 0;
		Assert.Equal(2, view.SortInfo.GroupCount);
		Assert.Equal(1, view.Columns["City"].GroupIndex);
		Assert.Equal(new object[] { view.Columns["Price"] }, view.VisibleColumns.ToArray());
		// Every group starts collapsed, so only the three top Country groups are rows.
		Assert.Equal(3, view.RowCount);
		view.ExpandAllGroups();
		string rows = "";
		// Handles of data rows are indexes into the table; group rows have negative handles. Each
		// group row is written as level:value and each data row as its price.
		for(int i = 0; i < view.RowCount; i++) {
			int handle = view.DataController.GetVisibleRowHandle(i);
			rows += view.IsGroupRow(handle) ? view.DataController.GetRowLevel(handle) + ":" + view.DataController.GetGroupRowValue(handle) + " " : table.Rows[handle]["Price"] + " ";
		}
		Assert.Equal("0:France 1:Paris 7 0:UK 1:London 20 5 0:USA 1:LA 30 1:NY 10 ", rows);
		// After ExpandAll, visible index 3 is the UK group (France, Paris, 7, UK), and it holds
		// the two London rows.
		Assert.Equal(2, view.DataController.GetChildRowCount(view.DataController.GetVisibleRowHandle(3)));
	}
	[Fact]
	public void GroupCommandsChangeTheRows() {
		GridView view = GridTests.Show(GridTests.Table(0));
		view.Columns["Country"].GroupIndex = 0;
		Assert.Equal(3, view.RowCount);
		// Visible index 1 is UK. Expanding it adds its two rows, giving 3 + 2 = 5, and expanding
		// every group gives 3 + 5 = 8.
		view.SetRowExpanded(view.DataController.GetVisibleRowHandle(1), true);
		Assert.Equal(5, view.RowCount);
		view.ExpandAllGroups();
		Assert.Equal(8, view.RowCount);
		view.CollapseAllGroups();
		Assert.Equal(3, view.RowCount);
		// ClearGrouping also puts Country back among the visible columns, first in order.
		view.ClearGrouping();
		Assert.Equal(0, view.SortInfo.GroupCount);
		Assert.Equal(5, view.RowCount);
		Assert.Equal(0, view.Columns["Country"].VisibleIndex);
	}
}
/// <summary>
/// Tests of the computed layout: hit testing, row placement, best fit and scrolling.
/// </summary>
public class LayoutTests {
	[Fact]
	public void HitInfoTellsWhatIsAtAPoint() {
		GridView view = GridTests.Show(GridTests.Table(0));
		// Grouping by Country empties its header slot, so header 0 is City and rows 0 to 2 are the
		// collapsed France, UK and USA groups.
		view.Columns["Country"].GroupIndex = 0;
		GridViewInfo vi = view.ViewInfo;
		Assert.Equal(GridHitTest.GroupPanel, view.CalcHitInfo(vi.ViewRects.GroupPanel.Right - 5, vi.ViewRects.GroupPanel.Y + 5).HitTest);
		GridHitInfo hit = view.CalcHitInfo(GridTests.Center(((GridColumnInfo)vi.GroupPanelColumns[0]).Bounds));
		Assert.Equal(GridHitTest.GroupPanelColumn, hit.HitTest);
		Assert.Same(view.Columns["Country"], hit.Column);
		Rectangle header = GridTests.HeaderBounds(view, 0);
		hit = view.CalcHitInfo(GridTests.Center(header));
		Assert.Equal(GridHitTest.Column, hit.HitTest);
		Assert.Same(view.Columns["City"], hit.Column);
		Assert.Equal(GridHitTest.ColumnEdge, view.CalcHitInfo(header.Right - 2, header.Y + 2).HitTest);
		// Rows[1] is the UK group row. A point near its right end is on the group row itself,
		// while the centre of its button is on the expand button.
		Rectangle row = vi.GetRowBounds(vi.Rows[1]);
		hit = view.CalcHitInfo(row.Right - 5, row.Y + 2);
		Assert.Equal(GridHitTest.GroupRow, hit.HitTest);
		Assert.Equal(vi.Rows[1].RowHandle, hit.RowHandle);
		Assert.Equal(GridHitTest.GroupRowButton, view.CalcHitInfo(GridTests.Center(vi.GetGroupButtonBounds(vi.Rows[1], row))).HitTest);
		// After ExpandAll, Rows[1] is the France data row, whose table index is 4. Header 0's x
		// range puts the hit in its City cell.
		view.ExpandAllGroups();
		row = vi.GetRowBounds(vi.Rows[1]);
		hit = view.CalcHitInfo(header.X + 5, row.Y + 2);
		Assert.Equal(GridHitTest.RowCell, hit.HitTest);
		Assert.Equal(4, hit.RowHandle);
		Assert.Same(view.Columns["City"], hit.Column);
		// A point near the bottom of the 300-pixel-high grid is expected to hit nothing.
		Assert.Equal(GridHitTest.None, view.CalcHitInfo(100, 295).HitTest);
	}
	[Fact]
	public void LayoutKeepsTheRowsOnScreen() {
		GridView view = GridTests.Show(GridTests.Table(0));
		view.RowSeparatorHeight = 2;
		view.Columns["Country"].GroupIndex = 0;
		// Handle -2 is the second group, UK, so the rows become France, UK, row 1, row 3 and USA.
		// Row 1 therefore sits at visible index 2, one level deep.
		view.SetRowExpanded(-2, true);
		GridRowCollection rows = view.ViewInfo.Rows;
		Assert.Equal(5, rows.Count);
		GridRow row = rows.RowByHandle(1);
		Assert.Equal(2, row.VisibleIndex);
		Assert.Equal(1, row.Level);
		// A row's total height includes the 2-pixel separator set above.
		Assert.Equal(view.ViewInfo.RowHeight + 2, row.TotalHeight);
		Assert.Equal("UK", rows[1].RowKey);
		// Row 0 (USA/NY) is inside a collapsed group, so it has no laid-out row.
		Assert.Null(rows.RowByHandle(0));
	}
	[Fact]
	public void BestFitWidensToTheTextsWithinTheRules() {
		DataTable table = GridTests.Table(0);
		// Row 4 gets a very long City value, which best fit must widen City to show.
		table.Rows[4]["City"] = "A city with a very long name indeed";
		GridView view = GridTests.Show(table);
		view.OptionsView.ColumnAutoWidth = false;
		// Price can't go below its MinWidth of 150. Country can't be sized, so it keeps its
		// 75-pixel width.
		view.Columns["Price"].MinWidth = 150;
		view.Columns["Country"].OptionsColumn.AllowSize = false;
		view.BestFitColumns();
		Assert.True(view.Columns["City"].Width > 150);
		Assert.Equal(150, view.Columns["Price"].Width);
		Assert.Equal(75, view.Columns["Country"].Width);
		// Best fit now measures only the first two rows, so the long city in row 4 is ignored and
		// City ends up narrower than 100.
		view.BestFitMaxRowCount = 2;
		view.BestFitColumns();
		Assert.True(view.Columns["City"].Width < 100);
	}
	[Fact]
	public void ScrollingIsClampedAndRaisesEvents() {
		// 55 rows in a 200x200 grid need scrolling in both directions once auto width is off.
		GridView view = GridTests.Show(GridTests.Table(50), 200, 200);
		view.OptionsView.ColumnAutoWidth = false;
		int top = 0, left = 0;
		view.TopRowChanged += delegate { top++; };
		view.LeftCoordChanged += delegate { left++; };
		// LeftCoord is clamped to the scroll range minus the visible panel width, and the
		// horizontal scroll bar (Controls[0]) follows it.
		view.LeftCoord = 10000;
		Assert.Equal(view.CalcHScrollRange() - view.ViewInfo.ViewRects.ColumnPanelWidth, view.LeftCoord);
		Assert.Equal(view.LeftCoord, ((ScrollBar)view.GridControl.Controls[0]).Value);
		view.LeftCoord = -5;
		Assert.Equal(0, view.LeftCoord);
		// TopRowIndex is clamped so that the last rows still fill the view: the laid-out rows plus
		// the top index equal the row count of 55.
		view.TopRowIndex = 1000;
		int last = view.TopRowIndex;
		Assert.True(last > 40 && last < 55);
		Assert.Equal(view.RowCount, view.ViewInfo.Rows.Count + last);
		view.TopRowIndex = -3;
		Assert.Equal(0, view.TopRowIndex);
		((ScrollBar)view.GridControl.Controls[1]).Value = 5;
		Assert.Equal(5, view.TopRowIndex);
		Assert.Equal(3, top);
		Assert.Equal(2, left);
	}
	[Fact]
	public void ScrollBarsFollowTheirSettings() {
		GridView view = GridTests.Show(GridTests.Table(50), 200, 200);
		// 55 rows overflow 200 pixels, so only the vertical bar is visible by default; five rows
		// in a 300-pixel grid need none.
		Assert.True(view.ViewInfo.VScrollVisible);
		Assert.False(view.ViewInfo.HScrollVisible);
		view.VertScrollVisibility = ScrollVisibility.Never;
		view.HorzScrollVisibility = ScrollVisibility.Always;
		Assert.False(view.ViewInfo.VScrollVisible);
		Assert.True(view.ViewInfo.HScrollVisible);
		view = GridTests.Show(GridTests.Table(0));
		Assert.False(view.ViewInfo.VScrollVisible);
	}
}
/// <summary>
/// Tests driven by mouse input and by menus, editing and the customization form.
/// </summary>
public class MouseTests {
	[Fact]
	public void MouseSequencesSetTheStates() {
		GridView view = GridTests.Show(GridTests.Table(0));
		GridColumn city = view.Columns["City"];
		view.OptionsView.ColumnAutoWidth = false;
		// Header 1 is City, because nothing is grouped yet.
		Rectangle header = GridTests.HeaderBounds(view, 1);
		GridTests.Mouse(view, "down", GridTests.Center(header));
		Assert.Equal(GridState.ColumnDown, view.State);
		Assert.Same(city, view.PressedColumn);
		GridTests.Mouse(view, "up", GridTests.Center(header));
		Assert.True(view.IsDefaultState);
		Assert.Null(view.PressedColumn);
		// Pressing 1 pixel inside the right edge starts sizing. Moving 40 pixels right takes City
		// from its 75-pixel width to 75 + 40 = 115, and moving to x 0 stops at MinWidth.
		GridTests.Mouse(view, "down", new Point(header.Right - 1, header.Y + 2));
		Assert.True(view.IsSizingState);
		GridTests.Mouse(view, "move", new Point(header.Right + 39, header.Y + 2));
		Assert.Equal(115, city.Width);
		GridTests.Mouse(view, "move", new Point(0, header.Y + 2));
		Assert.Equal(city.MinWidth, city.Width);
		GridTests.Mouse(view, "up", Point.Empty);
		header = GridTests.HeaderBounds(view, 1);
		GridTests.Mouse(view, "down", GridTests.Center(header));
		// A 30-pixel move with the button held turns the press into a drag. Releasing at (100, 10)
		// over the group panel groups by City.
		GridTests.Mouse(view, "move", new Point(header.X + 30, header.Y));
		Assert.True(view.IsDraggingState);
		GridTests.Mouse(view, "up", new Point(100, 10));
		Assert.Equal(0, city.GroupIndex);
		Assert.True(view.IsDefaultState);
		// Dragging City from the group panel back onto header 0 ungroups it and makes it the first
		// visible column.
		GridTests.Mouse(view, "down", GridTests.Center(((GridColumnInfo)view.ViewInfo.GroupPanelColumns[0]).Bounds));
		GridTests.Mouse(view, "move", new Point(50, 60));
		GridTests.Mouse(view, "up", GridTests.Center(GridTests.HeaderBounds(view, 0)));
		Assert.Equal(-1, city.GroupIndex);
		Assert.Equal(0, city.VisibleIndex);
	}
	[Fact]
	public void GroupPanelMenuRunsItsCommands() {
		GridView view = GridTests.Show(GridTests.Table(0));
		GridViewGroupPanelMenu menu = new GridViewGroupPanelMenu(view);
		menu.Show(new Point(10, 10));
		// With no grouping, all three items are disabled, and the third item starts a new group
		// after a separator.
		Assert.Equal(3, menu.Items.Count);
		foreach(DXMenuItem item in menu.Items) Assert.False(item.Enabled);
		Assert.True(((DXMenuItem)menu.Items[2]).BeginGroup);
		view.Columns["Country"].GroupIndex = 0;
		menu.Show(new Point(10, 10));
		Assert.Equal("Full Expand", ((DXMenuItem)menu.Items[0]).Caption);
		((DXMenuItem)menu.Items[0]).PerformClick();
		Assert.Equal(8, view.RowCount);
		((DXMenuItem)menu.Items[1]).PerformClick();
		Assert.Equal(3, view.RowCount);
		// Marking the click as handled for the group menu stops the third item's command, so the
		// grouping stays. Once the handler is removed, the same click clears it.
		GridMenuItemClickEventHandler handler = delegate(object sender, GridMenuItemClickEventArgs e) { e.Handled = e.MenuType == GridMenuType.Group; };
		view.GridMenuItemClick += handler;
		((DXMenuItem)menu.Items[2]).PerformClick();
		Assert.Equal(1, view.SortInfo.GroupCount);
		view.GridMenuItemClick -= handler;
		((DXMenuItem)menu.Items[2]).PerformClick();
		Assert.Equal(0, view.SortInfo.GroupCount);
	}
	[Fact]
	public void EditingWritesTheValueBack() {
		DataTable table = GridTests.Table(0);
		GridView view = GridTests.Show(table);
		Rectangle cell = view.ViewInfo.GetCellBounds(1, view.Columns["Price"]);
		// The first press on a cell only selects it; a second press on the same cell opens the
		// editor.
		GridTests.Mouse(view, "down", GridTests.Center(cell));
		Assert.False(view.IsEditing);
		GridTests.Mouse(view, "down", GridTests.Center(cell));
		Assert.True(view.IsEditing);
		// The editor holds the value as text. Closing it writes "99" back to the table as the int
		// 99, then drops the editor and returns to the default state.
		Assert.Equal("20", view.EditingValue);
		view.EditingValue = "99";
		view.CloseEditor();
		Assert.Equal(99, table.Rows[1]["Price"]);
		Assert.Null(view.ActiveEditor);
		Assert.True(view.IsDefaultState);
	}
	[Fact]
	public void CustomizationFormListsHiddenColumnsAndTakesBounds() {
		GridView view = GridTests.Show(GridTests.Table(0));
		// Only the hidden City column is listed in the customization form.
		view.Columns["City"].VisibleIndex = -1;
		view.ShowCustomization();
		Assert.Single(((ListBox)view.CustomizationForm.Controls[0]).Items);
		Size size = view.CustomizationForm.Size;
		// The width given in the bounds is not applied: the property reads back width 0 and the
		// form keeps its own width, while the location and height are used.
		view.CustomizationFormBounds = new Rectangle(20, 30, 150, 300);
		Assert.Equal(new Rectangle(20, 30, 0, 300), view.CustomizationFormBounds);
		Assert.Equal(new Rectangle(20, 30, size.Width, 300), view.CustomizationForm.Bounds);
		view.HideCustomization();
		// Hiding the form also clears the reference to it.
		Assert.Null(view.CustomizationForm);
	}
}
public class MasterDetailTests {
	/// <summary>
	/// Customer 1 has two orders and customer 2 has none. The relation is named "Orders", and it is
	/// what the master rows expand into.
	/// </summary>
	static GridView ShowMaster() {
		DataSet data = new DataSet();
		DataTable customers = data.Tables.Add("Customers"), orders = data.Tables.Add("Orders");
		customers.Columns.Add("Id", typeof(int));
		customers.Rows.Add(1);
		customers.Rows.Add(2);
		orders.Columns.Add("CustomerId", typeof(int));
		orders.Rows.Add(1);
		orders.Rows.Add(1);
		data.Relations.Add("Orders", customers.Columns["Id"], orders.Columns["CustomerId"]);
		return GridTests.Show(customers);
	}
	[Fact]
	public void MasterRowsExpandByTheRules() {
		GridView view = ShowMaster();
		Assert.True(view.IsShowDetailButtons);
		// A row whose detail list is empty can't be expanded unless AllowExpandEmptyDetails is on.
		Assert.True(view.CanExpandMasterRow(0));
		Assert.False(view.CanExpandMasterRow(1));
		view.OptionsDetail.AllowExpandEmptyDetails = true;
		Assert.True(view.CanExpandMasterRow(1));
		// ShowOnlyPredefinedDetails allows only the relation names listed in
		// PredefinedDetailNames.
		view.GridControl.ShowOnlyPredefinedDetails = true;
		Assert.False(view.CanExpandMasterRow(0));
		view.GridControl.PredefinedDetailNames.Add("Orders");
		Assert.True(view.CanExpandMasterRow(0));
		// The MasterRowExpanding handler can veto a single row, here row 0. EnableMasterViewMode
		// off blocks all rows.
		view.MasterRowExpanding += delegate(object sender, MasterRowCanExpandEventArgs e) { e.Allow = e.RowHandle != 0; };
		Assert.False(view.CanExpandMasterRow(0));
		Assert.True(view.CanExpandMasterRow(1));
		view.OptionsDetail.EnableMasterViewMode = false;
		Assert.False(view.CanExpandMasterRow(1));
	}
	[Fact]
	public void SetMasterRowExpandedAsksTheHandlers() {
		GridView view = ShowMaster();
		int height = view.ViewInfo.Rows[0].TotalHeight;
		// Clicking row 0's detail button expands relation 0, which adds three row heights to that
		// row's total height.
		GridTests.Mouse(view, "down", GridTests.Center(view.ViewInfo.GetDetailButtonBounds(view.ViewInfo.GetRowBounds(view.ViewInfo.Rows[0]))));
		Assert.True(view.GetMasterRowExpandedEx(0, 0));
		Assert.Equal(height + 3 * view.ViewInfo.RowHeight, view.ViewInfo.Rows[0].TotalHeight);
		bool allow = false;
		// While the collapsing handler sets Allow to false, the row stays expanded.
		view.MasterRowCollapsing += delegate(object sender, MasterRowCanExpandEventArgs e) { e.Allow = allow; };
		view.SetMasterRowExpanded(0, false);
		Assert.True(view.GetMasterRowExpanded(0));
		allow = true;
		view.SetMasterRowExpanded(0, false);
		Assert.False(view.GetMasterRowExpanded(0));
		// Row 1 has no orders, so the request to expand it is refused.
		view.SetMasterRowExpanded(1, true);
		Assert.False(view.GetMasterRowExpanded(1));
	}
	[Fact]
	public void GroupRowsShowTheirSummaries() {
		GridView view = GridTests.Show(GridTests.Table(0));
		view.Columns["Country"].GroupIndex = 0;
		view.GroupSummary.Add(SummaryItemType.Count, "Price");
		view.GroupSummary.Add(SummaryItemType.Sum, "Price");
		// UK's group holds prices 20 and 5, so Count=2 and Sum=25. The default format shows the
		// column caption, the value and the summaries.
		Assert.Equal("Country: UK (Count=2 Sum Price=25)", view.GetGroupRowDisplayText(view.DataController.GetVisibleRowHandle(1)));
		// With "{1}" only the group value is shown.
		view.GroupFormat = "{1}";
		Assert.Equal("UK", view.GetGroupRowDisplayText(view.DataController.GetVisibleRowHandle(1)));
	}
	[Fact]
	public void TotalSummaryFollowsTheData() {
		DataTable table = GridTests.Table(0);
		GridView view = GridTests.Show(table);
		// A summary added during an update has no value yet. After CancelUpdate and one more Add,
		// both summaries hold values.
		view.TotalSummary.BeginUpdate();
		GridSummaryItem max = view.TotalSummary.Add(SummaryItemType.Max, "Price");
		Assert.Null(max.SummaryValue);
		view.TotalSummary.CancelUpdate();
		GridSummaryItem sum = view.TotalSummary.Add(SummaryItemType.Sum, "Price");
		// The sum is a decimal (10+20+30+5+7=72), while Max keeps the column's int type. Changing
		// row 0 from 10 to 100 updates both: 162 and 100.
		Assert.Equal(72m, sum.SummaryValue);
		Assert.Equal(30, max.SummaryValue);
		table.Rows[0]["Price"] = 100;
		Assert.Equal(162m, sum.SummaryValue);
		Assert.Equal(100, max.SummaryValue);
	}
}
public class CopyTests {
	[Fact]
	public void AssignCopiesSettingsStylesAndOptionallyEvents() {
		// Three views on 55-row tables: copy takes events in Assign, plain doesn't.
		GridView source = GridTests.Show(GridTests.Table(50), 200, 200), copy = GridTests.Show(GridTests.Table(50), 200, 200), plain = GridTests.Show(GridTests.Table(50), 200, 200);
		int calls = 0;
		source.TopRowChanged += delegate { calls++; };
		source.GroupRowHeight = 30;
		source.OptionsView.ShowGroupPanel = false;
		source.OptionsDetail.AllowExpandEmptyDetails = true;
		source.ViewStyles["Row"].BackColor = Color.Red;
		source.Columns["Price"].Caption = "Cost";
		source.Columns["City"].GroupIndex = 0;
		copy.Assign(source, true);
		plain.Assign(source, false);
		Assert.Equal(30, plain.GroupRowHeight);
		Assert.False(plain.OptionsView.ShowGroupPanel);
		Assert.True(plain.OptionsDetail.AllowExpandEmptyDetails);
		Assert.Equal("Cost", plain.Columns["Price"].Caption);
		Assert.Equal(0, plain.Columns["City"].GroupIndex);
		// Styles are copied by value: changing plain's Row colour leaves the source red.
		Assert.Equal(Color.Red, plain.ViewStyles["Row"].BackColor);
		plain.ViewStyles["Row"].BackColor = Color.Blue;
		Assert.Equal(Color.Red, source.ViewStyles["Row"].BackColor);
		// Only copy received the TopRowChanged handler, so only its scroll raises the count.
		plain.TopRowIndex = 2;
		Assert.Equal(0, calls);
		copy.TopRowIndex = 2;
		Assert.Equal(1, calls);
	}
	[Fact]
	public void SynchronizeTakesDataAndVisualSettings() {
		GridView source = GridTests.Show(GridTests.Table(0)), target = GridTests.Show(GridTests.Table(0));
		source.Columns["Country"].GroupIndex = 0;
		source.Columns["Price"].VisibleIndex = 0;
		source.Columns["City"].Width = 120;
		source.OptionsView.ShowGroupPanel = false;
		source.RowHeight = 30;
		// SynchronizeData takes grouping, giving 3 group rows, but leaves view options such as
		// ShowGroupPanel alone.
		target.SynchronizeData(source);
		Assert.Equal(0, target.Columns["Country"].GroupIndex);
		Assert.Equal(3, target.RowCount);
		Assert.True(target.OptionsView.ShowGroupPanel);
		// SynchronizeVisual takes the column order, widths, view options and row height.
		target.SynchronizeVisual(source);
		Assert.Equal(0, target.Columns["Price"].VisibleIndex);
		Assert.Equal(120, target.Columns["City"].Width);
		Assert.False(target.OptionsView.ShowGroupPanel);
		Assert.Equal(30, target.RowHeight);
	}
	[Fact]
	public void LayoutIsSavedAndRestored() {
		GridView view = GridTests.Show(GridTests.Table(0));
		string file = Path.GetTempFileName();
		view.GroupRowHeight = 30;
		view.OptionsView.ShowGroupPanel = false;
		view.SaveLayoutToXml(file);
		// CustomizationFormBounds is not written to the saved layout.
		Assert.DoesNotContain("CustomizationFormBounds", File.ReadAllText(file));
		view.GroupRowHeight = 50;
		view.RowHeight = 25;
		view.OptionsView.ShowGroupPanel = true;
		view.OptionsDetail.AllowExpandEmptyDetails = true;
		OptionsLayoutGrid options = new OptionsLayoutGrid();
		// With a fresh OptionsLayoutGrid, only the view's own values are restored: GroupRowHeight
		// 30 and RowHeight -1, its value when saved. The option groups keep their changed values.
		// A restore without options brings those back too.
		view.RestoreLayoutFromXml(file, options);
		Assert.Equal(new int[] { 30, -1 }, new int[] { view.GroupRowHeight, view.RowHeight });
		Assert.True(view.OptionsView.ShowGroupPanel && view.OptionsDetail.AllowExpandEmptyDetails);
		view.RestoreLayoutFromXml(file);
		Assert.False(view.OptionsView.ShowGroupPanel || view.OptionsDetail.AllowExpandEmptyDetails);
		File.Delete(file);
	}
	[Fact]
	public void LegacyFlagsTakeEffectOnlyWhileLoading() {
		GridView view = GridTests.Show(GridTests.Table(0));
		// Outside BeginInit/EndInit, setting the legacy flags changes nothing.
		view.BehaviorOptions = BehaviorOptionsFlags.MultiSelect;
		Assert.True(view.OptionsBehavior.Editable && !view.OptionsSelection.MultiSelect);
		view.GridControl.BeginInit();
		// Applied at EndInit, the flags switch on exactly the options they name and switch off the
		// rest, such as Editable, column moving and auto width. BehaviorOptions then reads back as
		// None.
		view.BehaviorOptions = BehaviorOptionsFlags.MultiSelect | BehaviorOptionsFlags.AllowColumnResizing;
		view.ViewOptions = ViewOptionsFlags.ShowGroupPanel;
		view.GridControl.EndInit();
		Assert.True(view.OptionsSelection.MultiSelect && view.OptionsCustomization.AllowColumnResizing && view.OptionsView.ShowGroupPanel);
		Assert.False(view.OptionsBehavior.Editable || view.OptionsCustomization.AllowColumnMoving || view.OptionsView.ColumnAutoWidth);
		Assert.Equal(BehaviorOptionsFlags.None, view.BehaviorOptions);
	}
}
