using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.Customization {
	/// <summary>
	/// Lists the view's hidden columns; a double click on one shows it again.
	/// </summary>
	public class CustomizationForm : Form {
		GridView view;
		ListBox list = new ListBox();
		public CustomizationForm(GridView view) {
			this.view = view;
			Text = "Customization";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			Size = new Size(200, 250);
			list.Dock = DockStyle.Fill;
			list.DisplayMember = "Caption";
			list.DoubleClick += new EventHandler(OnListDoubleClick);
			Controls.Add(list);
			Populate();
		}
		void Populate() {
			list.Items.Clear();
			foreach(GridColumn column in view.Columns)
				if(column.VisibleIndex < 0 && column.GroupIndex < 0) list.Items.Add(column);
		}
		void OnListDoubleClick(object sender, EventArgs e) {
			GridColumn column = list.SelectedItem as GridColumn;
			if(column == null) return;
			column.VisibleIndex = view.VisibleColumns.Count;
			Populate();
		}
		protected override void OnFormClosed(FormClosedEventArgs e) {
			base.OnFormClosed(e);
			view.OnCustomizationFormClosed();
		}
	}
}
