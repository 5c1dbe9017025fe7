// Stand-in for the maker's view style collection: named styles with a back and a fore colour.
using System;
using System.Collections;
using System.Drawing;

namespace DevExpress.Utils {
	/// <summary>
	/// The indexer creates missing styles, the colour setters raise the owner's Changed event, and
	/// Clone copies the colours into new styles.
	/// </summary>
	public class ViewStyle {
		ViewStyles owner;
		internal Color backColor = Color.Empty, foreColor = Color.Empty;
		internal ViewStyle(ViewStyles owner) { this.owner = owner; }
		public Color BackColor {
			get { return backColor; }
			set { backColor = value; owner.OnChanged(); }
		}
		public Color ForeColor {
			get { return foreColor; }
			set { foreColor = value; owner.OnChanged(); }
		}
	}
	public class ViewStyles : ICloneable {
		Hashtable styles = new Hashtable();
		public event EventHandler Changed;
		public ViewStyle this[string name] {
			get {
				if(styles[name] == null) styles[name] = new ViewStyle(this);
				return (ViewStyle)styles[name];
			}
		}
		internal void OnChanged() {
			if(Changed != null) Changed(this, EventArgs.Empty);
		}
		public object Clone() {
			ViewStyles res = new ViewStyles();
			foreach(DictionaryEntry e in styles) {
				ViewStyle style = (ViewStyle)e.Value, copy = res[(string)e.Key];
				copy.backColor = style.backColor;
				copy.foreColor = style.foreColor;
			}
			return res;
		}
	}
}
