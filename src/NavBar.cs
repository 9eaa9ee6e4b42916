/*
 * Registers a hidden UI plugin that adds one View menu entry, which shows the navigation pane
 * docked at the left of the host's dock panel. Initialize must run before MenuItems is read,
 * because it creates the item that array returns. The pane is built on first use and built again
 * after the user has closed and disposed it.
 */
using System;
using PluginInterface;
using System.Windows.Forms;
using log4net;
using System.Reflection;

namespace Plugin.UI.NavigationBar
{
    public class NavBar : UIPluginBase, IMenuPlugin
	{
        /// <summary>
        /// The main logger for exceptions and execution information.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        NavigationBar navigationBar;
        ToolStripMenuItem _menuItemNavigationPane;
        /// <summary>
        /// Supplies the menu item's image, which Initialize looks up by key from the Resources
        /// type.
        /// </summary>
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Resources));

        public NavBar()
            : base()
        {
        }

        public override String Name
        {
            get { return "Navigation bar UI"; }
        }

        public override String Description
        {
            get { return "Visar länkar till UI plugins i samma stil som XP mappar."; }
        }

        public override String Author
        {
            get { return "Per Exempelsson"; }
        }

        public override void Initialize()
        {
            _menuItemNavigationPane = new ToolStripMenuItem(this.Caption);
            _menuItemNavigationPane.Image = (global::System.Drawing.Image)(this.resources.GetObject("MultiplePagesHS"));
            _menuItemNavigationPane.Click += new System.EventHandler(this._menuItemNavigationPane_Click);
        }

        public override void Dispose()
        {
        }

        public override string Caption
        {
            get { return "Navigationspanelen"; }
        }

        public override UIPluginCategory Category
        {
            // Hidden keeps this plugin out of NavigationBar's own groups, because that class skips
            // this category.
            get { return UIPluginCategory.Hidden; }
        }

        public override WeifenLuo.WinFormsUI.Docking.DockContent MainInterface
        {
            get { return NavigationPane; }
        }

        public NavigationBar NavigationPane
        {
            get
            {
                // A closed dock window is disposed and cannot be shown again, so a new pane is
                // built; otherwise the same instance is reused.
                if (navigationBar == null || navigationBar.IsDisposed) navigationBar = new NavigationBar(this);
                return navigationBar;
            }
        }

        void _menuItemNavigationPane_Click(object sender, EventArgs e)
        {
            // Each click docks the pane on the left edge of the host's dock panel.
            this.NavigationPane.Show(this.DockPanel, WeifenLuo.WinFormsUI.Docking.DockState.DockLeft);
        }

        #region IMenuPlugin Members

        public MenuParent[] MenuParents
        {
            get { return new MenuParent[] { MenuParent.ViewMenu }; }
        }
		
		public ToolStripMenuItem[] MenuItems
        {
            // Builds a new array on each call; its single element is null until Initialize has
            // run.
            get { return new ToolStripMenuItem[] { _menuItemNavigationPane }; }
        }

        #endregion
    }
}
