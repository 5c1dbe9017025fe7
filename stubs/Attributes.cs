// Stand-in for the maker's serialization and data-access attributes: markers only.
using System;

namespace DevExpress.Utils.Serializing {
	[AttributeUsage(AttributeTargets.Property)]
	public class XtraSerializablePropertyAttribute : Attribute {
	}
}
namespace DevExpress.Data.Access {
	[AttributeUsage(AttributeTargets.Class)]
	public class DataPrimitiveAttribute : Attribute {
	}
}
namespace DevExpress.Accessibility {
	public interface IAccessibleGrid {
	}
}
namespace DevExpress.XtraEditors {
	// Stand-in for the maker's in-place editor: a TextBox whose EditValue is its text.
	public class BaseEdit : System.Windows.Forms.TextBox {
		public object EditValue {
			get { return Text; }
			set { Text = value == null ? "" : value.ToString(); }
		}
	}
}
