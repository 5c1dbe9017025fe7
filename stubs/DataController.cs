// Stand-in for the maker's data layer: binds a list, groups its rows by fields, keeps group rows'
// expanded state, reads and writes values, gives a DataView's child lists and computes summaries.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.Data.Summary;

namespace DevExpress.Data.Summary {
	public enum SummaryItemType { Count, Sum, Min, Max, Average }
}
namespace DevExpress.Data {
	/// <summary>
	/// Empty in this stub, while the library's interface declares members for detail relations.
	/// </summary>
	public interface IDataControllerRelationSupport {
	}
	/// <summary>
	/// Empty in this stub, while the library's interface declares row validation members.
	/// </summary>
	public interface IDataControllerValidationSupport {
	}
	public class DataController : IComparer {
		class GroupRow {
			public int Level;
			public object Value;
			public string Key;
			public ArrayList Rows = new ArrayList(), Children;
		}
		IList list;
		PropertyDescriptorCollection columns = new PropertyDescriptorCollection(null);
		string[] groupFields = new string[0];
		ArrayList groups = new ArrayList(), topGroups = new ArrayList(), allRows = new ArrayList(), visibleRows = new ArrayList();
		Hashtable expanded = new Hashtable();
		public event EventHandler ListChanged;

		public PropertyDescriptorCollection Columns { get { return columns; } }
		public int ListSourceRowCount { get { return list == null ? 0 : list.Count; } }
		public int VisibleCount { get { return visibleRows.Count; } }
		public int GroupRowCount { get { return groups.Count; } }
		public void SetDataSource(object dataSource, string dataMember) {
			IBindingList bindingList = list as IBindingList;
			if(bindingList != null) bindingList.ListChanged -= new ListChangedEventHandler(OnListChanged);
			list = dataSource == null ? null : ListBindingHelper.GetList(dataSource, dataMember) as IList;
			columns = new PropertyDescriptorCollection(null);
			if(list != null)
				foreach(PropertyDescriptor p in ListBindingHelper.GetListItemProperties(list))
					if(!typeof(IList).IsAssignableFrom(p.PropertyType)) columns.Add(p);
			bindingList = list as IBindingList;
			if(bindingList != null) bindingList.ListChanged += new ListChangedEventHandler(OnListChanged);
			expanded.Clear();
			Regroup();
		}
		void OnListChanged(object sender, ListChangedEventArgs e) {
			Regroup();
			if(ListChanged != null) ListChanged(this, EventArgs.Empty);
		}
		public void Group(string[] fields) {
			if(string.Join("\n", fields) != string.Join("\n", groupFields)) expanded.Clear();
			groupFields = fields;
			Regroup();
		}
		void Regroup() {
			groups.Clear();
			allRows.Clear();
			for(int i = 0; i < ListSourceRowCount; i++) allRows.Add(i);
			topGroups = MakeGroups(allRows, 0, "");
			BuildVisibleRows();
		}
		ArrayList MakeGroups(ArrayList rows, int level, string parentKey) {
			ArrayList res = new ArrayList();
			if(level >= groupFields.Length) return res;
			foreach(int row in rows) {
				object value = GetRowValue(row, groupFields[level]);
				GroupRow group = null;
				foreach(GroupRow g in res) if(object.Equals(g.Value, value)) group = g;
				if(group == null) {
					group = new GroupRow();
					group.Level = level;
					group.Value = value;
					res.Add(group);
				}
				group.Rows.Add(row);
			}
			res.Sort(this);
			foreach(GroupRow g in res) {
				g.Key = parentKey + "\n" + g.Value;
				groups.Add(g);
				g.Children = MakeGroups(g.Rows, level + 1, g.Key);
			}
			return res;
		}
		int IComparer.Compare(object a, object b) { return CompareValues(((GroupRow)a).Value, ((GroupRow)b).Value); }
		static bool IsNull(object value) { return value == null || value is DBNull; }
		static int CompareValues(object a, object b) {
			if(IsNull(a) || IsNull(b)) return (IsNull(a) ? 0 : 1) - (IsNull(b) ? 0 : 1);
			return Comparer.Default.Compare(a, b);
		}
		void BuildVisibleRows() {
			visibleRows = new ArrayList();
			if(groupFields.Length == 0) visibleRows.AddRange(allRows);
			else AddVisibleRows(topGroups);
		}
		void AddVisibleRows(ArrayList level) {
			foreach(GroupRow g in level) {
				visibleRows.Add(-groups.IndexOf(g) - 1);
				if(!expanded.Contains(g.Key)) continue;
				if(g.Children.Count > 0) AddVisibleRows(g.Children);
				else visibleRows.AddRange(g.Rows);
			}
		}
		public int GetVisibleRowHandle(int visibleIndex) { return (int)visibleRows[visibleIndex]; }
		public int GetVisibleIndex(int rowHandle) { return visibleRows.IndexOf(rowHandle); }
		public bool IsGroupRow(int rowHandle) { return rowHandle < 0 && -rowHandle <= groups.Count; }
		GroupRow GetGroup(int rowHandle) { return IsGroupRow(rowHandle) ? (GroupRow)groups[-rowHandle - 1] : null; }
		public int GetRowLevel(int rowHandle) {
			GroupRow g = GetGroup(rowHandle);
			return g == null ? groupFields.Length : g.Level;
		}
		public object GetGroupRowValue(int rowHandle) {
			GroupRow g = GetGroup(rowHandle);
			return g == null ? null : g.Value;
		}
		public int GetChildRowCount(int rowHandle) {
			GroupRow g = GetGroup(rowHandle);
			return g == null ? 0 : g.Rows.Count;
		}
		public bool IsRowExpanded(int rowHandle) {
			GroupRow g = GetGroup(rowHandle);
			return g != null && expanded.Contains(g.Key);
		}
		public void ChangeExpanded(int rowHandle, bool expand) {
			GroupRow g = GetGroup(rowHandle);
			if(g == null) return;
			if(expand) expanded[g.Key] = true;
			else expanded.Remove(g.Key);
			BuildVisibleRows();
		}
		public void ExpandAll() {
			foreach(GroupRow g in groups) expanded[g.Key] = true;
			BuildVisibleRows();
		}
		public void CollapseAll() {
			expanded.Clear();
			BuildVisibleRows();
		}
		public object GetRow(int rowHandle) { return rowHandle >= 0 && rowHandle < ListSourceRowCount ? list[rowHandle] : null; }
		public object GetRowValue(int rowHandle, string field) {
			PropertyDescriptor p = columns.Find(field, false);
			object row = GetRow(rowHandle);
			return p == null || row == null ? null : p.GetValue(row);
		}
		public void SetRowValue(int rowHandle, string field, object value) {
			PropertyDescriptor p = columns.Find(field, false);
			object row = GetRow(rowHandle);
			if(p == null || row == null) return;
			if(value is string && p.PropertyType != typeof(string)) value = p.Converter.ConvertFromString((string)value);
			p.SetValue(row, value);
			IEditableObject edit = row as IEditableObject;
			if(edit != null) edit.EndEdit();
			if(!(list is IBindingList)) OnListChanged(this, null);
		}
		DataRelationCollection Relations {
			get {
				DataView view = list as DataView;
				return view == null ? null : view.Table.ChildRelations;
			}
		}
		public int GetRelationCount() { return Relations == null ? 0 : Relations.Count; }
		public string GetRelationName(int relationIndex) { return Relations[relationIndex].RelationName; }
		public IList GetDetailList(int rowHandle, int relationIndex) {
			DataRowView row = GetRow(rowHandle) as DataRowView;
			if(row == null || relationIndex < 0 || relationIndex >= GetRelationCount()) return null;
			return row.CreateChildView(Relations[relationIndex]);
		}
		public object CalcSummary(int rowHandle, string field, SummaryItemType type) {
			GroupRow g = GetGroup(rowHandle);
			ArrayList rows = g == null ? allRows : g.Rows;
			if(type == SummaryItemType.Count) return rows.Count;
			object res = null;
			decimal sum = 0;
			int count = 0;
			foreach(int row in rows) {
				object value = GetRowValue(row, field);
				if(IsNull(value)) continue;
				count++;
				if(type == SummaryItemType.Sum || type == SummaryItemType.Average) sum += Convert.ToDecimal(value);
				else if(res == null || Math.Sign(CompareValues(value, res)) == (type == SummaryItemType.Min ? -1 : 1)) res = value;
			}
			if(type == SummaryItemType.Sum) return sum;
			if(type == SummaryItemType.Average) return count == 0 ? null : (object)(sum / count);
			return res;
		}
	}
}
