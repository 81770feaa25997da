/*
 * Lets the user choose whether and how to run an integrity check after a restore, and turns those
 * choices into a DBCCInfo object. The designer wires each checkbox's CheckedChanged event to
 * RunDBCC, PhysicalOnly, DataPurity or ExtendedLogic, which show, hide, enable and disable the
 * option rows. Checking physical-only hides the data-purity and extended-logic rows, and checking
 * either of those hides the physical-only row. While the top checkbox is clear, every option row
 * is hidden, and any option change shows a hint on the top checkbox. Callers read the DBCCInfo
 * property to get the choices, and ResetDBCCCheck and SetDBCCInfo drive the same handlers by
 * setting the checkboxes.
 */
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using DevExpress.Utils;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Properties;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>
    /// Control is used to provide a DbccCheck in the sql server client
    /// </summary>
    public partial class DbccCheck : XtraUserControl
    {

        /// <summary>
        /// Holds the object built by the most recent UpdateData call; the DBCCInfo getter returns
        /// it only right after rebuilding it.
        /// </summary>
        private DBCCInfo m_dbccInfo;

        /// <summary>
        /// Attached to chkRunDBCC in the constructor so the ShowHint calls in the handlers have a
        /// controller to use.
        /// </summary>
        ToolTipController m_toolTipController = new ToolTipController();

        /// <summary>
        /// Initializes form components
        /// </summary>
        public DbccCheck()
        {
            DevExpress.XtraEditors.Controls.ImagesComparer.CryptoServiceProvider = DevExpress.XtraEditors.Controls.CryptoServiceProvider.SHA256;
            InitializeComponent();
            // This must follow InitializeComponent, because chkRunDBCC is created there.
            chkRunDBCC.ToolTipController = m_toolTipController;
            // Applies the starting layout: the designer leaves chkRunDBCC clear, so all five
            // option rows start hidden.
            RunDBCC();
        }

        /// <summary>
        /// Gets DBCC information
        /// </summary>
        public DBCCInfo DBCCInfo
        {
            get
            {
                if (chkRunDBCC.Checked)
                {
                    // UpdateData always returns true, so a null result comes only from a cleared
                    // top checkbox; each read builds a new object.
                    if (UpdateData())
                    {
                        return m_dbccInfo;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Chech if DBCC is Checked or not
        /// </summary>
        private void RunDBCC()
        {
            if (chkRunDBCC.Checked)
            {
                // The first call sets the data-purity and extended-logic rows from physical-only,
                // and the next two set the physical-only row from those two boxes.
                PhysicalOnly();
                DataPurity();
                ExtendedLogic();
                layoutSuppress.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                layoutObtainLocks.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            }
            else
            {
                // Hides the rows but leaves each checkbox's value unchanged, so the values come
                // back when the top box is checked again.
                layoutDataPurity.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutExtendedLogic.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutPhysicalOnly.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutObtainLocks.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutSuppress.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }
        }

        /// <summary>
        /// Check if Only physical only is checked or not
        /// </summary>
        private void PhysicalOnly()
        {
            // With the default physical-only set to true, the data-purity and extended-logic rows
            // are hidden and disabled. Clearing physical-only shows and enables them.
            if (chkPhysicalOnly.Checked == false)
            {
                layoutDataPurity.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                chkDataPurity.Enabled = !chkPhysicalOnly.Checked;
            }
            else
            {
                layoutDataPurity.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                chkDataPurity.Enabled = !chkPhysicalOnly.Checked;
            }

            if (chkPhysicalOnly.Checked == false)
            {
                layoutExtendedLogic.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                chkExtendedLogicalChecks.Enabled = !chkPhysicalOnly.Checked;
            }
            else
            {
                layoutExtendedLogic.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                chkExtendedLogicalChecks.Enabled = !chkPhysicalOnly.Checked;
            }

            if (chkPhysicalOnly.Checked)
            {
                // Physical-only always turns NO_INFOMSGS on, but the user can clear it again
                // afterwards.
                chkNoInfoMessages.Checked = true;
            }
            if (!chkRunDBCC.Checked)
            {
                chkRunDBCC.ToolTipController.ShowHint(Strings.CheckVerifyDatabaseAfterRestoreCheckbox,
                       chkRunDBCC, DevExpress.Utils.ToolTipLocation.BottomLeft);
            }
        }

        /// <summary>
        /// Check if Data purity is checked or not
        /// </summary>
        private void DataPurity()
        {
            // Example: after the user checks data purity, the condition is false, so the
            // physical-only row is hidden and disabled until both boxes are clear again.
            if (chkDataPurity.Checked == false && chkExtendedLogicalChecks.Checked == false)
            {
                layoutPhysicalOnly.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                chkPhysicalOnly.Enabled = (chkDataPurity.Checked || chkExtendedLogicalChecks.Checked) ? false : true;
            }
            else
            {
                layoutPhysicalOnly.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                chkPhysicalOnly.Enabled = (chkDataPurity.Checked || chkExtendedLogicalChecks.Checked) ? false : true;
            }
            if (!chkRunDBCC.Checked)
            {
                chkRunDBCC.ToolTipController.ShowHint(Strings.CheckVerifyDatabaseAfterRestoreCheckbox,
                    chkRunDBCC, DevExpress.Utils.ToolTipLocation.BottomLeft);
            }
        }

        /// <summary>
        /// Check if extended logic is checked or not
        /// </summary>
        private void ExtendedLogic()
        {
            // Uses the same test as DataPurity, so either handler leaves the physical-only row in
            // the same state.
            if (chkDataPurity.Checked == false && chkExtendedLogicalChecks.Checked == false)
            {
                layoutPhysicalOnly.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                chkPhysicalOnly.Enabled = (chkDataPurity.Checked || chkExtendedLogicalChecks.Checked) ? false : true;
            }
            else
            {
                layoutPhysicalOnly.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                chkPhysicalOnly.Enabled = (chkDataPurity.Checked || chkExtendedLogicalChecks.Checked) ? false : true;
            }
            if (!chkRunDBCC.Checked)
            {
                chkRunDBCC.ToolTipController.ShowHint(Strings.CheckVerifyDatabaseAfterRestoreCheckbox,
                    chkRunDBCC, DevExpress.Utils.ToolTipLocation.BottomLeft);
            }
        }

        /// <summary>
        /// Update DBCC used form the restore
        /// </summary>
        /// <returns></returns>
        private bool UpdateData()
        {
            DBCCInfo dbccInfo = new DBCCInfo();
            // Copies every checkbox, including those on hidden rows; a hidden row keeps its last
            // value.
            dbccInfo.PhysicalOnly = chkPhysicalOnly.Checked;
            dbccInfo.DataPurity = chkDataPurity.Checked;
            dbccInfo.ExtendedLogicalChecks = chkExtendedLogicalChecks.Checked;
            dbccInfo.TabLock = chkTabLock.Checked;
            dbccInfo.NoInfoMsgs = chkNoInfoMessages.Checked;
            dbccInfo.VerifyDDCC = chkRunDBCC.Checked;
            m_dbccInfo = dbccInfo;

            return true;
        }
        /// <summary>
        /// Reset all DBCC settings
        /// </summary>
        public void ResetDBCCCheck()
        {
            // Each assignment that changes a box runs its handler. Clearing chkRunDBCC last hides
            // all option rows after the layout updates above.
            chkPhysicalOnly.Checked = true;
            chkDataPurity.Checked = false;
            chkExtendedLogicalChecks.Checked = false;
            chkTabLock.Checked = false;
            chkNoInfoMessages.Checked = true;
            chkRunDBCC.Checked = false;
        }

        /// <summary>
        /// Set DBCC settings that are used in the restore
        /// </summary>
        /// <param name="command"></param>
        public void SetDBCCInfo(RestoreCommand command)
        {
            // The top box is set first, so the handlers fired by the following lines see the final
            // top-box state. command.DBCCInfo is read without a null check.
            chkRunDBCC.Checked = command.DBCCInfo.VerifyDDCC;
            chkPhysicalOnly.Checked = command.DBCCInfo.PhysicalOnly;
            chkDataPurity.Checked = command.DBCCInfo.DataPurity;
            chkExtendedLogicalChecks.Checked = command.DBCCInfo.ExtendedLogicalChecks;
            chkTabLock.Checked = command.DBCCInfo.TabLock;
            chkNoInfoMessages.Checked = command.DBCCInfo.NoInfoMsgs;
        }
    }
}
