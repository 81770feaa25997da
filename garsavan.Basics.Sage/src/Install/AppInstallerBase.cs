using garsavan.Basics.Sage.Install.ClassMenu;
using garsavan.Basics.Sage.Install.CommonMethod;
using garsavan.Basics.Sage.Install.Dcm;
using garsavan.Basics.Sage.Install.Menu;
using garsavan.Basics.Sage.Install.MenuButtons;
using System.Collections.Generic;

namespace garsavan.Basics.Sage.Install
{
    /// <summary>
    /// Class AppInstallerBase
    /// </summary>
    public abstract class AppInstallerBase
    {
        /// <summary>
        /// Gets or sets the class menu.
        /// </summary>
        /// <value>The class menu.</value>
        public List<AppClassMenuEntry> ClassMenu { get; set; }

        /// <summary>
        /// Gets or sets the common method.
        /// </summary>
        /// <value>The common method.</value>
        public List<AppCommonMethodEntry> CommonMethod { get; set; }

        /// <summary>
        /// Gets or sets the menu buttons.
        /// </summary>
        /// <value>The menu buttons.</value>
        public List<AppMenuButtonsEntry> MenuButtons { get; set; }

        /// <summary>
        /// Gets or sets the menu.
        /// </summary>
        /// <value>The menu.</value>
        public List<AppMenuEntry> Menu { get; set; }

        /// <summary>
        /// Gets or sets the DCM.
        /// </summary>
        /// <value>The DCM.</value>
        public List<AppDcmEntry> Dcm { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="garsavan.Basics.Sage.Install.AppInstallerBase" /> class.
        /// </summary>
        protected AppInstallerBase()
        {
            // Every list starts empty so AppInstaller can append a subclass's entries even when
            // its Init adds nothing.
            this.ClassMenu = new List<AppClassMenuEntry>();
            this.CommonMethod = new List<AppCommonMethodEntry>();
            this.MenuButtons = new List<AppMenuButtonsEntry>();
            this.Menu = new List<AppMenuEntry>();
            this.Dcm = new List<AppDcmEntry>();
        }

        /// <summary>
        /// Initializes this instance
        /// </summary>
        public abstract void Init();
    }
}
