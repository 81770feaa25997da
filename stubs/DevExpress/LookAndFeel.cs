// Stands in for DevExpress.LookAndFeel: the application's look (skin name); changing it raises StyleChanged.
using System;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        private string m_skinName = "Default";

        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public event EventHandler StyleChanged;

        /// <summary>
        /// This is always the same object, whatever UseDefaultLookAndFeel says, whereas DevExpress
        /// gives the parent's look while that flag is set.
        /// </summary>
        public UserLookAndFeel ActiveLookAndFeel => this;

        public string SkinName
        {
            get => m_skinName;
            set => SetSkinStyle(value);
        }

        public bool UseDefaultLookAndFeel { get; set; } = true;

        public void SetSkinStyle(string skinName)
        {
            if (m_skinName == skinName)
                return;
            m_skinName = skinName;
            StyleChanged?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString() => m_skinName;
    }
}
