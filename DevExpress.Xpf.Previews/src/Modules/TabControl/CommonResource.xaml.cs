/*
 * Backs a tab-control preview: CommonVM turns settings into the values tab controls bind to, and
 * TabVM is one tab with a header. Each editable property has a POCO-style OnXChanged handler that
 * derives protected-set values from it, such as header locations, orientations, button show modes
 * and a clamped margin. The constructor runs InitCommon and then InitScroll to set the defaults.
 */
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace DevExpress.Xpf.Previews.Modules.TabControl {
	/// <summary>
	/// Interaction logic for CommonResource.xaml
	/// </summary>
	public partial class CommonResource {
		public CommonResource() {
			InitializeComponent();
		}
	}
	public class CommonVM {
		public CommonVM() {
			InitCommon();
			InitScroll();
		}
		/// <summary>
		/// Calls GetItems on every read, so each read gets a new collection of three fresh tabs
		/// rather than a shared list.
		/// </summary>
		public IEnumerable<TabVM> Items { get { return GetItems(); } }
		public IEnumerable<TabVM> GetItems() {
			return new ObservableCollection<TabVM> {
				new TabVM("Tab A"),
				new TabVM("Tab B"),
				new TabVM("Tab C"),
			};
		}
		#region Common
		public virtual int Margin { get; set; }
		public virtual Thickness ActualMargin { get; protected set;}
		public virtual DemoHeaderLocation DemoHeaderLocation { get; set; }
		public virtual HeaderLocation FirstHeaderLocation { get; set; }
		public virtual HeaderLocation SecondHeaderLocation { get; set; }
		public virtual bool ShowNewButton { get; set; }
		public virtual NewButtonShowMode NewButtonShowMode { get; protected set; }
		public virtual bool ShowHeaderMenu { get; set; }

		/// <summary>
		/// Maps the demo choice onto two header locations: None gives None and None, LeftTop gives
		/// Top and Left, and RightBottom gives Bottom and Right. Any other value leaves both as
		/// they were.
		/// </summary>
		protected void OnDemoHeaderLocationChanged() {
			if(this.DemoHeaderLocation == DemoHeaderLocation.None) {
				FirstHeaderLocation = HeaderLocation.None;
				SecondHeaderLocation = HeaderLocation.None;
				return;
			}
			if(this.DemoHeaderLocation == DemoHeaderLocation.LeftTop) {
				FirstHeaderLocation = HeaderLocation.Top;
				SecondHeaderLocation = HeaderLocation.Left;
				return;
			}
			if(this.DemoHeaderLocation == DemoHeaderLocation.RightBottom) {
				FirstHeaderLocation = HeaderLocation.Bottom;
				SecondHeaderLocation = HeaderLocation.Right;
				return;
			}
		}

		/// <summary>
		/// True shows the new-tab button in both the header area and the tab panel; false hides it
		/// everywhere.
		/// </summary>
		protected void OnShowNewButtonChanged() {
			if(ShowNewButton) {
				NewButtonShowMode = NewButtonShowMode.InHeaderAreaAndTabPanel;
				return;
			}
			NewButtonShowMode = NewButtonShowMode.NoWhere;
		}
		/// <summary>
		/// Clamps negative margins to zero and applies the value to all four sides, so Margin -3
		/// gives Thickness(0) and Margin 5 gives Thickness(5).
		/// </summary>
		protected void OnMarginChanged() {
			ActualMargin = new Thickness(Math.Max(0, Margin));
		}
		void InitCommon() {
			this.DemoHeaderLocation = DemoHeaderLocation.LeftTop;
			// The handler is called directly so the header locations get Top and Left even if the
			// setter does not run it; running it twice gives the same result.
			OnDemoHeaderLocationChanged();
			ShowNewButton = true;
			FixedHeaders = false;
			ShowHeaderMenu = true;
			Margin = 5;
			ShowHideButton = true;
			OnShowHideButtonChanged();
		}
		#endregion
		#region Advanced
		public virtual bool ShowHideButton { get; set; }
		public virtual HideButtonShowMode HideButtonShowMode { get; protected set; }
		protected void OnShowHideButtonChanged() {
			if(ShowHideButton) {
				HideButtonShowMode = HideButtonShowMode.InActiveTabAndHeaderArea;
				return;
			}
			HideButtonShowMode = HideButtonShowMode.NoWhere;
		}
		#endregion
		#region Scroll
		public virtual bool FixedHeaders { get; set; }
		public virtual HeaderOrientation FirstHeaderOrientation { get; protected set; }
		public virtual HeaderOrientation SecondHeaderOrientation { get; protected set; }
		public virtual DemoHeaderOrientation DemoHeaderOrientation { get; set; }

		/// <summary>
		/// Normal makes the first header horizontal and the second vertical, and NotNormal swaps
		/// them; any other value leaves both orientations unchanged.
		/// </summary>
		protected void OnDemoHeaderOrientationChanged() {
			if(this.DemoHeaderOrientation == DemoHeaderOrientation.Normal) {
				FirstHeaderOrientation = HeaderOrientation.Horizontal;
				SecondHeaderOrientation = HeaderOrientation.Vertical;
				return;
			}
			if(this.DemoHeaderOrientation == DemoHeaderOrientation.NotNormal) {
				FirstHeaderOrientation = HeaderOrientation.Vertical;
				SecondHeaderOrientation = HeaderOrientation.Horizontal;
				return;
			}
		}
		void InitScroll() {
			this.DemoHeaderOrientation = DemoHeaderOrientation.Normal;
			OnDemoHeaderOrientationChanged();
			ShowScrollButton = true;
			OnShowScrollButtonChanged();
		}
		public virtual bool ShowScrollButton { get; set; }
		public virtual ScrollButtonShowMode ScrollButtonShowMode { get; protected set; }
		protected void OnShowScrollButtonChanged() {
			if(ShowScrollButton) {
				ScrollButtonShowMode = ScrollButtonShowMode.Always;
				return;
			}
			ScrollButtonShowMode = ScrollButtonShowMode.Never;
		}
		#endregion
	}
	public class TabVM {
		public string Header { get; set; }
		/// <summary>
		/// The parameterless constructor gives the tab the header "New Tab".
		/// </summary>
		public TabVM() : this("New Tab") { }
		public TabVM(string header) {
			Header = header;
		}
	}
}
