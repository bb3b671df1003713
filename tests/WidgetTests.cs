using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SDDLib;
using User_Interface;
using Xunit;

public class WidgetTests : IDisposable
{
    readonly RegistryWrapper reg = new RegistryWrapper("Client Tools");

    // Each test starts with a server address where nothing answers, unless it sets its own.
    public WidgetTests()
    {
        Dispose();
        reg.URL = "http://127.0.0.1:" + SdServer.FreePort() + "/";
    }

    public void Dispose()
    {
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\melnefen\Client Tools", false);
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\melnefen\Toolbar", false);
        File.Delete("searchlog.sdf");
        File.Delete("sdclienttools.log");
    }

    [Fact]
    public void StartsAtItsSavedPlaceAndWarnsOfAWrongPassword()
    {
        using (var server = new SdServer())
        {
            reg.XPos = 30;
            reg.YPos = 40;
            reg.IsLocked = true;
            reg.ShowWidget = false;
            reg.URL = server.Url;
            reg.Pass = "feil";
            // The taskbar toolbar's key is there, but holds no show value.
            Registry.CurrentUser.CreateSubKey(@"Software\melnefen\Toolbar").Close();
            WithWidget(widget =>
            {
                Assert.Equal(new System.Drawing.Point(30, 40), widget.Location);
                Assert.Equal(0, widget.Opacity);
                Assert.True(Field<ToolStripMenuItem>(widget, "låsWidgetToolStripMenuItem").Checked);
                Assert.NotNull(OpenForm("Brukernavnet og passorder oppgitt stemmer ikke"));
            });
        }
    }

    [Fact]
    public void MenuItemsStoreWhatTheyChange()
    {
        WithWidget(widget =>
        {
            Click(widget, "visWidgetToolStripMenuItem");
            Assert.Equal(0, widget.Opacity);
            Assert.False(reg.ShowWidget);
            Click(widget, "visWidgetToolStripMenuItem");
            Assert.Equal(1, widget.Opacity);
            Assert.True(reg.ShowWidget);

            Click(widget, "låsWidgetToolStripMenuItem");
            Assert.True(reg.IsLocked);

            Click(widget, "bringWidgetFremToolStripMenuItem");
            Click(widget, "omToolStripMenuItem");
            OpenForm("Om").Close();
        });
    }

    [Fact]
    public void DraggingMovesTheWidgetAndStoresItsPlaceUnlessLocked()
    {
        WithWidget(widget =>
        {
            Mouse(widget, "Down", 10, 10);
            Mouse(widget, "Move", 25, 30);
            Mouse(widget, "Up", 25, 30);
            Assert.Equal(new System.Drawing.Point(215, 220), widget.Location);
            Assert.Equal(215, reg.XPos);
            Assert.Equal(220, reg.YPos);

            Click(widget, "låsWidgetToolStripMenuItem");
            Mouse(widget, "Down", 10, 10);
            Mouse(widget, "Move", 50, 50);
            Assert.Equal(new System.Drawing.Point(215, 220), widget.Location);
        });
    }

    [Fact]
    public void PreferencesStoreTheSettingsThenAutocompleteAndTheSignInFollow()
    {
        using (var server = new SdServer())
        {
            reg.URL = server.Url;
            reg.User = "ola";
            reg.Pass = "hemmelig";
            WithWidget(widget =>
            {
                Answer<Options>(options =>
                {
                    Field<TextBox>(options, "passBox").Text = "feil";
                    Field<CheckBox>(options, "autoCompleteBox").Checked = false;
                    Field<Button>(options, "okButton").PerformClick();
                });
                Click(widget, "valgToolStripMenuItem");
                Assert.Equal("feil", reg.Pass);
                Assert.False(reg.AutoComplete);
                Assert.Equal(AutoCompleteMode.None, Field<TextBox>(widget, "textBox1").AutoCompleteMode);
                Assert.NotNull(OpenForm("Brukernavnet og passorder oppgitt stemmer ikke"));
            });
        }
    }

    [Fact]
    public void SearchOpensTheQueryInTheBrowserAndRemembersIt()
    {
        using (var server = new SdServer())
        using (var browser = new RecordingBrowser())
        {
            WithWidget(widget =>
            {
                reg.URL = "http://example.com";
                // No server is set: notConfigured leads to the preferences, and the search goes on once they are stored.
                Answer<notConfigured>(nc => Field<Button>(nc, "optionsButton").PerformClick());
                Answer<Options>(options =>
                {
                    Field<TextBox>(options, "urlBox").Text = server.Url;
                    Field<NumericUpDown>(options, "portBox").Value = new Uri(server.Url).Port;
                    Field<TextBox>(options, "userBox").Text = "ola";
                    Field<TextBox>(options, "passBox").Text = "hemmelig";
                    Field<Button>(options, "okButton").PerformClick();
                });
                TextBox box = Field<TextBox>(widget, "textBox1");
                box.Text = " skriver feil ";
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
                Assert.Equal("http://ola:hemmelig@127.0.0.1:" + new Uri(server.Url).Port + "/?q=skriver%20feil", browser.Address());
            });
            Assert.True(File.Exists("searchlog.sdf"));
            WithWidget(widget => Assert.Contains("skriver feil", Field<TextBox>(widget, "textBox1").AutoCompleteCustomSource.Cast<string>()));
        }
    }

    [Fact]
    public void SearchWithAWrongPasswordIsDroppedAndLogged()
    {
        using (var server = new SdServer())
        using (var browser = new RecordingBrowser())
        {
            reg.URL = server.Url;
            reg.Pass = "feil";
            WithWidget(widget =>
            {
                Answer<wrongUserOrPassword>(dialog => Field<Button>(dialog, "avbrytButton").PerformClick());
                Mouse(widget, "Up", 350, 30);
            });
            Assert.Null(browser.Address());
            Assert.Contains("Password or user is incorrect", File.ReadAllText("sdclienttools.log"));
        }
    }

    [Fact]
    public void AvsluttLogsAndEndsTheProgram()
    {
        Assert.Equal("", Run.Mono("tests.exe"));
        Assert.Contains("Applikasjonen avslutter", File.ReadAllText("sdclienttools.log"));
    }

    // mono tests.exe: a Widget in a process of its own, ended through its Avslutt menu item.
    static void Main()
    {
        WithWidget(widget => Click(widget, "avsuttToolStripMenuItem"));
        Console.Write("kjører fortsatt");
    }

    // Runs a Widget as Program does, on a thread of its own, since Widget names its thread.
    static void WithWidget(Action<Widget> test)
    {
        Exception failure = null;
        var thread = new Thread(() =>
        {
            try
            {
                using (var widget = new Widget())
                {
                    widget.Show();
                    test(widget);
                }
            }
            catch (Exception e)
            {
                failure = e;
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (failure != null)
        {
            ExceptionDispatchInfo.Capture(failure).Throw();
        }
    }

    // Answers the next dialog of type T once it is shown on this thread.
    static void Answer<T>(Action<T> answer) where T : Form
    {
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is T)
                {
                    timer.Stop();
                    answer((T)form);
                    return;
                }
            }
        };
        timer.Start();
    }

    static Form OpenForm(string text)
    {
        foreach (Form form in Application.OpenForms)
        {
            if (form.Text == text)
            {
                return form;
            }
        }
        return null;
    }

    static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    static void Click(Widget widget, string item)
    {
        Field<ToolStripMenuItem>(widget, item).PerformClick();
    }

    static void Mouse(Widget widget, string what, int x, int y)
    {
        typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(widget, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
    }
}
