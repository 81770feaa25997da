namespace SelsaRen.Backup.UI.Classes 
{
    /// <summary>
    /// Wraps any object with a check state for selection grids.
    /// </summary>
    public class SelectableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectableObject" /> class.
        /// </summary>
        /// <param name="selected">if set to <c>true</c> [selected].</param>
        /// <param name="obj">The object.</param>
        public SelectableObject( bool selected, object obj )
        {
            // Selected and Checker share one backing value; setting either changes both.
            Selected = selected;
            Obj = obj;
        }

        /// <summary>
        /// Gets or sets the selected.
        /// </summary>
        /// <value>
        /// The selected.
        /// </value>
        public bool Checker { get; set; }
        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <value>
        /// The object.
        /// </value>
        public object Obj { get; private set; }
        /// <summary>
        /// Gets the object to string.
        /// </summary>
        /// <value>
        /// The object to string.
        /// </value>
        public string ObjToString { get { return Obj.ToString(); } }

        /// <summary>
        /// Gets or sets the selected.
        /// </summary>
        /// <value>
        /// The selected.
        /// </value>
        public bool Selected 
        {
            get { return Checker; }
            set { Checker = value; } 
        }
    }
}
