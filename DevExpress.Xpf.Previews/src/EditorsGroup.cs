/*
 * Registers the editor previews through PreviewGroupBase2's Add helper and then sorts them by
 * header, so the listed order is alphabetical rather than the order of the Add calls.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Linq;
using DevExpress.Xpf.Previews.Previews.Editors;
namespace DevExpress.Xpf.Previews {
	internal class EditorsGroup : PreviewGroupBase2 {
		public EditorsGroup() {
			Add<AllEditors>("All Editors");
			Add<AutoCompleteEdit>("AutoCompleteEdit");
			Add<TextEdit>("TextEdit");
			Add<ButtonEdit>("ButtonEdit");
			Add<CheckEdit>("CheckEdit");
			Add<SpinEdit>("SpinEdit");
			Add<ComboBoxEdit>("ComboBoxEdit");
			Add<LookUpEdit>("LookUpEdit");
			Add<TokenEditor>("TokenEditor");
			Add<ListBoxEdit>("ListBoxEdit");
			Add<DatePicker>("DateTimePicker");
			Add<DateEdit>("DateEdit");
			Add<TimePicker>("TimePicker");
			Add<DateNavigator>("DateNavigator");
			Add<MemoEdit>("MemoEdit");
			Add<ProgressBarEdit>("ProgressBarEdit");
			Add<TrackBarEdit>("TrackBarEdit");
			Add<RangeTrackBarEdit>("RangeTrackBarEdit");
			Add<ColorEdit>("ColorEdit");
			Add<ImageEdit>("ImageEdit");
			Add<CalcEdit>("CalcEdit");
			Add<HyperLink>("HyperLinkEdit");
			Add<PasswordBoxEdit>("PasswordBoxEdit");
			Add<RatingEdit>("RatingEdit");
			Add<Buttons>("Buttons");
			Add<ToggleSwitch>("ToggleSwitch");
			Add<SearchControl>("SearchControl");
			Add<DataPager>("DataPager");
			Add<PagerControl>("PagerControl");
			Add<RangeControl>("RangeControl");
			Add<Flyout>("Flyout");
			Add<SparklineEdit>("Sparkline");
			Add<BrushEdit>("BrushEdit");
			// OrderBy builds a new sorted list with the default string comparer and replaces
			// Previews through its protected setter; for example BrushEdit, added last, ends up
			// ahead of ButtonEdit and Buttons, and All Editors stays before AutoCompleteEdit.
			Previews = Previews.OrderBy(x => x.Header).ToList();
		}

		public override string Header { get { return "Editors"; } }
	}

}
