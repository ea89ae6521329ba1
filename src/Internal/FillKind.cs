/*
 * Two fill choices: everything, or only what follows the recurrence essentials.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	public enum FillKind {
		All,
		AfterRecurrenceEssentials
	}
}
