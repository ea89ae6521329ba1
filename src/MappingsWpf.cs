/*
 * Describes, for a WPF scheduler, which fields of a bound data item supply appointment values,
 * appointment-status values and custom field values, with one Mapping object held per target
 * property. Each class exposes one settable property per target and stores it through SetProperty,
 * using a property name captured once in a static field. CheckRequiredMappings reports whether the
 * minimum set of mappings is present. FreezeCore extends the base freeze step by also freezing
 * each assigned Mapping, so a mappings object and its Mapping children become fixed together.
 */
namespace DevExpress.Xpf.Scheduling {
    using System;
    using System.Windows.Media;
    using DevExpress.Mvvm.Native;
    /// <summary>
    /// Maps appointment properties such as Start, End, Subject and ResourceId to source fields. Any
    /// mapping may stay null, which leaves that appointment property unmapped.
    /// </summary>
    public class AppointmentMappings : MappingsBase {
        /// <summary>
        /// GetPropertyName reads the member name out of the lambda's expression tree without
        /// running it, so the null from default(AppointmentMappings) is never dereferenced. This
        /// line yields "AllDay", and the name stays correct if the property is renamed.
        /// </summary>
        static readonly string AllDayName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).AllDay);
        static readonly string IdName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).Id);
        static readonly string DescriptionName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).Description);
        static readonly string EndName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).End);
        static readonly string LabelIdName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).LabelId);
        static readonly string LocationName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).Location);
        static readonly string QueryEndName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).QueryEnd);
        static readonly string QueryStartName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).QueryStart);
        static readonly string RecurrenceInfoName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).RecurrenceInfo);
        static readonly string ReminderName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).Reminder);
        static readonly string ResourceIdName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).ResourceId);
        static readonly string StartName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).Start);
        static readonly string StatusIdName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).StatusId);
        static readonly string SubjectName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).Subject);
        static readonly string TimeZoneIdName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).TimeZoneId);
        static readonly string TypeName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentMappings).Type);
        /// <summary>
        /// Backing fields start as null and change only through the property setters below.
        /// </summary>
        Mapping allDay;
        Mapping id;
        Mapping description;
        Mapping end;
        Mapping labelId;
        Mapping location;
        Mapping queryEnd;
        Mapping queryStart;
        Mapping recurrenceInfo;
        Mapping reminder;
        Mapping resourceId;
        Mapping start;
        Mapping statusId;
        Mapping subject;
        Mapping timeZoneId;
        Mapping type;

        /// <summary>
        /// Category places the property under Data in property grids. The TypeConverter lets a XAML
        /// attribute value be turned into a Mapping by MappingConverter. Every Mapping property in
        /// this file carries the same converter.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping AllDay { get { return allDay; } set { SetProperty(ref allDay, value, AllDayName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Id { get { return id; } set { SetProperty(ref id, value, IdName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Description { get { return description; } set { SetProperty(ref description, value, DescriptionName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping End { get { return end; } set { SetProperty(ref end, value, EndName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping LabelId { get { return labelId; } set { SetProperty(ref labelId, value, LabelIdName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Location { get { return location; } set { SetProperty(ref location, value, LocationName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping QueryEnd { get { return queryEnd; } set { SetProperty(ref queryEnd, value, QueryEndName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping QueryStart { get { return queryStart; } set { SetProperty(ref queryStart, value, QueryStartName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping RecurrenceInfo { get { return recurrenceInfo; } set { SetProperty(ref recurrenceInfo, value, RecurrenceInfoName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Reminder { get { return reminder; } set { SetProperty(ref reminder, value, ReminderName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping ResourceId { get { return resourceId; } set { SetProperty(ref resourceId, value, ResourceIdName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Start { get { return start; } set { SetProperty(ref start, value, StartName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping StatusId { get { return statusId; } set { SetProperty(ref statusId, value, StatusIdName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Subject { get { return subject; } set { SetProperty(ref subject, value, SubjectName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping TimeZoneId { get { return timeZoneId; } set { SetProperty(ref timeZoneId, value, TimeZoneIdName); } }
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Type { get { return type; } set { SetProperty(ref type, value, TypeName); } }
        /// <summary>
        /// Recurrence needs two mappings at once: RecurrenceInfo for the pattern and Type for the
        /// occurrence kind. For example, if RecurrenceInfo is set but Type is null, the result is
        /// false.
        /// </summary>
        internal bool SupportsRecurrence { get { return RecurrenceInfo != null && Type != null; } }
        /// <summary>
        /// An appointment counts as mappable only when both time bounds are mapped. Every other
        /// mapping is optional. If only Start is set, the result is false.
        /// </summary>
        internal override bool CheckRequiredMappings() {
            return (Start != null) && (End != null);
        }
        protected override void FreezeCore() {
            // Runs the base freeze step first, then freezes the child mappings.
            base.FreezeCore();
            // The Do extension runs the lambda only when the mapping is non-null. This is why
            // unassigned optional mappings can be skipped here without a null check.
            AllDay.Do(x => x.Freeze());
            Id.Do(x => x.Freeze());
            Description.Do(x => x.Freeze());
            End.Do(x => x.Freeze());
            LabelId.Do(x => x.Freeze());
            Location.Do(x => x.Freeze());
            QueryEnd.Do(x => x.Freeze());
            QueryStart.Do(x => x.Freeze());
            RecurrenceInfo.Do(x => x.Freeze());
            Reminder.Do(x => x.Freeze());
            ResourceId.Do(x => x.Freeze());
            Start.Do(x => x.Freeze());
            StatusId.Do(x => x.Freeze());
            Subject.Do(x => x.Freeze());
            TimeZoneId.Do(x => x.Freeze());
            Type.Do(x => x.Freeze());
        }
    }
    /// <summary>
    /// Maps appointment-status items, each with an id, a caption and a brush, to source fields.
    /// BrushSavingType is a plain enum setting rather than a Mapping.
    /// </summary>
    public class AppointmentStatusMappings : MappingsBase { 
        static readonly string BrushSavingTypeName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentStatusMappings).BrushSavingType);
        static readonly string IdName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentStatusMappings).Id);
        static readonly string CaptionName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentStatusMappings).Caption);
        static readonly string BrushName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(AppointmentStatusMappings).Brush);

        /// <summary>
        /// This is not a Mapping, so it needs no freezing and has no converter.
        /// </summary>
        BrushSavingType brushSavingType;
        Mapping id;
        Mapping caption;
        Mapping brush;

        /// <summary>
        /// DefaultValue tells designers and serializers that Auto is the default to omit. It does
        /// not assign the field.
        /// </summary>
        [System.ComponentModel.DefaultValue(BrushSavingType.Auto)]
        public BrushSavingType BrushSavingType { get { return brushSavingType; } set { SetProperty(ref brushSavingType, value, BrushSavingTypeName); } }
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Id { get { return id; } set { SetProperty(ref id, value, IdName); } }
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Caption { get { return caption; } set { SetProperty(ref caption, value, CaptionName); } }
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Brush { get { return brush; } set { SetProperty(ref brush, value, BrushName); } }

        /// <summary>
        /// Only Id is required. A status with neither a caption nor a brush mapping still passes.
        /// </summary>
        internal override bool CheckRequiredMappings() {
            return Id != null;
        }
        /// <summary>
        /// Freezes only the three Mapping children. BrushSavingType is a value and is left as it
        /// is.
        /// </summary>
        protected override void FreezeCore() {
            base.FreezeCore();
            // As in AppointmentMappings, Do skips a null mapping.
            Id.Do(x => x.Freeze());
            Caption.Do(x => x.Freeze());
            Brush.Do(x => x.Freeze());
        }
    }
   /// <summary>
   /// Pairs a custom field name with the Mapping that supplies its value. It derives straight from
   /// FreezableBase instead of MappingsBase, so it has no required-mappings check.
   /// </summary>
   public class CustomFieldMapping : DevExpress.Mvvm.Native.FreezableBase {
        static readonly string NameName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(CustomFieldMapping).Name);
        static readonly string MappingName = DevExpress.Mvvm.BindableBase.GetPropertyName(() => default(CustomFieldMapping).Mapping);

        string name;
        Mapping mapping;

        /// <summary>
        /// May be left empty; FreezeCore then fills it from the mapping's field name.
        /// </summary>
        public string Name { get { return name; } set { SetProperty(ref name, value, NameName); } }
        [System.ComponentModel.TypeConverter(typeof(global::DevExpress.Xpf.Scheduling.Common.MappingConverter))]
        public Mapping Mapping { get { return mapping; } set { SetProperty(ref mapping, value, MappingName); } }

        /// <summary>
        /// Requires Mapping to be set. Mapping is dereferenced directly rather than through Do, so
        /// a null Mapping raises a NullReferenceException here.
        /// </summary>
        protected override void FreezeCore() {
            // Both null and "" count as unset. For example, if Name is empty and Mapping.FieldName
            // is "Priority", Name becomes "Priority" before anything is frozen. An explicitly set
            // Name is kept as it is.
            if(string.IsNullOrEmpty(Name))
                Name = Mapping.FieldName;
            // Freezes the mapping after Name has been settled, so the pair is fixed with its final
            // name.
            Mapping.Freeze();
        }
    }
}
