namespace DevExpress.Xpf.Scheduling.OutlookExchange {
	public delegate void AppointmentItemSynchronizedEventHandler(object sender, AppointmentItemSynchronizedEventArgs e);
	public delegate void AppointmentItemSynchronizingEventHandler(object sender, AppointmentItemSynchronizingEventArgs e);
	/// <summary>
	/// The operation being carried out on one appointment during mail-server synchronisation.
	/// </summary>
	public enum SynchronizeOperation { Create, Replace, Delete }
}
