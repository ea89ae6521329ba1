namespace DevExpress.XtraScheduler {
	public enum ResizedSide {
		Start,
		End,
		AtStartTime = Start
	}
}
