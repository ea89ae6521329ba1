// Stand-in for the scheduling core's named custom field values of an appointment or resource.
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraScheduler.Internal;
namespace DevExpress.XtraScheduler {
	public class CustomFieldCollection : INotifyPropertyChanged {
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public event PropertyChangedEventHandler PropertyChanged;
		public IEnumerable<string> Names { get { return values.Keys; } }
		public object this[string name] {
			get { return DictionaryExt.Get(values, name); }
			set {
				object old;
				if(values.TryGetValue(name, out old) && Equals(old, value))
					return;
				values[name] = value;
				if(PropertyChanged != null)
					PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}
	}
}
