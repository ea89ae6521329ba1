// Stand-in for the scheduling core's mail-client helpers.
using System.Globalization;

namespace DevExpress.XtraScheduler.Outlook.Native {
	public static class OutlookUtils {
		public static string GetRecurrenceEntryId(string entryId, int recurrenceIndex) {
			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", entryId, recurrenceIndex);
		}
	}
}
