/*
 * Checks that the main form starts with its icon, menus, toolbar and a splash that closes by
 * itself, that the File and Window menus create, close and arrange MDI children, and that About
 * shows the assembled program text. Each test drives the form through WithMain on the shared UI
 * thread and pumps messages after clicks, so layout changes take effect before they are read.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static BTDMMlab.Tests.TestUi;

namespace BTDMMlab.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void StartBuildsMainFormWithResourcesMenusAndSplash()
		{
			WithMain(main =>
			{
				Assert.NotNull(main.Icon);
				Assert.Equal(new[] { "&File", "&Window", "&Help" }, main.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
				ToolStrip strip = main.Controls.OfType<ToolStrip>().Single();
				Assert.All(strip.Items.OfType<ToolStripButton>(), b => Assert.NotNull(b.Image));
				// The count covers every toolbar item, not only the buttons checked above.
				Assert.Equal(12, strip.Items.Count);
				// the splash shows at start and closes itself about two seconds later
				Form splash = Application.OpenForms.OfType<frmSplash>().Single(f => f.Owner == main);
				Assert.True(splash.Visible);
				Assert.True(PumpUntil(() => splash.IsDisposed, 4000));
			});
		}

		[Fact]
		public void FileAndWindowMenusOpenCloseAndArrangeChildren()
		{
			WithMain(main =>
			{
				MenuItem file = main.Menu.MenuItems[0];
				MenuItem window = main.Menu.MenuItems[1];
				Assert.Equal(new[] { "New &Multiple", "New &Single", "&Close", "E&xit" }, file.MenuItems.Cast<MenuItem>().Select(m => m.Text));
				Assert.Equal(new[] { "&Cascade", "Tile &Vertical", "Tile &Horizontal" }, window.MenuItems.Cast<MenuItem>().Select(m => m.Text));
				Assert.True(window.MdiList);

				file.MenuItems[0].PerformClick();
				file.MenuItems[0].PerformClick();
				// New Multiple adds another child on each click.
				Assert.Equal(2, main.MdiChildren.OfType<frmMChild>().Count());
				file.MenuItems[1].PerformClick();
				Form single = main.MdiChildren.OfType<frmSChild>().Single();
				Pump(200);
				Assert.Equal(200, single.Top);
				file.MenuItems[1].PerformClick();
				// New Single reuses its one window while that window stays open.
				Assert.Same(single, main.MdiChildren.OfType<frmSChild>().Single());

				window.MenuItems[1].PerformClick();
				Pump(200);
				Form[] children = main.MdiChildren;
				// Tile Vertical places children side by side: each has a distinct Left and all sit
				// at the top.
				Assert.Equal(children.Length, children.Select(c => c.Left).Distinct().Count());
				Assert.All(children, c => Assert.Equal(0, c.Top));
				window.MenuItems[2].PerformClick();
				Pump(200);
				Assert.Equal(children.Length, children.Select(c => c.Top).Distinct().Count());
				Assert.All(children, c => Assert.Equal(0, c.Left));
				window.MenuItems[0].PerformClick();
				Pump(200);
				Assert.Equal(children.Length, children.Select(c => c.Location).Distinct().Count());

				Form active = main.MdiChildren.OfType<frmMChild>().First();
				active.Activate();
				Pump(200);
				// Read back from the form, because the child the form reports as active is the one
				// Close acts on.
				active = main.ActiveMdiChild;
				file.MenuItems[2].PerformClick();
				Pump(200);
				Assert.True(active.IsDisposed);
				// One of the three children is closed, which leaves two.
				Assert.Equal(2, main.MdiChildren.Length);

				// New Single after Close on that window makes it anew
				single.Activate();
				Pump(200);
				file.MenuItems[2].PerformClick();
				Pump(200);
				Assert.True(single.IsDisposed);
				file.MenuItems[1].PerformClick();
				Form again = main.MdiChildren.OfType<frmSChild>().Single();
				Assert.False(again.IsDisposed);
				// A disposed single window is replaced by a new visible one rather than reused.
				Assert.True(again.Visible);
			});
		}

		[Fact]
		public void AboutShowsTitleDescriptionCopyrightAndVersion()
		{
			WithMain(main =>
			{
				string text = null;
				Modal(() => Handler(main, "mnuHelpAbout_Click"), f =>
				{
					// The About dialog holds one label, and its text is read before OK closes the
					// dialog.
					text = All(f).OfType<Label>().Single().Text;
					Click("OK")(f);
				});
				Assert.Equal("BTDMMlab\n\nData logger for the BTDMM digital multimeter\n\nCopyright © BTDMMlab developers\n\nVer 1.0.0.0", text);
			});
		}
	}
}
