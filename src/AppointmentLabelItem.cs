/*
 * Models one appointment label with an identifier, a caption and a color, and raises a property
 * change for each edit. The color is kept in three matching forms: a Color, an int from ToArgb,
 * and a string of "#" plus eight hex digits. A setter that changes one form recomputes the other
 * two and raises "Color". Only the public Color setter clears the default-color flag; the
 * interface setters for the int and string forms leave it as it is.
 */
namespace DevExpress.Xpf.Scheduling {
	using System.ComponentModel;
	#region Using UI
	using DevExpress.Xpf.Scheduling.Internal;
	using DevExpress.XtraScheduler;
	using DevExpress.XtraScheduler.Native;
	using System.Windows.Media;
	#endregion
	public sealed class AppointmentLabelItem : SourceObjectContainer, IAppointmentLabel, IUserInterfaceObject {
		Color color;
		string namedColorValue;
		int colorValue;
		object id;
		bool isDisposed;
		bool isDefaultColor;
		string caption = "";
		/// <summary>
		/// A new label starts with an empty color and counts as using the default color. The int
		/// form stays 0 and the string form stays null until a color is set.
		/// </summary>
		public AppointmentLabelItem() {
			this.color = ColorExtensions.Empty;
			this.isDefaultColor = true;
		}
		#region IAppointmentLabel Members
		public override object Id {
			get { return id; }
			set {
				if (id == value)
					return;
				id = value;
				RaisePropertyChanged("Id");
			}
		}
		public string Caption {
			get { return caption; }
			set {
				if (caption == value)
					return;
				caption = value;
				RaisePropertyChanged("Caption");
			}
		}
		#endregion
		public Color Color {
			get { return color; }
			set {
				if (color == value)
					return;
				color = value;
				// For example, if ToArgb gives -65536, the string form becomes "#FFFF0000",
				// because X8 prints the int's bits as eight hex digits.
				this.namedColorValue = WpfColorToStringSerializer.ColorToString(value);
				this.colorValue = color.ToArgb();
				isDefaultColor = false;
				RaisePropertyChanged("Color");
			}
		}
		public bool IsDisposed { get { return isDisposed; } }
		/// <summary>
		/// The flag is set in finally, so IsDisposed reports true even when the base disposal
		/// throws.
		/// </summary>
		internal override void Dispose() {
			try {
				base.Dispose();
			}
			finally {
				this.isDisposed = true;
			}
		}
		internal bool IsDefaultColor { 
			get { return isDefaultColor; }
			set { isDefaultColor = value; }
		}
		#region IAppointmentLabel
		int IAppointmentLabel.ColorValue {
			get { return colorValue; }
			set {
				if (colorValue == value)
					return;
				colorValue = value;
				this.color = ColorExtensions.FromArgb(value);
				this.namedColorValue = WpfColorToStringSerializer.ColorToString(color);
				RaisePropertyChanged("Color");
			}
		}
		string IAppointmentLabel.NamedColorValue {
			get { return namedColorValue; }
			set {
				if (namedColorValue == value)
					return;
				// StringToColor can throw for a short hex string. In that case namedColorValue, color
				// and colorValue all keep their old values.
				this.color = WpfColorToStringSerializer.StringToColor(value);
				namedColorValue = value;
				this.colorValue = color.ToArgb();
				RaisePropertyChanged("Color");
			}
		}
		#endregion
		#region IUserInterfaceObject
		string IUserInterfaceObject.DisplayName {
			get { return Caption; }
			// Both names always return Caption, and any value assigned through these setters is
			// discarded.
			set { }
		}
		string IUserInterfaceObject.MenuCaption {
			get { return Caption; }
			set { }
		}
		#endregion
	}
}
