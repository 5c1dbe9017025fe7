// Stand-in for the maker's menu library: menu items and a popup shown as a ContextMenuStrip.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu {
	/// <summary>
	/// ShowPopup builds a new ContextMenuStrip from Items on each call, puts a separator before
	/// BeginGroup items, and sends strip clicks back to PerformClick, which ignores disabled items.
	/// </summary>
	public class DXMenuItem {
		string caption;
		Image image;
		bool enabled = true, beginGroup;
		object tag;
		public event EventHandler Click;
		public DXMenuItem(string caption, EventHandler click, Image image) {
			this.caption = caption;
			this.image = image;
			Click += click;
		}
		public string Caption { get { return caption; } set { caption = value; } }
		public Image Image { get { return image; } set { image = value; } }
		public bool Enabled { get { return enabled; } set { enabled = value; } }
		public bool BeginGroup { get { return beginGroup; } set { beginGroup = value; } }
		public object Tag { get { return tag; } set { tag = value; } }
		public void PerformClick() {
			if(Enabled && Click != null) Click(this, EventArgs.Empty);
		}
	}
	public class DXPopupMenu {
		ArrayList items = new ArrayList();
		public ArrayList Items { get { return items; } }
		public void ShowPopup(Control control, Point pt) {
			ContextMenuStrip strip = new ContextMenuStrip();
			foreach(DXMenuItem item in Items) {
				if(item.BeginGroup) strip.Items.Add(new ToolStripSeparator());
				ToolStripItem stripItem = strip.Items.Add(item.Caption, item.Image, new EventHandler(OnStripItemClick));
				stripItem.Enabled = item.Enabled;
				stripItem.Tag = item;
			}
			strip.Show(control, pt);
		}
		void OnStripItemClick(object sender, EventArgs e) {
			((DXMenuItem)((ToolStripItem)sender).Tag).PerformClick();
		}
	}
}
