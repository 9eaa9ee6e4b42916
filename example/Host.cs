// Example host: does the host program's part for the plug-ins it is given, and no more.
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PluginInterface;
using WeifenLuo.WinFormsUI.Docking;

namespace Example
{
    /// <summary>
    /// Main window with the View menu and a DockPanel; hands each plug-in the host and the DockPanel.
    /// </summary>
    public class Host : Form
    {
        readonly DockPanel dockPanel = new DockPanel { Dock = DockStyle.Fill };
        readonly Dictionary<MenuParent, ToolStripMenuItem> menus = new Dictionary<MenuParent, ToolStripMenuItem>
        {
            { MenuParent.ViewMenu, new ToolStripMenuItem("Visa") }
        };

        public PluginHost PluginHost { get; } = new PluginHost();

        public Host(IEnumerable<UIPluginBase> plugins)
        {
            Text = "Exempelvärd";
            Size = new Size(800, 600);
            dockPanel.Theme = new Theme(dockPanel.Theme);
            MainMenuStrip = new MenuStrip();
            foreach (ToolStripMenuItem menu in menus.Values) MainMenuStrip.Items.Add(menu);
            Controls.Add(dockPanel);
            Controls.Add(MainMenuStrip);
            foreach (UIPluginBase plugin in plugins) AddPlugin(plugin);
        }

        public void AddPlugin(UIPluginBase plugin)
        {
            PluginHost.PluginServices.AvailablePlugins.Add(
                new Types.AvailablePlugin { Instance = plugin, AssemblyPath = plugin.GetType().Assembly.Location });
            plugin.Host = PluginHost;
            plugin.DockPanel = dockPanel;
            plugin.Initialize();
            IMenuPlugin menuPlugin = plugin as IMenuPlugin;
            if (menuPlugin == null) return;
            for (int i = 0; i < menuPlugin.MenuItems.Length; i++)
                menus[menuPlugin.MenuParents[i]].DropDownItems.Add(menuPlugin.MenuItems[i]);
        }

        /// <summary>
        /// DockPanelSuite 3.1.1 ships no public theme; this one takes the factories of the panel's default theme.
        /// Its auto-hide strip covers the whole panel under Mono, so the strip is kept hidden, and its pane caption
        /// is empty, so a caption with a close mark takes its place.
        /// </summary>
        class Theme : ThemeBase, DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IDockPaneCaptionFactory
        {
            readonly DockPanelExtender.IAutoHideStripFactory strips;

            public Theme(ThemeBase defaults)
            {
                foreach (PropertyInfo factory in typeof(DockPanelExtender).GetProperties())
                    factory.SetValue(Extender, factory.GetValue(defaults.Extender));
                strips = Extender.AutoHideStripFactory;
                Extender.AutoHideStripFactory = this;
                Extender.DockPaneCaptionFactory = this;
            }

            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                AutoHideStripBase strip = strips.CreateAutoHideStrip(panel);
                strip.VisibleChanged += delegate { strip.Visible = false; };
                return strip;
            }

            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new Caption(pane);
            }
        }

        class Caption : DockPaneCaptionBase
        {
            public Caption(DockPane pane) : base(pane)
            {
            }

            protected override int MeasureHeight()
            {
                return 20;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.FillRectangle(SystemBrushes.InactiveCaption, ClientRectangle);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, SystemColors.InactiveCaptionText,
                    TextFormatFlags.VerticalCenter);
                TextRenderer.DrawText(e.Graphics, "×", Font, new Rectangle(Width - Height, 0, Height, Height),
                    SystemColors.InactiveCaptionText);
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                if (e.X >= Width - Height) DockPane.CloseActiveContent();
            }
        }
    }
}
