/*
 * An appointment status with an id, caption, brush and type. Each setter raises a change
 * notification only when the value differs. The caption starts empty and the type starts as
 * Custom. Id uses object.Equals, so equal boxed ids count as unchanged.
 */
using System.Windows.Media;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public class AppointmentStatusItem : SourceObjectContainer, IAppointmentStatus {
		object id;
		string caption = string.Empty;
		Brush brush;
		AppointmentStatusType type = AppointmentStatusType.Custom;
		public override object Id {
			get { return id; }
			set {
				if(object.Equals(id, value))
					return;
				id = value;
				RaisePropertyChanged("Id");
			}
		}
		public string Caption {
			get { return caption; }
			set {
				if(caption == value)
					return;
				caption = value;
				RaisePropertyChanged("Caption");
			}
		}
		public Brush Brush {
			get { return brush; }
			set {
				if(brush == value)
					return;
				brush = value;
				RaisePropertyChanged("Brush");
			}
		}
		public AppointmentStatusType Type {
			get { return type; }
			set {
				if(type == value)
					return;
				type = value;
				RaisePropertyChanged("Type");
			}
		}
	}
}
