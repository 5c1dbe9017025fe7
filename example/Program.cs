using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data.Summary;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

static class Program {
	[STAThread]
	static void Main() {
		DataSet data = new DataSet();
		DataTable customers = data.Tables.Add("Customers");
		customers.Columns.Add("Id", typeof(int));
		customers.Columns.Add("Name", typeof(string));
		customers.Columns.Add("Country", typeof(string));
		customers.Rows.Add(1, "Alfreds", "Germany");
		customers.Rows.Add(2, "Bon app'", "France");
		customers.Rows.Add(3, "Blauer See", "Germany");
		customers.Rows.Add(4, "Around the Horn", "UK");
		customers.Rows.Add(5, "Folies gourmandes", "France");
		DataTable orders = data.Tables.Add("Orders");
		orders.Columns.Add("CustomerId", typeof(int));
		orders.Columns.Add("Product", typeof(string));
		orders.Columns.Add("Amount", typeof(decimal));
		orders.Rows.Add(1, "Chai", 180m);
		orders.Rows.Add(1, "Tofu", 93m);
		orders.Rows.Add(2, "Ikura", 310m);
		orders.Rows.Add(4, "Konbu", 60m);
		data.Relations.Add("Orders", customers.Columns["Id"], orders.Columns["CustomerId"]);

		Form form = new Form();
		form.Text = "Grid example";
		form.Size = new Size(640, 420);
		GridControl grid = new GridControl();
		grid.Dock = DockStyle.Fill;
		GridView view = new GridView();
		grid.MainView = view;
		grid.DataMember = "Customers";
		grid.DataSource = data;
		view.Columns["Country"].GroupIndex = 0;
		view.GroupSummary.Add(SummaryItemType.Count, "Name");
		view.ExpandAllGroups();
		form.Controls.Add(grid);
		Application.Run(form);
	}
}
