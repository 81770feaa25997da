/*
 * Holds a start and finish number plus an instance string, with no validation or behaviour.
 */
namespace SelsaRen.Backup.UI.Forms
{
    public class IntervalInfo
    {
        public double StartInterval { get; set; }
        public double FinishInterval { get; set; }
        public string Instance { get; set; }
    }
}
