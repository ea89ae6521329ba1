 /*
  * Lists the drag states None, Initialize, Do and Cancel, numbered 0 to 3.
  */
 namespace DevExpress.Xpf.Scheduling.Input {
	public enum AppointmentDragStateMode {
		None = 0,
		Initialize = 1,
		Do = 2,
		Cancel = 3
	}
}
