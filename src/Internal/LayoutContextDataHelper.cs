/*
 * Supplies the appointments a scheduler layout context arranges for a visible interval. The base
 * class asks the layout context's control for the appointments in that range, while the
 * drag-resize subclass returns the appointments being edited, so the layout shows their
 * in-progress state.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling.Internal {
    class LayoutContextDataHelper {
        #region fields
        private LayoutContextBase layoutContext;
        #endregion
        #region ctor
        public LayoutContextDataHelper(LayoutContextBase layoutContext) {
            this.layoutContext = layoutContext;
        }
        #endregion
        #region properties
        protected LayoutContextBase LayoutContext { get { return layoutContext; } }
        #endregion
        #region methods
        /// <summary>
        /// Converts the interval to a DateTimeRange for the control's query.
        /// </summary>
        public virtual IEnumerable<AppointmentItem> GetAppointments(TimeInterval clientInterval, HashSet<IntervalResourcePair> intervalResources) {
            var clientRange = new DateTimeRange(clientInterval.Start, clientInterval.End);
            return LayoutContext.Control.GetAppointments(clientRange);
        }
        #endregion
    }

    class DragResizeLayoutContextDataHelper : LayoutContextDataHelper {
        #region ctor
        public DragResizeLayoutContextDataHelper(LayoutContextBase layoutContext) : base(layoutContext) {
        }
        #endregion
        #region methods
        /// <summary>
        /// Returns an empty list when there are no edit view models. CalculateEditedAppointment
        /// runs before EditedAppointment is read so the result reflects the current drag or resize,
        /// and only appointments whose interval intersects the client interval, excluding bounds,
        /// are kept.
        /// </summary>
        public override IEnumerable<AppointmentItem> GetAppointments(TimeInterval clientInterval, HashSet<IntervalResourcePair> intervalResources) {
            List<AppointmentItem> appts = new List<AppointmentItem>();
            var appointmentEditViewModels = LayoutContext.Control.AppointmentChangeHelper.AppointmentEditViewModels;
            if(appointmentEditViewModels == null)
                return appts;
            for(int i = 0, count = appointmentEditViewModels.Count; i < count; i++) {
                AppointmentDragResizeViewModel item = appointmentEditViewModels[i] as AppointmentDragResizeViewModel;
                item.CalculateEditedAppointment();
                AppointmentItem appt = item.EditedAppointment;
                if(!appt.Interval.IntersectsWithExcludingBoundsEx(clientInterval))
                    continue;
                appts.Add(appt);
            }
            return appts;
        }
        #endregion
    }
}
