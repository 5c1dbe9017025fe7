using System.Drawing;

namespace DevExpress.XtraGrid.Views.Base.ViewInfo {
	public class BaseHitInfo {
		public Point HitPoint;
	}
}
