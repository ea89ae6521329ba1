namespace DevExpress.Xpf.Scheduling.Visual {
	public enum Direction {
		Up,
		Down,
		Left,
		Right
	}
}
