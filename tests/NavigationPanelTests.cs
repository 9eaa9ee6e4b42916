/*
 * Tests the navigation bar plug-in inside a real, shown Host that also holds four sample plug-ins,
 * one of them Hidden. Most tests open the panel through the View menu item and then inspect the
 * explorer bar that the panel holds. Security.Instance is shared static state, so the one test
 * that sets its flags clears them again in a finally block.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agda.AgdaPS.Security;
using Example;
using log4net.Appender;
using log4net.Core;
using Plugin.UI.NavigationBar;
using PluginInterface;
using vbAccelerator.Components.Controls;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

public class NavigationPanelTests : IDisposable
{
    readonly NavBar navBar = new NavBar();
    readonly Sample users = Sample("Användare", UIPluginCategory.Administration);
    readonly Host host;

    public NavigationPanelTests()
    {
        // Users sits between Loggar and Larm in the add order, so the expected
        // Administration-then-Driftverktyg bars follow category order rather than add order. Dold
        // is Hidden and should get no bar.
        host = new Host(new UIPluginBase[]
        {
            navBar, Sample("Loggar", UIPluginCategory.DriftTools), users,
            Sample("Larm", UIPluginCategory.DriftTools), Sample("Dold", UIPluginCategory.Hidden)
        });
        host.Show();
    }

    public void Dispose()
    {
        host.Dispose();
    }

    static Sample Sample(string name, UIPluginCategory category)
    {
        return new Sample(name, "Om " + name, category, SystemIcons.Information);
    }

    /// <summary>
    /// Sample adds no menu items, so the first entry under the first menu, Visa, is the navigation
    /// bar's.
    /// </summary>
    ToolStripItem MenuItem
    {
        get { return ((ToolStripMenuItem)host.MainMenuStrip.Items[0]).DropDownItems[0]; }
    }

    acclExplorerBar OpenPanel()
    {
        MenuItem.PerformClick();
        return (acclExplorerBar)navBar.NavigationPane.Controls[0];
    }

    [Fact]
    public void HostPutsTheMenuItemUnderTheViewMenu()
    {
        Assert.Equal("Visa", host.MainMenuStrip.Items[0].Text);
        Assert.Equal("Navigationspanelen", MenuItem.Text);
        Assert.NotNull(MenuItem.Image);
    }

    [Fact]
    public void MenuItemOpensThePanelDockedLeftAndRebuildsItOnceClosed()
    {
        OpenPanel();
        NavigationBar first = navBar.NavigationPane;
        Assert.Equal(DockState.DockLeft, first.DockState);
        Assert.Same(navBar.DockPanel, first.DockPanel);

        first.Close();
        // Maintnance comes after every other shown category, so if the rebuilt panel reads the
        // plug-in list again, the new link sits alone in the last bar.
        host.AddPlugin(Sample("Städning", UIPluginCategory.Maintnance));
        acclExplorerBar bars = OpenPanel();

        Assert.True(first.IsDisposed);
        Assert.Equal(DockState.DockLeft, navBar.NavigationPane.DockState);
        Assert.Equal("Städning", bars.Bars.Last().Items.Single().Text);
    }

    [Fact]
    public void PanelHasOneBarPerCategoryWithVisiblePluginsInEnumOrder()
    {
        acclExplorerBar bars = OpenPanel();

        Assert.Equal(new[] { "Administration", "Driftverktyg" }, bars.Bars.Select(b => b.Text));
        // Title icon indexes equal the category enum values: Administration is 0 and DriftTools is
        // 2.
        Assert.Equal(new[] { 0, 2 }, bars.Bars.Select(b => b.IconIndex));
        Assert.Equal(new[] { "Loggar", "Larm" }, bars.Bars[1].Items.Select(i => i.Text));
        ExplorerBarLinkItem link = bars.Bars[0].Items.Single();
        Assert.Equal("Användare", link.Text);
        Assert.Equal("Om Användare", link.ToolTipText);
        Assert.Same(users, link.Tag);
        // Three samples are visible, each link gets its own image, and the order of the indexes is
        // not checked.
        Assert.Equal(3, bars.ImageList.Images.Count);
        Assert.Equal(new[] { 0, 1, 2 }, bars.Bars.SelectMany(b => b.Items).Select(i => i.IconIndex).OrderBy(i => i));
    }

    [Fact]
    public void ClickOnALinkOpensThatPluginAsADocument()
    {
        // OnMouseClick is protected, so the test reaches it through reflection; with the stub's
        // 24-pixel rows, y = 30 falls in row 30 / 24 = 1.
        acclExplorerBar bars = OpenPanel();
        // Row 0 is the Administration title, row 1 its one link.
        typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(bars, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 30, 30, 0) });

        Assert.Equal(DockState.Document, users.MainInterface.DockState);
    }

    [Fact]
    public void InternalToolsShowOnlyTheThreeNamesAndOnlyForAConsultantOrAnInternalDomain()
    {
        foreach (string name in new[] { "Databaskorrigering", "UserInfo UI", "Checksum Generator", "Annat verktyg" })
            host.AddPlugin(Sample(name, UIPluginCategory.InternalTools));
        // Each call builds a fresh NavigationBar, so it reads the Security flags as they are at
        // that moment. The fourth name, Annat verktyg, should never appear.
        Func<string[]> internalLinks = () => ((acclExplorerBar)new NavigationBar(navBar).Controls[0]).Bars
            .Where(b => b.Text == "Interna verktyg").SelectMany(b => b.Items).Select(i => i.Text).ToArray();
        string[] threeNames = { "Databaskorrigering", "UserInfo UI", "Checksum Generator" };

        // All Security flags start false in the stub, so no internal link is expected.
        Assert.Empty(internalLinks());
        try
        {
            Security.Instance.IsAgdaKonsult = true;
            Assert.Equal(threeNames, internalLinks());
            Security.Instance.IsAgdaKonsult = false;
            Security.Instance.AuthorizedInternalHosting = true;
            Assert.Equal(threeNames, internalLinks());
        }
        finally
        {
            // The flags are cleared even when an assertion fails, so that later tests start from
            // an empty grant.
            Security.Instance.IsAgdaKonsult = Security.Instance.AuthorizedInternalHosting = false;
        }
    }

    [Fact]
    public void UnreachablePluginServicesGiveAnEmptyPanelAndALoggedError()
    {
        MemoryAppender log = new MemoryAppender();
        log4net.Config.BasicConfigurator.Configure(log);

        // This NavBar was never passed to AddPlugin, so its Host is not set; the panel is expected
        // to show no bars and log only Error events.
        NavigationBar panel = new NavigationBar(new NavBar());

        Assert.Empty(((acclExplorerBar)panel.Controls[0]).Bars);
        Assert.NotEmpty(log.GetEvents());
        Assert.All(log.GetEvents(), e => Assert.Equal(Level.Error, e.Level));
    }
}
