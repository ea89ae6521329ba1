/*
 * Supplies scheduler icons from XAML or from code by mapping each image kind to a PNG among the
 * scheduling assembly's resources.
 */
namespace DevExpress.Xpf.Scheduling.Common {
	using System;
	using System.Windows;
	using System.Windows.Markup;
	using DevExpress.Xpf.Core;
	using DevExpress.Xpf.Core.Native;
	
	public class SchedulerImageExtension : DXImageExtensionBase {
		public enum SchedulerImageType {
			Reminder,
			Recurrence,
			ChangedRecurrence
		}
		public SchedulerImageType Image { get; set; }
		public SchedulerImageExtension() { }
		protected override System.Windows.Media.ImageSource GetImageSource() {
			return GetImageSource(Image);
		}
		public static System.Windows.Media.ImageSource GetImageSource(SchedulerImageType image) {
			return DevExpress.Xpf.Core.Native.ImageSourceHelper.GetImageSource(new Uri(MakeUri(image), UriKind.RelativeOrAbsolute));
		}
		static string MakeUri(SchedulerImageType image) {
			// The enum member's name is used as the file name, so Reminder resolves to
			// Images/Reminder.png; renaming a member changes which file is loaded.
			return String.Format("pack://application:,,,/{0};component/Images/{1}.png", "DevExpress.Xpf.Scheduling.v17.2", image.ToString());
		}
	}
}
