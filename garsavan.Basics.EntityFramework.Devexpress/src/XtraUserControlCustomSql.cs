/*
 * Shows the result of any SQL query string as a flat, read-only DevExpress TreeList whose columns
 * come from the reader's schema. Initialize clears the previous grid, connects double-click to the
 * caller's OK action, shows a wait panel and runs LoadData on a BackgroundWorker. LoadData reads
 * rows through the connection of an EfHelper context and passes every TreeList change to the UI
 * thread. When loading completes, the saved layout is restored if a unique name was given, and the
 * wait panel is hidden. The caller receives this control together with GetKeyValue, which reads
 * the first column of the focused row.
 */
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraWaitForm;
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    public class XtraUserControlCustomSql : XtraUserControlBase
    {
        /// <summary>
        /// Caller's action, run when the focused node is double-clicked; each Initialize call
        /// replaces it.
        /// </summary>
        private Action _invokeOkButtonParent;

        /// <summary>
        /// First column built from the query schema; it is the key read by GetKeyValue and the
        /// column that HideFirstColumn hides. Initialize resets it to null so the next query sets
        /// it again.
        /// </summary>
        private TreeListColumn _firstColumn;

        private BackgroundWorker _bw;

        /// <summary>
        /// The handlers are kept in fields so a repeated Initialize can unsubscribe the old ones
        /// before adding new ones, instead of stacking them.
        /// </summary>
        private EventHandler _doubleClickHandler;

        private EventHandler _resizeHandler;

        private IContainer components;

        private PanelControl panelControlMain;

        private ProgressPanel progressPanelMain;

        private TreeList treeList;

        private RepositoryItemSpinEdit repositoryItemSpinEditAnzArtikel;

        /// <summary>
        /// Read only after a load that finished without error.
        /// </summary>
        public bool HideFirstColumn { get; internal set; }

        /// <summary>
        /// A newly constructed control has no parent form yet, so the layout-save hook attempted
        /// here returns false. It must be made by a later call once the control sits on a form.
        /// </summary>
        public XtraUserControlCustomSql(string uniqueName)
        {
            _uniqueName = uniqueName;

            InitializeComponent();

            _saveLayoutEventCreated = false;

            if (!string.IsNullOrWhiteSpace(_uniqueName))
            {
                treeList.Name = "gridViewCustom" + uniqueName;

                HandleLayoutSaveForCustomSuchklasse();
            }
        }

        /// <summary>
        /// Returns as soon as the worker has started, so the data arrives after the caller already
        /// holds the control.
        /// </summary>
        public Tuple<Control, Func<string>> Initialize(Action invokeOkButton, string sqlQry)
        {
            _invokeOkButtonParent = invokeOkButton;

            // Every node is appended with a null parent, so hiding the root lines leaves a plain
            // list.
            treeList.OptionsView.ShowRoot = false;

            // Rows and columns from an earlier Initialize call are removed before loading again.
            treeList.ClearNodes();
            treeList.Columns.Clear();
            _firstColumn = null;

            // Removing a null handler on the first call does nothing.
            treeList.DoubleClick -= _doubleClickHandler;
            _doubleClickHandler = (sender, args) =>
            {
                var mouseArgs = args as DXMouseEventArgs;
                // If the arguments carry no mouse position, the hit test is done at Point.Empty.
                var hi = treeList.CalcHitInfo(mouseArgs?.Location ?? Point.Empty);
                if (hi == null)
                {
                    return;
                }
                // The OK action fires only when the clicked node is the focused one; Handled stops
                // further processing of the click.
                if (hi.Node == treeList.FocusedNode)
                {
                    if (mouseArgs != null)
                    {
                        mouseArgs.Handled = true;
                    }
                    _invokeOkButtonParent?.Invoke();
                }
            };
            treeList.DoubleClick += _doubleClickHandler;

            ShowOrHideWait(show: true);

            _bw?.Dispose();

            _bw = new BackgroundWorker();

            _bw.DoWork += (o, e) => { LoadData(sqlQry); };

            // Runs on the UI thread. LoadData called the Begin methods before it could throw, so
            // on error the matching End calls are made here to release the grid.
            _bw.RunWorkerCompleted += (o, e) =>
            {
                if (e.Error != null)
                {
                    treeList.EndUnboundLoad();
                    treeList.EndUpdate();
                    ShowOrHideWait(show: false);
                    MessageBox.Show(this, e.Error.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (!string.IsNullOrWhiteSpace(_uniqueName))
                {
                    // Grouping is restored but sorting is not, matching what the FormClosed hook
                    // saves.
                    LoadLayout(restoreSorting: false, restoreGrouping: true);
                }
                ShowOrHideWait(show: false);

                // Done after LoadLayout, so it is the last change made to that column's
                // visibility.
                if (HideFirstColumn && _firstColumn != null)
                {
                    _firstColumn.Visible = false;
                }
            };

            treeList.Resize -= _resizeHandler;
            _resizeHandler = (o, e) => { RecenterWaitPanel(); };
            treeList.Resize += _resizeHandler;

            // The handler is declared as null first so the lambda can remove itself; column widths
            // are fitted once, on the first focus change.
            FocusedNodeChangedEventHandler bestFitOnce = null;
            bestFitOnce = (sender, e) =>
            {
                treeList.FocusedNodeChanged -= bestFitOnce;
                treeList.BestFitColumns(true);
            };
            treeList.FocusedNodeChanged += bestFitOnce;

            _bw.RunWorkerAsync();

            return new Tuple<Control, Func<string>>(this, GetKeyValue);
        }

        /// <summary>
        /// Runs on the worker thread. Every TreeList call is passed through Invoke, which blocks,
        /// so the changes happen on the UI thread in the order they are written here.
        /// </summary>
        private void LoadData(string sqlQry)
        {
            InvokeOnTreeList(() => treeList.BeginUnboundLoad());

            InvokeOnTreeList(() => treeList.BeginUpdate());

            // Maps reader ordinals to their columns; its Count sets the size of each row array.
            var dictColumns = new Dictionary<int, TreeListColumn>();

            using (var context = EfHelper.GetEntities())
            {
                var sqlConnection = context.Database.Connection as SqlConnection;
                var cmd = new SqlCommand(sqlQry, sqlConnection);
                // Columns are created only when the first row is read. A query that returns no
                // rows therefore adds no columns, and _firstColumn stays null.
                var firstRun = true;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (firstRun)
                        {
                            firstRun = false;
                            if (treeList.InvokeRequired)
                            {
                                treeList.Invoke(new Action(() =>
                                {
                                    for (var i = 0; i < reader.FieldCount; i++)
                                    {
                                        var fieldType = reader.GetFieldType(i);
                                        var fieldName = reader.GetName(i);
                                        // Giving each column the current column count as its
                                        // VisibleIndex keeps the reader's field order.
                                        var col = new TreeListColumn()
                                                  {
                                                      Caption = fieldName,
                                                      UnboundType = GetUnboundType(fieldType),
                                                      VisibleIndex = treeList.Columns.Count
                                                  };

                                        // Example with en-US formatting: 1234.5 is shown as
                                        // 1,234.50 and 1234.56789 as 1,234.5679; Integer columns
                                        // show 1234567 as 1,234,567.
                                        if (col.UnboundType == UnboundColumnType.Decimal)
                                        {
                                            col.Format.FormatType = FormatType.Numeric;
                                            col.Format.FormatString = "#,###,###,##0.00##";
                                        }

                                        if (col.UnboundType == UnboundColumnType.Integer)
                                        {
                                            col.Format.FormatType = FormatType.Numeric;
                                            col.Format.FormatString = "#,###,###,##0";
                                        }
                                        else if (col.UnboundType == UnboundColumnType.DateTime)
                                        {
                                            col.Format.FormatType = FormatType.DateTime;
                                            col.Format.FormatString = "dd.MM.yyyy";
                                        }
                                        dictColumns.Add(i, col);
                                        if (_firstColumn == null)
                                        {
                                            _firstColumn = col;
                                        }
                                        treeList.Columns.Add(col);
                                    }
                                }));
                            }
                            else
                            {
                                // Same column building as the branch above, used when the caller
                                // is already on the UI thread.
                                for (var i = 0; i < reader.FieldCount; i++)
                                {
                                    var fieldType = reader.GetFieldType(i);
                                    var fieldName = reader.GetName(i);
                                    var col = new TreeListColumn()
                                              {
                                                  Caption = fieldName,
                                                  UnboundType = GetUnboundType(fieldType),
                                                  VisibleIndex = treeList.Columns.Count
                                              };

                                    if (col.UnboundType == UnboundColumnType.Decimal)
                                    {
                                        col.Format.FormatType = FormatType.Numeric;
                                        col.Format.FormatString = "#,###,###,##0.00##";
                                    }

                                    if (col.UnboundType == UnboundColumnType.Integer)
                                    {
                                        col.Format.FormatType = FormatType.Numeric;
                                        col.Format.FormatString = "#,###,###,##0";
                                    }
                                    else if (col.UnboundType == UnboundColumnType.DateTime)
                                    {
                                        col.Format.FormatType = FormatType.DateTime;
                                        col.Format.FormatString = "dd.MM.yyyy";
                                    }
                                    dictColumns.Add(i, col);
                                    if (_firstColumn == null)
                                    {
                                        _firstColumn = col;
                                    }
                                    treeList.Columns.Add(col);
                                }
                            }
                        }

                        // One Invoke per row. The values are placed by ordinal, so they line up
                        // with the columns created from the first row.
                        if (treeList.InvokeRequired)
                        {
                            treeList.Invoke(new Action(() =>
                            {
                                var colValues = new object[dictColumns.Count];
                                for (var i = 0; i < reader.FieldCount; i++)
                                {
                                    colValues[i] = reader.GetValue(i);
                                }

                                treeList.AppendNode(colValues, null);
                            }));
                        }
                        else
                        {
                            var colValues = new object[dictColumns.Count];
                            for (var i = 0; i < reader.FieldCount; i++)
                            {
                                colValues[i] = reader.GetValue(i);
                            }

                            treeList.AppendNode(colValues, null);
                        }
                    }
                }
            }

            // EndUnboundLoad and EndUpdate are both marshalled to the UI thread.
            InvokeOnTreeList(() => treeList.EndUnboundLoad());

            if (treeList.InvokeRequired)
            {
                treeList.Invoke(new Action(() =>
                                           {
                                               treeList.EndUpdate();
                                           }));
            }
            else
            {
                treeList.EndUpdate();
            }
            
        }

        /// <summary>
        /// Maps a CLR field type to a column type: short, int and long become Integer; float,
        /// double and decimal become Decimal. Any type not listed, such as byte (SQL tinyint) or
        /// Guid, falls back to String.
        /// </summary>
        private UnboundColumnType GetUnboundType(Type type)
        {
            if (type == typeof(bool))
            {
                return UnboundColumnType.Boolean;
            }

            if (type == typeof(string))
            {
                return UnboundColumnType.String;
            }

            if (type == typeof(int))
            {
                return UnboundColumnType.Integer;
            }

            if (type == typeof(short))
            {
                return UnboundColumnType.Integer;
            }

            if (type == typeof(long))
            {
                return UnboundColumnType.Integer;
            }

            if (type == typeof(DateTime))
            {
                return UnboundColumnType.DateTime;
            }

            if (type == typeof(decimal))
            {
                return UnboundColumnType.Decimal;
            }

            if (type == typeof(double))
            {
                return UnboundColumnType.Decimal;
            }

            if (type == typeof(float))
            {
                return UnboundColumnType.Decimal;
            }

            return UnboundColumnType.String;
        }


        /// <summary>
        /// Invoke runs the action synchronously on the UI thread, so the calls keep their order.
        /// </summary>
        private void InvokeOnTreeList(Action action)
        {
            if (treeList.InvokeRequired)
            {
                treeList.Invoke(action);
            }
            else
            {
                action();
            }
        }

        private void ShowOrHideWait(bool show)
        {
            progressPanelMain.Visible = show;
            RecenterWaitPanel();
        }

        /// <summary>
        /// Centres the panel over the tree. For example, with a 796x596 tree and a 200x100 panel,
        /// Left = 398 - 100 = 298 and Top = 298 - 50 = 248. It does nothing while the panel is
        /// hidden.
        /// </summary>
        private void RecenterWaitPanel()
        {
            if (!progressPanelMain.Visible)
            {
                return;
            }

            progressPanelMain.Left = treeList.Width / 2 - progressPanelMain.Width / 2;
            progressPanelMain.Top = treeList.Height / 2 - progressPanelMain.Height / 2;
        }

        /// <summary>
        /// Any exception, including a null cell value or no focused row, yields null. A DBNull cell
        /// yields an empty string, because DBNull.ToString returns one.
        /// </summary>
        internal string GetKeyValue()
        {
            try
            {
                var value = treeList.GetFocusedRowCellValue(_firstColumn);
                return value.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true if the hook exists now or already existed, and false while there is no
        /// parent form. The flag keeps FormClosed from getting a second subscription.
        /// </summary>
        public bool HandleLayoutSaveForCustomSuchklasse()
        {
            if (_saveLayoutEventCreated)
            {
                return true;
            }

            if (ParentForm != null)
            {
                ParentForm.FormClosed += (_, __) =>
                                         {
                                             SaveLayout(saveSorting: false, saveGrouping: true);
                                         };
                _saveLayoutEventCreated = true;
                return true;
            }

            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// progressPanelMain is added to the panel before treeList, so it sits in front of the tree
        /// in z-order while it is visible. The tree list is not editable.
        /// </summary>
        private void InitializeComponent()
        {
            var editorButtonImageOptions1 = new EditorButtonImageOptions();
            var serializableAppearanceObject1 = new SerializableAppearanceObject();
            var serializableAppearanceObject2 = new SerializableAppearanceObject();
            var serializableAppearanceObject3 = new SerializableAppearanceObject();
            var serializableAppearanceObject4 = new SerializableAppearanceObject();
            panelControlMain = new PanelControl();
            progressPanelMain = new ProgressPanel();
            treeList = new TreeList();
            repositoryItemSpinEditAnzArtikel = new RepositoryItemSpinEdit();
            ((ISupportInitialize)panelControlMain).BeginInit();
            panelControlMain.SuspendLayout();
            ((ISupportInitialize)treeList).BeginInit();
            ((ISupportInitialize)repositoryItemSpinEditAnzArtikel).BeginInit();
            SuspendLayout();
            // 
            // panelControlMain
            // 
            panelControlMain.Controls.Add(progressPanelMain);
            panelControlMain.Controls.Add(treeList);
            panelControlMain.Dock = DockStyle.Fill;
            panelControlMain.Location = new Point(0, 0);
            panelControlMain.Name = "panelControlMain";
            panelControlMain.Size = new Size(800, 600);
            panelControlMain.TabIndex = 4;
            // 
            // progressPanelMain
            // 
            progressPanelMain.Appearance.BackColor = Color.White;
            progressPanelMain.Appearance.Options.UseBackColor = true;
            progressPanelMain.BarAnimationElementThickness = 2;
            progressPanelMain.Dock = DockStyle.Fill;
            progressPanelMain.Location = new Point(2, 2);
            progressPanelMain.Name = "progressPanelMain";
            progressPanelMain.ShowCaption = false;
            progressPanelMain.ShowDescription = false;
            progressPanelMain.Size = new Size(796, 596);
            progressPanelMain.TabIndex = 3;
            progressPanelMain.WaitAnimationType = WaitingAnimatorType.Ring;
            // 
            // treeList
            // 
            treeList.Cursor = Cursors.Default;
            treeList.Dock = DockStyle.Fill;
            treeList.Location = new Point(2, 2);
            treeList.Name = "treeList";
            treeList.OptionsBehavior.Editable = false;
            treeList.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemSpinEditAnzArtikel });
            treeList.Size = new Size(796, 596);
            treeList.TabIndex = 4;
            // 
            // repositoryItemSpinEditAnzArtikel
            // 
            repositoryItemSpinEditAnzArtikel.AllowMouseWheel = false;
            repositoryItemSpinEditAnzArtikel.AutoHeight = false;
            repositoryItemSpinEditAnzArtikel.Buttons.AddRange(new EditorButton[]
            {
                new EditorButton(ButtonPredefines.Combo, "", -1, true, false, false, editorButtonImageOptions1,
                                 new KeyShortcut(Keys.None), serializableAppearanceObject1, serializableAppearanceObject2,
                                 serializableAppearanceObject3, serializableAppearanceObject4, "", null, null,
                                 ToolTipAnchor.Default)
            });
            repositoryItemSpinEditAnzArtikel.DisplayFormat.FormatString = "#,###,###,##0";
            repositoryItemSpinEditAnzArtikel.DisplayFormat.FormatType = FormatType.Numeric;
            repositoryItemSpinEditAnzArtikel.Name = "repositoryItemSpinEditAnzArtikel";
            // 
            // XtraUserControlCustomSql
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelControlMain);
            Name = "XtraUserControlCustomSql";
            Size = new Size(800, 600);
            ((ISupportInitialize)panelControlMain).EndInit();
            panelControlMain.ResumeLayout(false);
            ((ISupportInitialize)treeList).EndInit();
            ((ISupportInitialize)repositoryItemSpinEditAnzArtikel).EndInit();
            ResumeLayout(false);
        }
    }
}
