/*
 * Builds a docked panel that lists UI plugins as links grouped by plugin category, and opens the
 * clicked plugin as a document tab. The constructor stores the hosting NavBar, lets the designer
 * code create the explorer bar and image lists, and then fills the bar once from the host's plugin
 * list. Each category except Hidden becomes a group titled by its Description attribute, only
 * plugins that pass the category and security filter get a link, and empty groups are dropped.
 * Each link keeps its plugin in Tag, and the item click handler reads it back from there.
 */
using System;
using vbAccelerator.Components.Controls;
using vbAccelerator.Components;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using PluginInterface;
using Agda.AgdaPS.Security;
using System.Reflection;
using System.ComponentModel;
using log4net;

namespace Plugin.UI.NavigationBar
{
    public class NavigationBar : DockContent
    {
        /// <summary>
        /// The main logger for exceptions and execution information.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        System.ComponentModel.IContainer components = null;
        private ImageList imageListMain;
        private acclExplorerBar barNav;
        private ImageList imageListTitles;
        private ToolTip toolTip;
        private Guid guid = Guid.NewGuid();

        /// <summary>
        /// Creates a new instane of NavigationBar
        /// </summary>
        /// <param name="navPane">A the host of this control</param>
        public NavigationBar(NavBar navPane)
        {
            // Must be set before Initialize, which reaches the plugin list through navPane.Host.
            this.navPane = navPane;
            InitializeComponent();
            Initialize();
        }

        private void NavigationBar_DockStateChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets the back color of a container
        /// </summary>
        /// <param name="control">the container to set the back color</param>
        private void SetBackColors(Panel control)
        {
            control.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.InactiveCaptionText);
        }

        void explorerBarTreeViewUI_AfterSelect(object sender, TreeNodeMouseClickEventArgs e)
        {
            IUIPlugin ui = (IUIPlugin)e.Node.Tag;
            ui.Show(DockState.Document);
        }

        private void NavigationBar_Load(object sender, EventArgs e)
        {

        }

        // Converts from enum value to a single string decribed by the description attribute, or the ToString method if 
        // there is no description attribute.
        public static string GetDescription(Enum value)
        {
            // Looks up the enum field whose name matches the value, so that the attributes
            // declared on that member can be read.
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            // No description attribute was found, return the name.
            if (attributes.Length <= 0)
            {
                return value.ToString();
            }

            // Only the first attribute counts; a member marked Description("Tools") yields
            // "Tools", and an unmarked member yields its own name.
            return attributes[0].Description;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            // Runs after InitializeComponent, so the XP style replaces the Classic style set
            // there.
            barNav.Mode = ExplorerBarMode.Xp;
            barNav.DrawingStyle = ExplorerBarDrawingStyle.XP;
            foreach (UIPluginCategory cat in Enum.GetValues(typeof(UIPluginCategory)))
            {
                if (cat == UIPluginCategory.Hidden) continue;
                ExplorerBar explorerBar = new ExplorerBar();
                explorerBar.CanExpand = true;
                explorerBar.Text = GetDescription(cat);
                // Casting the category to int gives the group's icon index, so the order of the
                // enum values must match the order of the group images the bar draws from.
                explorerBar.IconIndex = (int)cat;
                                
                                // Iterate through all plugins to find the ones belonging to this category.
                try {
                    PluginServices.IPluginServices ps = this.navPane.Host.PluginServices;
                    // Locks the shared plugin collection while enumerating it, so other code that
                    // locks the same object cannot change it mid-loop.
                    lock (ps.AvailablePlugins)
                    {
                        foreach (Types.AvailablePlugin ap in ps.AvailablePlugins)
                        {
                            try
                            {
                                if (ap.Instance is UIPluginBase)
                                {
                                    UIPluginBase uiPlugin = (UIPluginBase)ap.Instance;

                                    if (uiPlugin.Category == cat)
                                    {
                                        // Administration, AdminTools, DriftTools and Maintnance
                                        // plugins are always listed.
                                        bool validViewForPlugin = (uiPlugin.Category == UIPluginCategory.Administration || uiPlugin.Category == UIPluginCategory.AdminTools);
                                        validViewForPlugin |= (uiPlugin.Category == UIPluginCategory.DriftTools);
                                        validViewForPlugin |= (uiPlugin.Category == UIPluginCategory.Maintnance);
                                        // InternalTools plugins are listed only under these three
                                        // exact names, and only when one of the security checks on
                                        // the same line passes. Plugins in any other category add
                                        // no links.
                                        validViewForPlugin |= (uiPlugin.Category == UIPluginCategory.InternalTools && uiPlugin.Name == "Databaskorrigering" && (Security.Instance.IsAgdaKonsult || ValidAgdaDomains));
                                        validViewForPlugin |= (uiPlugin.Category == UIPluginCategory.InternalTools && uiPlugin.Name == "UserInfo UI" && (Security.Instance.IsAgdaKonsult || ValidAgdaDomains));
                                        validViewForPlugin |= (uiPlugin.Category == UIPluginCategory.InternalTools && uiPlugin.Name == "Checksum Generator" && (Security.Instance.IsAgdaKonsult || ValidAgdaDomains));
                                        if (validViewForPlugin)
                                        {
                                            ExplorerBarLinkItem item = new ExplorerBarLinkItem();
                                            item.Text = uiPlugin.Caption;
                                            item.ToolTipText = uiPlugin.Description;
                                            int iconIndex = this.imageListMain.Images.Add(uiPlugin.ImageFromIcon(uiPlugin.Icon),
                                                                                 System.Drawing.Color.Transparent);
                                            item.IconIndex = iconIndex;
                                            // barNav_ItemClick reads the plugin back from this Tag
                                            // to open it.
                                            item.Tag = uiPlugin;
                                            explorerBar.Items.Add(item);

                                        }
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                // A failing plugin is reported and skipped, and the rest of this
                                // category is still processed.
                                MessageBox.Show(ap.AssemblyPath + String.Format(" kunde inte initieras korrekt.\n{0}", exc.Message),
                                    "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                } 
                catch (Exception exc)
                {
                    // A failure outside a single plugin, such as while reaching the plugin
                    // services, is logged, and the loop moves on to the next category.
                    NavigationBar.logger.Error("Fel vid initiering av navigationspanelen.", exc);
                }

                // Categories without permitted plugins leave no empty header.
                if (explorerBar.Items.Count > 0)
                {
                    barNav.Bars.Add(explorerBar);
                }
			}
        }

        /// <summary>
        /// Gets a value indicating whether the domain is valid for this Agda application.
        /// </summary>
        static bool ValidAgdaDomains
        {
            get
            {
                // True when any one of the three internal authorization flags is set.
                return 
                    Security.Instance.AuthorizedInternal ||
                    Security.Instance.AuthorizedInternalHosting ||
                    Security.Instance.AuthorizedInternalTestDomain;
            }
        }

        private void barNav_ItemClick(object sender, ExplorerBarItemClickEventArgs e)
        {
            // Initialize stores a UIPluginBase in every link's Tag, so this cast holds for those
            // links; the plugin opens as a tabbed document.
            IUIPlugin ui = (IUIPlugin)e.Item.Tag;
            ui.Show(DockState.Document);
        }

        private void barNav_Load(object sender, EventArgs e)
        {

        }

        private void Navigationbar_Shown(object sender, EventArgs e)
        {
        }

        NavBar navPane;

        protected override void Dispose(bool disposing)
        {
            // components owns the image lists and the tooltip, so disposing it releases them
            // together with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationBar));
            this.imageListMain = new System.Windows.Forms.ImageList(this.components);
            this.barNav = new vbAccelerator.Components.Controls.acclExplorerBar();
            this.imageListTitles = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // imageListMain
            // 
            this.imageListMain.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListMain.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListMain.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // barNav
            // 
            this.barNav.AnimateStateChanges = true;
            this.barNav.BackColorEnd = System.Drawing.Color.Empty;
            this.barNav.BackColorStart = System.Drawing.Color.Empty;
            this.barNav.Dock = System.Windows.Forms.DockStyle.Fill;
            this.barNav.DrawingStyle = vbAccelerator.Components.Controls.ExplorerBarDrawingStyle.Classic;
            this.barNav.Font = new System.Drawing.Font("Tahoma", 8.6F);
            this.barNav.ImageList = this.imageListMain;
            this.barNav.Location = new System.Drawing.Point(0, 0);
            this.barNav.Mode = vbAccelerator.Components.Controls.ExplorerBarMode.Xp;
            this.barNav.Name = "barNav";
            this.barNav.Redraw = true;
            this.barNav.ShowFocusRect = true;
            this.barNav.Size = new System.Drawing.Size(242, 409);
            this.barNav.TabIndex = 0;
            this.barNav.TitleImageList = this.imageListTitles;
            this.barNav.ToolTip = this.toolTip;
            this.barNav.ItemClick += new vbAccelerator.Components.Controls.ExplorerBarItemClickEventHandler(this.barNav_ItemClick);
            this.barNav.Load += new System.EventHandler(this.barNav_Load);
            // 
            // imageListTitles
            // 
            this.imageListTitles.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTitles.ImageStream")));
            this.imageListTitles.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTitles.Images.SetKeyName(0, "stor_verktyg_2.png");
            this.imageListTitles.Images.SetKeyName(1, "stor_admverktyg_2.png");
            this.imageListTitles.Images.SetKeyName(2, "stor_driftverktyg.png");
            this.imageListTitles.Images.SetKeyName(3, "stor_internaverktyg_2.png");
            this.imageListTitles.Images.SetKeyName(4, "kblackbox.png");
            // 
            // NavigationBar
            // 
            this.ClientSize = new System.Drawing.Size(242, 409);
            this.Controls.Add(this.barNav);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NavigationBar";
            this.TabText = "Navigationspanelen";
            this.Text = "Navigationspanelen";
            this.DockStateChanged += new System.EventHandler(this.NavigationBar_DockStateChanged);
            this.Shown += new System.EventHandler(this.Navigationbar_Shown);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
