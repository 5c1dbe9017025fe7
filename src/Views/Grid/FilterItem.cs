/*
 * Pairs a display text with the filter value it stands for; ToString returns Text, so a list of
 * FilterItem objects shows the text while Value carries the data.
 */
namespace DevExpress.XtraGrid.Views.Grid {
	using System.ComponentModel;
	using System.Windows.Forms;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Filter;
	using DevExpress.XtraGrid.Filter.Parser;
	using DevExpress.XtraGrid.Localization;
	using DevExpress.XtraGrid.Menu;
	using DevExpress.XtraEditors;
	using DevExpress.Utils.Controls;
	using DevExpress.Data.Access;
	[DataPrimitive]
	public class FilterItem  {
		public string Text;
		private object val;
		public FilterItem(string text, object val) {
			this.val = val;
			Text = text;
		}
		/// <summary>
		/// Value is fixed by the constructor, while Text is a public field that can change.
		/// </summary>
		[
		Description("Gets the filter value represented by the current filter item.")
		]
		public object Value { get { return val; }}
		public override string ToString() {
			return Text;
		}
	}
}
