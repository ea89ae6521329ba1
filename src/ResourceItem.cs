/*
 * Represents a scheduler resource with an id, a caption, a visibility flag and an optional color.
 * Each setter returns early when the value is unchanged, so change notifications fire only on real
 * changes. The color is kept as a nullable ARGB integer and converted back on read.
 */
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public class ResourceItem : SourceObjectContainer, Resource {
		object id;
		string caption = string.Empty;
		bool visible = true;
		int? colorArgb;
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
		public bool Visible {
			get { return visible; }
			set {
				if(visible == value)
					return;
				visible = value;
				RaisePropertyChanged("Visible");
			}
		}
		public Color? Color {
			get { return colorArgb.HasValue ? ColorExtensions.FromArgb(colorArgb.Value) : (Color?)null; }
			set {
				// Colors are compared by their ARGB value, so setting a color with the same
				// channels raises no notification.
				int? argb = value.HasValue ? value.Value.ToArgb() : (int?)null;
				if(colorArgb == argb)
					return;
				colorArgb = argb;
				RaisePropertyChanged("Color");
			}
		}
	}
}
