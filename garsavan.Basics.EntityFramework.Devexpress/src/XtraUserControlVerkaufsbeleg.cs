/*
 * Shows one mandant's rows from an Entity Framework view in a read-only DevExpress grid fed by an
 * instant-feedback source. Initialize must be called after construction: it stores the mandant id
 * that GetQueryable filters on, wires a double-click on the focused row to the caller's OK action,
 * optionally locks filtering, and returns this control with GetKeyValue. The entities object
 * created in GetQueryable travels in e.Tag to DismissQueryable, which disposes it.
 */
using System;
using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.Helpers;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
	public partial class XtraUserControlVerkaufsbeleg : XtraUserControlBase
	{
		private short _mandantId;
		private Action _invokeOkButtonParent;

		public bool AllowFilterChanges { get; internal set; }

		public XtraUserControlVerkaufsbeleg()
		{
			InitializeComponent();
			
			gridView.Name = "gridView" + nameof(XtraUserControlVerkaufsbeleg);

			if (ParentForm != null)
			{
				ParentForm.FormClosed += (_, __) => { SaveLayout(true, false); };
			}
			entityInstantFeedbackSource.GetQueryable += entityInstantFeedbackSource_GetQueryable;
			entityInstantFeedbackSource.DismissQueryable += entityInstantFeedbackSource_DismissQueryable;
		}

		public Tuple<System.Windows.Forms.Control, Func<string>> Initialize(short mandantId,
			Action invokeOkButton, string activeFilterString)
		{
			_mandantId = mandantId;
			_invokeOkButtonParent = invokeOkButton;
			gridView.ActiveFilterString = activeFilterString;
			gridView.DoubleClick += (sender, args) =>
			{
				// If the event args carry no mouse location, Point.Empty is hit-tested instead.
				// The OK action fires only when the double-clicked row is the focused row.
				if (gridView.CalcHitInfo(((args as DevExpress.Utils.DXMouseEventArgs)?.Location) ?? System.Drawing.Point.Empty) is { } hi)
				{
					if (hi.InRow && hi.RowHandle == gridView.FocusedRowHandle)
					{
						_invokeOkButtonParent?.Invoke();
					}
				}
			};
			// Focuses the auto-filter row's Belegmatchcode cell and opens its editor, so typing
			// starts filtering at once.
			gridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.AutoFilterRowHandle;
			gridView.FocusedColumn = colBelegmatchcode;
			gridView.ShowEditor();

			if (!AllowFilterChanges)
			{
				gridView.OptionsView.ShowAutoFilterRow = false;
				gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
				gridView.ShowFindPanel();
				gridView.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.False;
				gridView.OptionsFilter.AllowColumnMRUFilterList = false;
				gridView.OptionsFilter.AllowFilterEditor = false;
				gridView.OptionsFilter.AllowMRUFilterList = false;
				gridView.OptionsCustomization.AllowFilter = false;
				// With filter changes off, any editor shown in the filter row is disabled, so the
				// preset ActiveFilterString stays as given and the find panel is the way to
				// search.
				gridView.ShownEditor += (o, e) =>
				{
					if (!gridView.IsFilterRow(gridView.FocusedRowHandle)) return;

					gridView.ActiveEditor.Enabled = false;
				};
			}

			void GridViewOnFocusedRowLoaded(object sender, DevExpress.XtraGrid.Views.Base.RowEventArgs e)
			{
				// The handler removes itself, so column best-fit runs only once, after the first
				// focused row loads.
				gridView.FocusedRowLoaded -= GridViewOnFocusedRowLoaded;
				gridView.BestFitColumns(true);
			}

			gridView.FocusedRowLoaded += GridViewOnFocusedRowLoaded;

			LoadLayout(true, false);
			return Tuple.Create<System.Windows.Forms.Control, Func<string>>(this, GetKeyValue);
		}

		internal string GetKeyValue()
		{
			try
			{
				// Returns null when the value is not a string or the call throws.
				return gridView.GetFocusedRowCellValue(colKeyValue) as string;
			}
			catch
			{
				return null;
			}
		}

		private void entityInstantFeedbackSource_GetQueryable(object sender,
			DevExpress.Data.Linq.GetQueryableEventArgs e)
		{
			var entities = EfHelper.GetEntities();
			e.QueryableSource = entities.iskVwCustomSuchklasseVerkaufsbeleg
				.Where(x => x.Mandant == _mandantId);
			e.Tag = entities;
		}

		private void entityInstantFeedbackSource_DismissQueryable(object sender,
			DevExpress.Data.Linq.GetQueryableEventArgs e)
		{
			((garsavanEntities)e.Tag).Dispose();
		}
	}
}
