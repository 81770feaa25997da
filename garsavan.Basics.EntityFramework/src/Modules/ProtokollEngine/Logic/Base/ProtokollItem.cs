/*
 * Holds one log entry's values in memory. Its constructors take either a raw state number and text
 * or a ProtkollState value, whose numeric value becomes State and whose name becomes StateText.
 * Constructors without a category leave IsGlobalCategory true, and those with a category set it
 * false.
 */
using System;

namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic.Base
{
    public class ProtokollItem
    {
        public int CoherenceId;
        public int GroupTan { get; set; }

        public string CategoryName { get; set; }
        public short Mandant { get; set; }
        public int State { get; set; }
        public string StateText { get; set; }
        public string Messsage { get; set; }
        public string Data1 { get; set; }
        public string Data2 { get; set; }
        public string Data3 { get; set; }
        public string Data4 { get; set; }
        public string NavigationKey { get; set; }

        /// <summary>
        /// Set when the object is created, so an entry carries its local creation time unless this
        /// is overwritten.
        /// </summary>
        public DateTime ZeitStempel { get; set; } = DateTime.Now;

        /// <summary>
        /// The three-argument constructor runs first, and the category and flag are set after
        /// state, text and message.
        /// </summary>
        public ProtokollItem(string categoryName, int state, string stateText, string message) : this(state, stateText, message)
        {
            CategoryName = categoryName;
            IsGlobalCategory = false;
        }

        public bool IsGlobalCategory { get; } = true;

        public ProtokollItem(int state, string stateText, string message)
        {
            State = state;
            StateText = stateText;
            Messsage = message;
        }

        public ProtokollItem(string categoryName, ProtkollState state, string message) : this(categoryName, (int)state, state.ToString(), message)
        {
        }

        public ProtokollItem(ProtkollState state, string message) : this((int)state, state.ToString(), message)
        {
        }
    }
}
