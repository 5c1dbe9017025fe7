// Stand-in for the maker's utility library: screen placement, layout options base, image lists.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DevExpress.Utils {
	public class ControlUtils {
		public static Point CalcLocation(Point location, Point screenPoint, Size size) {
			Rectangle area = Screen.FromPoint(screenPoint).WorkingArea;
			location.X = Math.Max(area.Left, Math.Min(location.X, area.Right - size.Width));
			location.Y = Math.Max(area.Top, Math.Min(location.Y, area.Bottom - size.Height));
			return location;
		}
	}
	/// <summary>
	/// Empty in this stub, while the library's OptionsLayoutBase has members of its own.
	/// </summary>
	public class OptionsLayoutBase {
	}
}
namespace DevExpress.Utils.Controls {
	public class ImageHelper {
		public static ImageList CreateImageListFromResources(string name, Assembly asm, Size size) {
			ImageList list = new ImageList();
			list.ImageSize = size;
			using(Bitmap strip = new Bitmap(asm.GetManifestResourceStream(name))) {
				for(int x = 0; x + size.Width <= strip.Width; x += size.Width)
					list.Images.Add(strip.Clone(new Rectangle(new Point(x, 0), size), strip.PixelFormat));
			}
			return list;
		}
	}
}
