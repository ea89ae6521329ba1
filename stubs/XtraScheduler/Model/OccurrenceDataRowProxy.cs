// Stand-in for the scheduling core's field holder that stands for a table row of an occurrence until the occurrence is stored.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.XtraScheduler.Native {
	public class OccurrenceDataRowProxy : INotifyPropertyChanged {
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public event PropertyChangedEventHandler PropertyChanged;
		public object this[string columnName] {
			get { return DictionaryExt.Get(values, columnName); }
			set {
				values[columnName] = value;
				if(PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs(columnName));
			}
		}
		public DataRowView ToDataRowView(DataTable table) {
			DataRow row = table.NewRow();
			foreach(KeyValuePair<string, object> pair in values)
				if(table.Columns.Contains(pair.Key))
					row[pair.Key] = pair.Value ?? DBNull.Value;
			// DataRowView has no public constructor; a detached row needs one made directly.
			return (DataRowView)Activator.CreateInstance(typeof(DataRowView), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { table.DefaultView, row }, null);
		}
	}
}
