using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Xml;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid.Views.Base.Handler;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base {
	/// <summary>
	/// A view shown by a GridControl: its update locks, its layout and its saved layouts.
	/// </summary>
	public abstract class BaseView : Component {
		public const int InvalidRowHandle = GridControl.InvalidRowHandle;
		GridControl gridControl;
		int lockUpdate;
		bool layoutValid;
		public GridControl GridControl { get { return gridControl; } }
		internal void SetGridControl(GridControl gridControl) {
			this.gridControl = gridControl;
			OnDataSourceChanged();
		}
		public bool IsLoading { get { return GridControl != null && GridControl.IsLoading; } }
		public bool IsDesignMode { get { return GridControl != null && GridControl.IsDesignMode; } }
		public abstract BaseHandler Handler { get; }
		public abstract ViewStyles ViewStyles { get; }
		public abstract bool IsDefaultState { get; }
		public abstract bool IsDraggingState { get; }
		public abstract bool IsSizingState { get; }
		public abstract bool IsEditing { get; }
		public void BeginUpdate() { lockUpdate++; }
		public void EndUpdate() {
			if(--lockUpdate == 0) LayoutChanged();
		}
		public void BeginSynchronization() { BeginUpdate(); }
		public void EndSynchronization() { EndUpdate(); }
		public void LayoutChanged() {
			layoutValid = false;
			if(lockUpdate > 0 || IsLoading || GridControl == null) return;
			CheckLoaded();
			GridControl.Invalidate();
		}
		public virtual void CheckLoaded() {
			if(layoutValid || GridControl == null) return;
			layoutValid = true;
			CalcLayout();
		}
		protected abstract void CalcLayout();
		protected internal virtual void OnPropertiesChanged() {
			LayoutChanged();
		}
		protected internal abstract void Draw(Graphics g);
		protected internal abstract void OnScroll(bool horizontal, int value);
		protected internal abstract void OnDataSourceChanged();
		public BaseHitInfo CalcHitInfo(Point pt) {
			CheckLoaded();
			return CalcHitInfoCore(pt);
		}
		protected abstract BaseHitInfo CalcHitInfoCore(Point pt);
		protected ArrayList OptionGroups {
			get {
				ArrayList res = new ArrayList();
				foreach(PropertyInfo p in GetType().GetProperties())
					if(typeof(ViewBaseOptions).IsAssignableFrom(p.PropertyType)) res.Add(p);
				return res;
			}
		}
		protected static bool StoreAllOptions(OptionsLayoutBase options) {
			OptionsLayoutGrid grid = options as OptionsLayoutGrid;
			return grid == null || grid.StoreAllOptions;
		}
		protected virtual void OnResetSerializationProperties(OptionsLayoutBase options) {
			ViewBaseOptions.ResetProperties(this, true);
		}
		/// <summary>
		/// Writes the properties marked XtraSerializableProperty that should be serialized and, unless
		/// an OptionsLayoutGrid says otherwise, every option group.
		/// </summary>
		public void SaveLayoutToXml(string xmlFile, OptionsLayoutBase options = null) {
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Layout");
			doc.AppendChild(root);
			foreach(PropertyInfo p in GetType().GetProperties())
				if(p.CanWrite && p.IsDefined(typeof(XtraSerializablePropertyAttribute), true) && ShouldSerialize(p)) WriteValue(root, p, this);
			if(StoreAllOptions(options))
				foreach(PropertyInfo group in OptionGroups) {
					XmlElement element = (XmlElement)root.AppendChild(doc.CreateElement(group.Name));
					object value = group.GetValue(this, null);
					foreach(PropertyInfo p in value.GetType().GetProperties())
						if(p.CanWrite) WriteValue(element, p, value);
				}
			doc.Save(xmlFile);
		}
		bool ShouldSerialize(PropertyInfo p) {
			MethodInfo method = GetType().GetMethod("ShouldSerialize" + p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null) return (bool)method.Invoke(this, null);
			DefaultValueAttribute d = (DefaultValueAttribute)Attribute.GetCustomAttribute(p, typeof(DefaultValueAttribute));
			return d == null || !object.Equals(d.Value, p.GetValue(this, null));
		}
		static void WriteValue(XmlElement element, PropertyInfo p, object obj) {
			element.SetAttribute(p.Name, TypeDescriptor.GetConverter(p.PropertyType).ConvertToInvariantString(p.GetValue(obj, null)));
		}
		public void RestoreLayoutFromXml(string xmlFile, OptionsLayoutBase options = null) {
			XmlDocument doc = new XmlDocument();
			doc.Load(xmlFile);
			BeginUpdate();
			try {
				OnResetSerializationProperties(options);
				ReadValues(doc.DocumentElement, this);
				if(StoreAllOptions(options))
					foreach(XmlElement element in doc.DocumentElement.ChildNodes) {
						PropertyInfo group = GetType().GetProperty(element.Name);
						if(group != null) ReadValues(element, group.GetValue(this, null));
					}
			} finally {
				EndUpdate();
			}
		}
		static void ReadValues(XmlElement element, object obj) {
			foreach(XmlAttribute a in element.Attributes) {
				PropertyInfo p = obj.GetType().GetProperty(a.Name);
				if(p != null && p.CanWrite) p.SetValue(obj, TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(a.Value), null);
			}
		}
	}
}
