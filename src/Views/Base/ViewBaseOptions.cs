using System;
using System.ComponentModel;
using System.Reflection;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraGrid.Views.Base {
	/// <summary>
	/// Shared base of the option groups: each bool option is a property with a DefaultValue.
	/// </summary>
	public class ViewBaseOptions {
		internal BaseView View;
		protected void Set(ref bool field, bool value) {
			if(field == value) return;
			field = value;
			if(View != null) View.OnPropertiesChanged();
		}
		public virtual void Assign(ViewBaseOptions options) {
			foreach(PropertyInfo p in GetType().GetProperties())
				if(p.CanWrite) p.SetValue(this, p.GetValue(options, null), null);
		}
		public void Reset() {
			ResetProperties(this, false);
		}
		/// <summary>
		/// Each flag named like a bool option sets that option; options without a flag keep their value.
		/// </summary>
		public void ConvertFromFlags(Enum flags) {
			int value = Convert.ToInt32(flags);
			foreach(PropertyInfo p in GetType().GetProperties()) {
				FieldInfo flag = flags.GetType().GetField(p.Name);
				if(flag != null && p.CanWrite && p.PropertyType == typeof(bool))
					p.SetValue(this, (value & Convert.ToInt32(flag.GetValue(null))) != 0, null);
			}
		}
		internal static void ResetProperties(object obj, bool serializableOnly) {
			foreach(PropertyInfo p in obj.GetType().GetProperties()) {
				DefaultValueAttribute d = (DefaultValueAttribute)Attribute.GetCustomAttribute(p, typeof(DefaultValueAttribute));
				if(d != null && p.CanWrite && (!serializableOnly || p.IsDefined(typeof(XtraSerializablePropertyAttribute), true)))
					p.SetValue(obj, d.Value, null);
			}
		}
	}
	public class ColumnViewOptionsView : ViewBaseOptions {
		bool showGroupPanel = true, columnAutoWidth = true, showDetailButtons = true, rowAutoHeight;
		[DefaultValue(true)]
		public bool ShowGroupPanel { get { return showGroupPanel; } set { Set(ref showGroupPanel, value); } }
		[DefaultValue(true)]
		public bool ColumnAutoWidth { get { return columnAutoWidth; } set { Set(ref columnAutoWidth, value); } }
		[DefaultValue(true)]
		public bool ShowDetailButtons { get { return showDetailButtons; } set { Set(ref showDetailButtons, value); } }
		[DefaultValue(false)]
		public bool RowAutoHeight { get { return rowAutoHeight; } set { Set(ref rowAutoHeight, value); } }
	}
	public class ColumnViewOptionsBehavior : ViewBaseOptions {
		bool editable = true;
		[DefaultValue(true)]
		public bool Editable { get { return editable; } set { Set(ref editable, value); } }
	}
	public class ColumnViewOptionsSelection : ViewBaseOptions {
		bool multiSelect;
		[DefaultValue(false)]
		public bool MultiSelect { get { return multiSelect; } set { Set(ref multiSelect, value); } }
	}
}
