using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

public class GridTests {
	[Fact]
	public void Smoke() {
		DataTable t = new DataTable();
		t.Columns.Add("Name", typeof(string));
		t.Columns.Add("Price", typeof(int));
		t.Rows.Add("a", 1); t.Rows.Add("b", 2); t.Rows.Add("a", 3);
		Form f = new Form(); f.Size = new Size(400, 300);
		GridControl g = new GridControl(); g.Dock = DockStyle.Fill; f.Controls.Add(g);
		GridView v = new GridView(); g.MainView = v; g.DataSource = t;
		f.Show();
		Assert.Equal(2, v.Columns.Count);
		Assert.Equal(3, v.RowCount);
		v.Columns["Name"].GroupIndex = 0;
		Assert.Equal(2, v.RowCount);
		v.ExpandAllGroups();
		Assert.Equal(5, v.RowCount);
		Console.WriteLine(v.GetGroupRowDisplayText(-1));
		Bitmap b = new Bitmap(400, 300); f.DrawToBitmap(b, new Rectangle(0,0,400,300)); b.Save("/tmp/shot.png");
		f.Close();
	}
}
