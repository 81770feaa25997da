// Stands in for DevExpress XtraScheduler on plain Windows Forms: the storage makes one appointment per
// row of its data source (start, end and label read through its mappings); the scheduler lists the
// appointments of its storage (start, end, label) and raises SelectionChanged when the selection moves.
// The views, rulers and time scales keep the options they are given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;

namespace DevExpress.XtraScheduler
{
    public enum SchedulerViewType { Day, Week, Month, Timeline, WorkWeek, FullWeek, Gantt, Agenda, Year }
    public enum UsedAppointmentType { None, Recurring, NonRecurring, All, Custom }
    public enum AllowDisplayAppointmentForm { Auto, Always, Never }
    public enum AllowDisplayAppointmentDependencyForm { Auto, Always, Never }
    public enum AppointmentStatusDisplayType { Never, Time, Bounds }
    public enum AppointmentTimeVisibility { Auto, Always, Never }
    public enum TimeIndicatorVisibility { Never, Always, TodayView, CurrentDate }
    public enum TimeMarkerVisibility { Never, Always, TodayView }
    public enum SchedulerMenuItemId
    {
        Custom, AllDayAreaMenu, TimeAreaMenu, GotoToday, GotoDate, TimeScales, TimeScaleHeaders, ChangeView, WeekView, TimelineView, DayView, MonthView
    }

    public class TimeRuler
    {
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class TimeScale
    {
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public int Width { get; set; }
        public string DisplayFormat { get; set; }
    }

    public class TimeScaleYear : TimeScale { }
    public class TimeScaleQuarter : TimeScale { }
    public class TimeScaleMonth : TimeScale { }
    public class TimeScaleWeek : TimeScale { }
    public class TimeScaleDay : TimeScale { }
    public class TimeScaleHour : TimeScale { }
    public class TimeScale15Minutes : TimeScale { }

    public class AppointmentDisplayOptions
    {
        public AppointmentStatusDisplayType StatusDisplayType { get; set; }
        public AppointmentStatusDisplayType AllDayAppointmentsStatusDisplayType { get; set; }
        public bool ShowAllDayAppointmentStatusVertically { get; set; }
        public bool ShowAppointmentStatusVertically { get; set; }
        public AppointmentTimeVisibility StartTimeVisibility { get; set; }
        public AppointmentTimeVisibility EndTimeVisibility { get; set; }
        public bool ShowRecurrence { get; set; }
        public bool ShowReminder { get; set; }
    }

    public class TimeIndicatorDisplayOptions
    {
        public TimeIndicatorVisibility Visibility { get; set; }
    }

    public class SchedulerViewBase
    {
        internal SchedulerControl Control { get; set; }
        public string DisplayName { get; set; }
        public string ShortDisplayName { get; set; }
        public string MenuCaption { get; set; }
        public bool Enabled { get; set; } = true;
        public AppointmentDisplayOptions AppointmentDisplayOptions { get; } = new AppointmentDisplayOptions();
        public TimeIndicatorDisplayOptions TimeIndicatorDisplayOptions { get; } = new TimeIndicatorDisplayOptions();
        public TimeMarkerVisibility TimeMarkerVisibility { get; set; }
        public List<TimeRuler> TimeRulers { get; } = new List<TimeRuler>();

        public void SelectAppointment(Appointment appointment)
        {
            Control?.Select(appointment);
        }
    }

    public class TimelineView : SchedulerViewBase
    {
        public List<TimeScale> Scales { get; } = new List<TimeScale>();
    }

    public class SchedulerViewRepository
    {
        private readonly SchedulerControl m_control;

        internal SchedulerViewRepository(SchedulerControl control)
        {
            m_control = control;
            foreach (var view in All)
                view.Control = control;
        }

        public SchedulerViewBase DayView { get; } = new SchedulerViewBase();
        public SchedulerViewBase WorkWeekView { get; } = new SchedulerViewBase();
        public SchedulerViewBase FullWeekView { get; } = new SchedulerViewBase();
        public SchedulerViewBase WeekView { get; } = new SchedulerViewBase();
        public SchedulerViewBase MonthView { get; } = new SchedulerViewBase();
        public SchedulerViewBase GanttView { get; } = new SchedulerViewBase();
        public SchedulerViewBase AgendaView { get; } = new SchedulerViewBase();
        public TimelineView TimelineView { get; } = new TimelineView();

        internal IEnumerable<SchedulerViewBase> All => new[] { DayView, WorkWeekView, FullWeekView, WeekView, MonthView, GanttView, AgendaView, TimelineView };
    }

    public class Appointment
    {
        internal Appointment(object row, DateTime start, DateTime end, object label)
        {
            Row = row;
            Start = start;
            End = end;
            LabelKey = label;
        }

        internal object Row { get; }
        public DateTime Start { get; }
        public DateTime End { get; }
        public object LabelKey { get; }
        public string Subject { get; set; }
    }

    public class AppointmentMappingInfo
    {
        public string Start { get; set; }
        public string End { get; set; }
        public string Label { get; set; }
        public string Subject { get; set; }
    }

    public class AppointmentLabel
    {
        public Color Color { get; set; }
        public string DisplayName { get; set; }
        public string MenuCaption { get; set; }
    }

    public class AppointmentLabelCollection : List<AppointmentLabel>
    {
        public void Add(Color color, string displayName, string menuCaption)
        {
            Add(new AppointmentLabel { Color = color, DisplayName = displayName, MenuCaption = menuCaption });
        }
    }

    /// <summary>The appointments made from the rows of DataSource through Mappings.</summary>
    public class AppointmentStorage
    {
        public object DataSource { get; set; }
        public bool CommitIdToDataSource { get; set; }
        public AppointmentMappingInfo Mappings { get; } = new AppointmentMappingInfo();
        public AppointmentLabelCollection Labels { get; } = new AppointmentLabelCollection();

        internal List<Appointment> Items { get; private set; } = new List<Appointment>();

        public int Count => Items.Count;

        public Appointment this[int index] => Items[index];

        public object GetObjectRow(Appointment appointment) => appointment?.Row;

        internal void Reload()
        {
            Items = (DataSource as IEnumerable)?.Cast<object>().Select(row => new Appointment(row,
                Read<DateTime>(row, Mappings.Start), Read<DateTime>(row, Mappings.End), Read<object>(row, Mappings.Label))
            {
                Subject = Read<object>(row, Mappings.Subject)?.ToString()
            }).ToList() ?? new List<Appointment>();
        }

        private static T Read<T>(object row, string member)
        {
            var value = member == null ? null : TypeDescriptor.GetProperties(row)[member]?.GetValue(row);
            return value is T typed ? typed : default(T);
        }
    }

    public class SchedulerStorage : Component, ISupportInitialize
    {
        public SchedulerStorage()
        {
        }

        public SchedulerStorage(IContainer container)
        {
            container?.Add(this);
        }

        public AppointmentStorage Appointments { get; } = new AppointmentStorage();
        /// <summary>
        /// The flag is only stored: no reminder is ever raised, unlike the real storage.
        /// </summary>
        public bool EnableReminders { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class SchedulerOptionsCustomization
    {
        public UsedAppointmentType AllowAppointmentCopy { get; set; }
        public UsedAppointmentType AllowAppointmentCreate { get; set; }
        public UsedAppointmentType AllowAppointmentDelete { get; set; }
        public UsedAppointmentType AllowAppointmentDrag { get; set; }
        public UsedAppointmentType AllowAppointmentDragBetweenResources { get; set; }
        public UsedAppointmentType AllowAppointmentEdit { get; set; }
        public UsedAppointmentType AllowAppointmentResize { get; set; }
        public UsedAppointmentType AllowInplaceEditor { get; set; }
        public bool AllowAppointmentMultiSelect { get; set; }
        public AllowDisplayAppointmentForm AllowDisplayAppointmentForm { get; set; }
        public AllowDisplayAppointmentDependencyForm AllowDisplayAppointmentDependencyForm { get; set; }
    }

    public class SchedulerOptionsRangeControl
    {
        public bool AllowChangeActiveView { get; set; }
        public bool AutoAdjustMode { get; set; }
    }

    public class NavigationButtonOptions
    {
        public string NextCaption { get; set; }
        public string PrevCaption { get; set; }
    }

    public class SchedulerOptionsView
    {
        public NavigationButtonOptions NavigationButtons { get; } = new NavigationButtonOptions();
    }

    public class TimeInterval
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }

    public class SchedulerPopupMenu : DXPopupMenu
    {
        public SchedulerPopupMenu(SchedulerMenuItemId id)
        {
            Tag = id;
            Id = id;
        }

        public SchedulerMenuItemId Id { get; }

        public DXMenuItem GetMenuItemById(SchedulerMenuItemId id) => Items.FirstOrDefault(i => Equals(i.Tag, id));

        public SchedulerPopupMenu GetPopupMenuById(SchedulerMenuItemId id) => Items.OfType<SchedulerPopupMenu>().FirstOrDefault(i => i.Id == id);

        public DXMenuCheckItem GetMenuCheckItemById(SchedulerMenuItemId id) => Items.OfType<DXMenuCheckItem>().FirstOrDefault(i => Equals(i.Tag, id));
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(SchedulerPopupMenu menu)
        {
            Menu = menu;
        }

        public SchedulerPopupMenu Menu { get; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class CustomizeAppointmentFlyoutEventArgs : EventArgs
    {
        public string Subject { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool ShowSubject { get; set; }
        public bool ShowReminder { get; set; }
        public bool ShowLocation { get; set; }
        public bool ShowEndDate { get; set; }
        public bool ShowStartDate { get; set; }
        public bool ShowStatus { get; set; }
    }

    public delegate void CustomizeAppointmentFlyoutEventHandler(object sender, CustomizeAppointmentFlyoutEventArgs e);

    public class GotoDateFormEventArgs : EventArgs
    {
        public GotoDateFormEventArgs(DateTime date, SchedulerViewType viewType)
        {
            Date = date;
            SchedulerViewType = viewType;
        }

        public DateTime Date { get; }
        public SchedulerViewType SchedulerViewType { get; }
        public bool Handled { get; set; }
    }

    public delegate void GotoDateFormEventHandler(object sender, GotoDateFormEventArgs e);

    /// <summary>Lists the storage's appointments (start, end, label) in time order.</summary>
    public class SchedulerControl : UserControl, ISupportInitialize
    {
        private readonly ListView m_list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };

        public SchedulerControl()
        {
            Views = new SchedulerViewRepository(this);
            m_list.Columns.Add("Start", 150);
            m_list.Columns.Add("End", 150);
            m_list.Columns.Add("Type", 150);
            m_list.SelectedIndexChanged += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
            Controls.Add(m_list);
        }

        public event EventHandler SelectionChanged;
        /// <summary>
        /// This event, CustomizeAppointmentFlyout and GotoDateFormShowing are never raised by the
        /// stub, so handlers attached to them do not run, unlike in the real control.
        /// </summary>
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CustomizeAppointmentFlyoutEventHandler CustomizeAppointmentFlyout;
        public event GotoDateFormEventHandler GotoDateFormShowing;

        public SchedulerStorage DataStorage { get; set; }
        public SchedulerViewType ActiveViewType { get; set; }
        public SchedulerViewRepository Views { get; }
        public TimelineView TimelineView => Views.TimelineView;
        /// <summary>
        /// This is always the timeline view, whatever ActiveViewType holds. The real control
        /// returns the view of the active type, and setting ActiveViewType here changes nothing on
        /// screen.
        /// </summary>
        public SchedulerViewBase ActiveView => Views.TimelineView;
        public object MenuManager { get; set; }
        public DateTime Start { get; set; }
        /// <summary>
        /// The interval is only stored: navigation is not limited to it as in the real control.
        /// </summary>
        public TimeInterval LimitInterval { get; } = new TimeInterval();
        public SchedulerOptionsCustomization OptionsCustomization { get; } = new SchedulerOptionsCustomization();
        public SchedulerOptionsRangeControl OptionsRangeControl { get; } = new SchedulerOptionsRangeControl();
        public SchedulerOptionsView OptionsView { get; } = new SchedulerOptionsView();

        /// <summary>
        /// The list is filled only through SchedulerViewBase.SelectAppointment. A row the user
        /// picks in the list raises SelectionChanged but is not added here, whereas the real
        /// control tracks the user's selection.
        /// </summary>
        public List<Appointment> SelectedAppointments { get; } = new List<Appointment>();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void GoToDate(DateTime date, SchedulerViewType viewType)
        {
            Start = date;
            ActiveViewType = viewType;
            var first = m_list.Items.Cast<ListViewItem>().FirstOrDefault(i => ((Appointment)i.Tag).End >= date);
            first?.EnsureVisible();
        }

        /// <summary>Reads the appointments from the storage's data source anew.</summary>
        public void RefreshData()
        {
            // Items stay empty until this runs. Setting DataSource or Mappings does not load
            // appointments here, as the real storage does when it is bound.
            var appointments = DataStorage?.Appointments;
            if (appointments == null)
                return;
            appointments.Reload();
            m_list.BeginUpdate();
            m_list.Items.Clear();
            foreach (var appointment in appointments.Items.OrderBy(a => a.Start))
            {
                var item = new ListViewItem(new[] { appointment.Start.ToString("g"), appointment.End.ToString("g"), LabelText(appointment) }) { Tag = appointment };
                m_list.Items.Add(item);
            }
            m_list.EndUpdate();
        }

        internal void Select(Appointment appointment)
        {
            SelectedAppointments.Clear();
            foreach (ListViewItem item in m_list.Items)
                item.Selected = item.Tag == appointment;
            if (appointment != null)
                SelectedAppointments.Add(appointment);
        }

        private string LabelText(Appointment appointment)
        {
            var labels = DataStorage.Appointments.Labels;
            return appointment.LabelKey is int index && index >= 0 && index < labels.Count ? labels[index].DisplayName : appointment.LabelKey?.ToString();
        }
    }
}

namespace DevExpress.XtraScheduler.UI
{
    /// <summary>Asks for a date and the view to show it in.</summary>
    public class GotoDateForm : XtraForm
    {
        protected GroupControl grpGroup;
        protected DateEdit edtDate;
        protected ComboBoxEdit cbShowIn;
        protected SimpleButton btnOK;
        protected SimpleButton btnCancel;

        public GotoDateForm()
        {
            grpGroup = new GroupControl { Location = new Point(12, 12), Text = "Go to" };
            edtDate = new DateEdit { Location = new Point(90, 22) };
            cbShowIn = new ComboBoxEdit { Location = new Point(90, 48) };
            btnOK = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK };
            btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
            grpGroup.Controls.Add(new Label { Text = "Date:", Location = new Point(8, 24), AutoSize = true });
            grpGroup.Controls.Add(edtDate);
            grpGroup.Controls.Add(new Label { Text = "Show in:", Location = new Point(8, 50), AutoSize = true });
            grpGroup.Controls.Add(cbShowIn);
            Controls.Add(grpGroup);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The views argument is ignored and the Show in box gets no items, so TargetView stays the
        /// viewType passed in. The real form lists the views to choose from.
        /// </summary>
        public GotoDateForm(SchedulerViewRepository views, DateTime date, SchedulerViewType viewType) : this()
        {
            edtDate.EditValue = date;
            TargetView = viewType;
        }

        public DateTime Date => edtDate.EditValue is DateTime date ? date : DateTime.Today;

        public SchedulerViewType TargetView { get; private set; }

        public void SetMenuManager(object menuManager)
        {
        }
    }
}
