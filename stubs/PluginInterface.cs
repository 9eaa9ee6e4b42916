// Stand-in for the host program's plug-in contract (PluginInterface, PluginServices, Types), which ships with
// the host and cannot be had. Written from the calls in src/: only the members that src/ uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace PluginInterface
{
    /// <summary>
    /// Plug-in categories; each shown value is the index of its title image in the navigation panel.
    /// </summary>
    public enum UIPluginCategory
    {
        [Description("Administration")] Administration,
        [Description("Administrativa verktyg")] AdminTools,
        [Description("Driftverktyg")] DriftTools,
        [Description("Interna verktyg")] InternalTools,
        [Description("Underhåll")] Maintnance,
        Hidden
    }

    public enum MenuParent { ViewMenu }

    public interface IUIPlugin
    {
        DockContent MainInterface { get; }
        void Show(DockState dockState);
    }

    public interface IMenuPlugin
    {
        MenuParent[] MenuParents { get; }
        ToolStripMenuItem[] MenuItems { get; }
    }

    /// <summary>
    /// The host as its plug-ins see it.
    /// </summary>
    public class PluginHost
    {
        public PluginServices.IPluginServices PluginServices { get; } = new PluginServices.Services();
    }

    public abstract class UIPluginBase : IUIPlugin, IDisposable
    {
        public abstract string Name { get; }
        public abstract string Description { get; }
        public abstract string Author { get; }
        public abstract string Caption { get; }
        public abstract UIPluginCategory Category { get; }
        public abstract DockContent MainInterface { get; }
        public abstract void Initialize();
        public abstract void Dispose();

        public Icon Icon { get; set; }
        public PluginHost Host { get; set; }
        public DockPanel DockPanel { get; set; }

        public Image ImageFromIcon(Icon icon)
        {
            return icon.ToBitmap();
        }

        public void Show(DockState dockState)
        {
            MainInterface.Show(DockPanel, dockState);
        }
    }
}

namespace PluginServices
{
    public interface IPluginServices
    {
        List<Types.AvailablePlugin> AvailablePlugins { get; }
    }

    class Services : IPluginServices
    {
        public List<Types.AvailablePlugin> AvailablePlugins { get; } = new List<Types.AvailablePlugin>();
    }
}

namespace Types
{
    public class AvailablePlugin
    {
        public object Instance { get; set; }
        public string AssemblyPath { get; set; }
    }
}
