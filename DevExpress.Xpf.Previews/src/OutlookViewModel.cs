namespace DevExpress.Xpf.Previews {
    /// <summary>
    /// The view model every preview module holds (PreviewModuleBase.OutlookViewModel) for its markup to bind to.
    /// </summary>
    public class OutlookViewModel {
    }
}
