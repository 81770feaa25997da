// Stands in for DevExpress.XtraEditors.Calendar: the event a date editor's calendar raises for each day
// cell it draws (a handler may draw the cell itself and set Handled).
using System;
using System.Drawing;

namespace DevExpress.XtraEditors.Calendar
{
    public class CalendarCellStyle
    {
        public Font Font { get; set; } = SystemFonts.DefaultFont;
    }

    public class CustomDrawDayNumberCellEventArgs : EventArgs
    {
        public CustomDrawDayNumberCellEventArgs(Graphics graphics, Rectangle bounds, DateTime date, Font font)
        {
            Graphics = graphics;
            Bounds = bounds;
            Date = date;
            Style = new CalendarCellStyle { Font = font };
        }

        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public DateTime Date { get; }
        public CalendarCellStyle Style { get; }
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawDayNumberCellEventHandler(object sender, CustomDrawDayNumberCellEventArgs e);
}
