// Stand-in for the scheduling core's diagnostic trace source.
using System.Diagnostics;

namespace DevExpress.XtraScheduler.Internal.Diagnostics {
	public static class SchedulerTraceSource {
		static readonly TraceSource source = new TraceSource("Scheduler", SourceLevels.Off);
		public static void Trace(int level, string format, params object[] args) {
			TraceEventType type;
			switch((TraceLevel)level) {
				case TraceLevel.Off:
					return;
				case TraceLevel.Error:
					type = TraceEventType.Error;
					break;
				case TraceLevel.Warning:
					type = TraceEventType.Warning;
					break;
				case TraceLevel.Info:
					type = TraceEventType.Information;
					break;
				default:
					type = TraceEventType.Verbose;
					break;
			}
			source.TraceEvent(type, 0, format, args);
		}
	}
}
