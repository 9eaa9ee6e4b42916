/*
 * Starts the example host with the navigation bar plug-in and four sample plug-ins, each in its
 * own category, and defines Sample, a plug-in that only returns its constructor values and a
 * window. Main sets up log4net before the Host is built and then runs the Host form as the
 * application's message loop. A Sample's window is made on first use and made again once the old
 * one has been disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PluginInterface;
using WeifenLuo.WinFormsUI.Docking;

namespace Example
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Logging is configured first because the Host constructor already calls each
            // plug-in's Initialize.
            log4net.Config.BasicConfigurator.Configure();
            Application.Run(new Host(new UIPluginBase[]
            {
                new Plugin.UI.NavigationBar.NavBar(),
                new Sample("Användare", "Lägger upp och ändrar användare.", UIPluginCategory.Administration, SystemIcons.Shield),
                new Sample("Behörigheter", "Delar ut behörigheter.", UIPluginCategory.AdminTools, SystemIcons.Question),
                new Sample("Loggar", "Visar körloggar.", UIPluginCategory.DriftTools, SystemIcons.Information),
                new Sample("Databaskorrigering", "Rättar data i databasen.", UIPluginCategory.InternalTools, SystemIcons.Warning),
            }));
        }
    }

    /// <summary>
    /// A small sample plug-in whose window is a label with its caption.
    /// </summary>
    public class Sample : UIPluginBase
    {
        readonly string name, description;
        readonly UIPluginCategory category;
        DockContent window;

        public Sample(string name, string description, UIPluginCategory category, Icon icon)
        {
            this.name = name;
            this.description = description;
            this.category = category;
            Icon = icon;
        }

        public override string Name { get { return name; } }
        public override string Description { get { return description; } }
        public override string Author { get { return "Exempel"; } }
        public override string Caption { get { return name; } }
        public override UIPluginCategory Category { get { return category; } }
        public override void Initialize() { }
        public override void Dispose() { }

        public override DockContent MainInterface
        {
            get
            {
                // A DockContent that is closed without HideOnClose is disposed, so without the
                // IsDisposed check a reopened plug-in would hand back a dead form.
                if (window == null || window.IsDisposed)
                {
                    window = new DockContent { Text = name };
                    window.Controls.Add(new Label { Text = name, Dock = DockStyle.Fill });
                }
                return window;
            }
        }
    }
}
