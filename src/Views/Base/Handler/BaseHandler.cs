using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base.Handler {
	public abstract class BaseHandler {
		public abstract void OnMouseDown(MouseEventArgs e);
		public abstract void OnMouseMove(MouseEventArgs e);
		public abstract void OnMouseUp(MouseEventArgs e);
		public abstract void OnDoubleClick(MouseEventArgs e);
	}
}
