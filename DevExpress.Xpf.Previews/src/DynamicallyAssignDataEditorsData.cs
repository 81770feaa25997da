namespace DevExpress.Xpf.Previews {
    /// <summary>
    /// The object DynamicallyAssignDataEditorsMetadata describes: a password and multi-line notes.
    /// </summary>
    public class DynamicallyAssignDataEditorsData {
        public string Password { get; set; }
        public string Notes { get; set; }
    }
}
