/*
 * Runs a borderless, shaped desktop search box and a tray icon whose menu shows, locks, raises and
 * configures it. Position, lock state, visibility, autocomplete and server credentials are read
 * from and written back through the RegistryWrapper in reg. Past search terms are kept in
 * autocomplist and in a binary file in the working directory. A search starts from Enter or a
 * click on the drawn button. It loops through configuration and credential dialogs until the
 * server check passes or the user gives up, then sends the query to the default browser and saves
 * the history. Each balloon message starts a timer that later clears it by toggling the tray icon.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Collections;
using SDDLib;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Microsoft.Win32;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace User_Interface
{
    /// <summary>
    /// The form is the search widget itself; the tray icon and its menu stay available even while
    /// the form is made invisible with Opacity 0.
    /// </summary>
    public class Widget : Form
    {
        // taskbar management
        [DllImport("Taskbarlib.dll",CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        static extern int ActivateAddressBand();

        private System.ComponentModel.IContainer components;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem omToolStripMenuItem;
        private ToolStripMenuItem valgToolStripMenuItem;
        private ToolStripMenuItem avsuttToolStripMenuItem;
        private TextBox textBox1;
        private ToolStripMenuItem åpneFilToolStripMenuItem;
        private ToolStripMenuItem åpneTilhørendeMappeToolStripMenuItem;
        private ToolStripMenuItem filEgenskaperToolStripMenuItem;
        private ContextMenuStrip fileMenu;
        private ToolStripMenuItem visWidgetToolStripMenuItem;
        private ToolStripMenuItem låsWidgetToolStripMenuItem;
        private ToolStripMenuItem bringWidgetFremToolStripMenuItem;

        /// <summary>
        /// Holds the persisted settings; every menu toggle and drag writes through it at once, so
        /// nothing has to be saved on exit.
        /// </summary>
        private RegistryWrapper reg;
        private WindowsIdentity user = WindowsIdentity.GetCurrent();
        /// <summary>
        /// bgO is shown at rest and bgI while the search button area is pressed; both use the
        /// colour at pixel (1,1) as the see-through colour.
        /// </summary>
        private Bitmap bgO;
        private Bitmap bgI;
        private Defaultbrowser browser = new Defaultbrowser();
        /// <summary>
        /// The search history: loaded in Widget_Load, appended in doSearch and written to
        /// searchlog.sdf after a search succeeds.
        /// </summary>
        private ArrayList autocomplist;

        /// <summary>
        /// These delegates let the balloon helpers re-post themselves to the UI thread through
        /// BeginInvoke.
        /// </summary>
        public delegate void StringParameterDelegate(string stuff);
        public delegate void VoidParameterDelegate();
        /// <summary>
        /// The last location applied to the form, kept in step with reg.XPos and reg.YPos so the
        /// next drag step starts from it.
        /// </summary>
        private int formXpos = 200;
        private int formYPos = 200;
        /// <summary>
        /// mousedown is set between MouseDown and MouseUp; dragging moves the form only when it is
        /// set and locked is false.
        /// </summary>
        private bool mousedown;
        private bool locked;
        /// <summary>
        /// The client point grabbed at MouseDown; MouseMove measures how far the cursor has moved
        /// from it.
        /// </summary>
        private int lastX;
        private int lastY;

        // restricts the search log to the types it is expected to hold
        private sealed class SearchLogBinder : SerializationBinder
        {
            /// <summary>
            /// Matches on the type's full name alone and ignores assemblyName; anything besides
            /// ArrayList, string or object[] throws, which makes the search-log load in Widget_Load
            /// fall back to an empty list.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(ArrayList).FullName || typeName == typeof(string).FullName || typeName == typeof(object[]).FullName)
                {
                    return Type.GetType(typeName);
                }
                throw new SerializationException("Unexpected type in search log: " + typeName);
            }
        }

        /// <summary>
        /// Releases the designer container, which owns the tray icon and both context menus.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls, the tray menu and the event wiring. The text box uses a custom
        /// autocomplete source that Widget_Load fills from the search log.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Widget));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.visWidgetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.låsWidgetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bringWidgetFremToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.valgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.omToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.avsuttToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.åpneFilToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.åpneTilhørendeMappeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filEgenskaperToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.fileMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "SD Client Tools";
            this.notifyIcon1.Visible = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.visWidgetToolStripMenuItem,
            this.låsWidgetToolStripMenuItem,
            this.bringWidgetFremToolStripMenuItem,
            this.valgToolStripMenuItem,
            this.omToolStripMenuItem,
            this.avsuttToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStrip1.Size = new System.Drawing.Size(170, 158);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // visWidgetToolStripMenuItem
            // 
            this.visWidgetToolStripMenuItem.CheckOnClick = true;
            this.visWidgetToolStripMenuItem.Name = "visWidgetToolStripMenuItem";
            this.visWidgetToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.visWidgetToolStripMenuItem.Text = "Vis widget";
            this.visWidgetToolStripMenuItem.Click += new System.EventHandler(this.visWidgetToolStripMenuItem_Click);
            // 
            // låsWidgetToolStripMenuItem
            // 
            this.låsWidgetToolStripMenuItem.CheckOnClick = true;
            this.låsWidgetToolStripMenuItem.Name = "låsWidgetToolStripMenuItem";
            this.låsWidgetToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.låsWidgetToolStripMenuItem.Text = "Lås widget";
            this.låsWidgetToolStripMenuItem.Click += new System.EventHandler(this.låsWidgetToolStripMenuItem_Click);
            // 
            // bringWidgetFremToolStripMenuItem
            // 
            this.bringWidgetFremToolStripMenuItem.Name = "bringWidgetFremToolStripMenuItem";
            this.bringWidgetFremToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.bringWidgetFremToolStripMenuItem.Text = "Bring widget frem";
            this.bringWidgetFremToolStripMenuItem.Click += new System.EventHandler(this.bringWidgetFremToolStripMenuItem_Click);
            // 
            // valgToolStripMenuItem
            // 
            this.valgToolStripMenuItem.Name = "valgToolStripMenuItem";
            this.valgToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.valgToolStripMenuItem.Text = "Preferanser";
            this.valgToolStripMenuItem.Click += new System.EventHandler(this.valgToolStripMenuItem_Click);
            // 
            // omToolStripMenuItem
            // 
            this.omToolStripMenuItem.Name = "omToolStripMenuItem";
            this.omToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.omToolStripMenuItem.Text = "Om";
            this.omToolStripMenuItem.Click += new System.EventHandler(this.omToolStripMenuItem_Click);
            // 
            // avsuttToolStripMenuItem
            // 
            this.avsuttToolStripMenuItem.Name = "avsuttToolStripMenuItem";
            this.avsuttToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.avsuttToolStripMenuItem.Text = "Avslutt";
            this.avsuttToolStripMenuItem.Click += new System.EventHandler(this.avsuttToolStripMenuItem_Click);
            // 
            // textBox1
            // 
            this.textBox1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(1)))), ((int)(((byte)(1)))));
            this.textBox1.Location = new System.Drawing.Point(77, 27);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(223, 13);
            this.textBox1.TabIndex = 3;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // åpneFilToolStripMenuItem
            // 
            this.åpneFilToolStripMenuItem.Name = "åpneFilToolStripMenuItem";
            this.åpneFilToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.åpneFilToolStripMenuItem.Text = "Åpne fil";
            // 
            // åpneTilhørendeMappeToolStripMenuItem
            // 
            this.åpneTilhørendeMappeToolStripMenuItem.Name = "åpneTilhørendeMappeToolStripMenuItem";
            this.åpneTilhørendeMappeToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.åpneTilhørendeMappeToolStripMenuItem.Text = "Åpne tilhørende mappe";
            // 
            // filEgenskaperToolStripMenuItem
            // 
            this.filEgenskaperToolStripMenuItem.Name = "filEgenskaperToolStripMenuItem";
            this.filEgenskaperToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.filEgenskaperToolStripMenuItem.Text = "Fil egenskaper";
            // 
            // fileMenu
            // 
            this.fileMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.åpneFilToolStripMenuItem,
            this.åpneTilhørendeMappeToolStripMenuItem,
            this.filEgenskaperToolStripMenuItem});
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.fileMenu.Size = new System.Drawing.Size(200, 70);
            // 
            // Widget
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = global::User_Interface.Properties.Resources.desktop3guibuttonout;
            this.ClientSize = new System.Drawing.Size(419, 68);
            this.ControlBox = false;
            this.Controls.Add(this.textBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Widget";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SDdesktop2";
            this.Load += new System.EventHandler(this.Widget_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Widget_MouseUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Widget_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Widget_MouseMove);
            this.contextMenuStrip1.ResumeLayout(false);
            this.fileMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        /// <summary>
        /// Loads the two button images and sets up transparency. It names the current thread and
        /// calls the taskbar library, twice if the registry value below asks for it.
        /// </summary>
        public Widget()
        {
            InitializeComponent();

            reg = new RegistryWrapper("Client Tools");

            bgO = global::User_Interface.Properties.Resources.desktop3guibuttonout;
            bgI = global::User_Interface.Properties.Resources.desktop3guibuttoninn;
            // Making the corner colour transparent and using the same colour as TransparencyKey
            // hides every pixel of that colour, so only the drawn box shape shows on the desktop.
            bgO.MakeTransparent(bgO.GetPixel(1, 1));
            this.BackgroundImage = bgO;
            TransparencyKey = bgO.GetPixel(1, 1);

            // change to given thread prio
            Thread ct = Thread.CurrentThread;
            ct.Priority = ThreadPriority.Normal;
            ct.Name = "Widget thread";
  
            //force taskbar toolbar off
            ActivateAddressBand();
			    
            // Only an int value of 0 under "show" triggers the second call; a missing key or a
            // value of another type leaves it at one call.
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\melnefen\\Toolbar");
			if (key != null) {
				Object k = key.GetValue("show");
				if (k is int && ((int)k) == 0) {
                    ActivateAddressBand();
				}
				key.Close();
			}
        }

        /// <summary>
        /// Finds the taskbar window by its class name each time and sends it one fixed command
        /// message.
        /// </summary>
        private static void lockTaskbar() {
			// turn off lock toolbars on task..
			int intTrayHandle = Win32.FindWindow("Shell_TrayWnd","");
			Win32.SendMessage(intTrayHandle,0x111,0x1A8,null);
        }

		/// <summary>
		/// Reads TaskbarSizeMove, treating a missing value as 0. When it is 0, lockTaskbar runs
		/// before and after ActivateAddressBand, so the same message is sent on both sides of the
		/// call.
		/// </summary>
		private static void myActivateAddressBand() {
			int TaskbarSizeMove;

			RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Advanced");
			
			Object k = key.GetValue("TaskbarSizeMove");
			if (k == null) {
				TaskbarSizeMove = 0;
			} else {
				TaskbarSizeMove = ((int)k);
			}
			// if locked, turn off the lock
			if (TaskbarSizeMove == 0) {
				lockTaskbar();
			}
			
			ActivateAddressBand();
			
			// if locked, turn lock back on.
			if (TaskbarSizeMove == 0) {
				lockTaskbar();
			}
		}
		
        /// <summary>
        /// Restores the saved lock state, position, visibility and autocomplete mode, loads the
        /// search history, then checks the stored credentials once and reports a failure as a
        /// balloon.
        /// </summary>
        private void Widget_Load(object sender, EventArgs e)
        {
            // **** Set locked state ****

            // Retrive locked state from registry settings and apply
            locked = reg.IsLocked;
            låsWidgetToolStripMenuItem.Checked =reg.IsLocked;
            // **** Move to saved location ****

            formXpos = reg.XPos;
            formYPos = reg.YPos;
            Point p = new Point(formXpos, formYPos);
            // The location must come from reg before the first drag, because MouseMove computes
            // new positions from formXpos and formYPos.
            Location = p;

            //**** Set visability ****

            visWidgetToolStripMenuItem.Checked = reg.ShowWidget;
            if (reg.ShowWidget == false)
            {
                // Hidden is done through Opacity, not Visible, so the form keeps existing and can
                // be shown again from the menu.
                Opacity = 0;
            }

            // **** Retrive saved autocomplet ****

            if (reg.AutoComplete)
            {
                textBox1.AutoCompleteMode = AutoCompleteMode.Suggest;
            }
            else
            {
                textBox1.AutoCompleteMode = AutoCompleteMode.None;
            }

            // The file name is relative, so the log is read from the process's current directory.
            if (File.Exists("searchlog.sdf"))
            {
                Stream openFileStream = null;
                try
                {
                    openFileStream = File.Open("searchlog.sdf", FileMode.Open);
                    BinaryFormatter deserializer = new BinaryFormatter();
                    // The binder limits what deserialization may build; any other type throws, and
                    // the catch below logs it and starts with an empty history.
                    deserializer.Binder = new SearchLogBinder();
                    autocomplist = (ArrayList)deserializer.Deserialize(openFileStream);

                    // In loop gjenskaper evt autocomplete basert på tidligere søkninger gjort av brukeren
                    foreach (string complette in autocomplist)
                        textBox1.AutoCompleteCustomSource.Add(complette);

                }
                catch (Exception ee)
                {
                    // On any read or cast failure, the entries added to the custom source before
                    // the failure stay there, but autocomplist is replaced by an empty list.
                    Logwriter.writeEntry(ee.ToString());
                    autocomplist = new ArrayList();
                }
                finally
                {
                    if (openFileStream != null)
                        openFileStream.Close();
                }
            }
            else {
                autocomplist = new ArrayList();
            }
            // **** Check password or force login ****

            HTTPUserManagement hum = new HTTPUserManagement(reg.URL);
            HUMResult credResult = hum.CheckCredentials(reg.User, reg.Pass);

            // A success needs no message. A wrong password or a network error shows a balloon, and
            // a 2000 ms timer then clears it through t_Tick.
            switch (credResult)
            {
                case HUMResult.WrongPassword:
                    notifyIcon1.ShowBalloonTip(1000, "Problem", "Brukernavnet og passorder oppgitt stemmer ikke", ToolTipIcon.Error);
                    Timer strErr_timer = new Timer();
                    strErr_timer.Interval = 2000;
                    strErr_timer.Tick += new EventHandler(t_Tick);
                    strErr_timer.Start();
                    break;

                case HUMResult.NetworkError:
                    notifyIcon1.ShowBalloonTip(1000, "Tilkobling", "Fikk ikke koblet til oppgitt server.", ToolTipIcon.Warning);
                    Timer networkProblem = new Timer();
                    networkProblem.Interval = 2000;
                    networkProblem.Tick += new EventHandler(t_Tick);
                    networkProblem.Start();
                    break;
            }
        }


        /// <summary>
        /// Safe to call from any thread: off the UI thread it queues itself with BeginInvoke and
        /// returns at once, without waiting.
        /// </summary>
        private void AddEvent(string e)
        {
            if (this.InvokeRequired)
            {
                StringParameterDelegate pd = new StringParameterDelegate(AddEvent);
                this.BeginInvoke(pd, new object[] { e });
                return;
            }
            notifyIcon1.ShowBalloonTip(100, "Informasjon", e, ToolTipIcon.Info);

            // Each message gets its own timer; the intervals differ by kind: 2000 ms for info,
            // 3000 ms for errors, 5000 ms for debug.
            Timer strEv_timer = new Timer();
            strEv_timer.Interval = 2000;
            strEv_timer.Tick += new EventHandler(t_Tick);
            strEv_timer.Start();
        }

        private void AddWarning(string e)
        {
            if (this.InvokeRequired)
            {
                StringParameterDelegate pd = new StringParameterDelegate(AddWarning);
                this.BeginInvoke(pd, new object[] { e });
                return;
            }
            notifyIcon1.ShowBalloonTip(100, "Feil", e, ToolTipIcon.Error);
            Timer strErr_timer = new Timer();
            strErr_timer.Interval = 3000;
            strErr_timer.Tick += new EventHandler(t_Tick);
            strErr_timer.Start();
        }

        private void AddDebug(string e)
        {
            if (this.InvokeRequired)
            {
                StringParameterDelegate pd = new StringParameterDelegate(AddDebug);
                this.BeginInvoke(pd, new object[] { e });
                return;
            }
            notifyIcon1.ShowBalloonTip(100, "Debug melding", e, ToolTipIcon.Warning);
            Timer strErr_timer = new Timer();
            strErr_timer.Interval = 5000;
            strErr_timer.Tick += new EventHandler(t_Tick);
            strErr_timer.Start();
        }

        /// <summary>
        /// Stops the timer that fired, so each balloon is cleared only once.
        /// </summary>
        private void t_Tick(Object sender, EventArgs e)
        {
            ((Timer)sender).Stop();
            ForceBubbleAway();
        }

        private void ForceBubbleAway()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new VoidParameterDelegate(ForceBubbleAway));
                return;
            }
            // hack for å tvinge et pop-up til å forsvinne
            notifyIcon1.Visible = false;
            // Hiding and showing the icon again removes any balloon it is showing.
            notifyIcon1.Visible = true;
        }

        private void avsuttToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Logwriter.writeEntry("Applikasjonen avslutter");
            // The tray icon is hidden before Environment.Exit so it is gone from the tray when the
            // process ends with code -1.
            notifyIcon1.Visible = false;
            Environment.Exit(-1);
        }

        /// <summary>
        /// CheckOnClick has already flipped Checked before this runs, so Checked is the new state
        /// to apply and save.
        /// </summary>
        private void visWidgetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (visWidgetToolStripMenuItem.Checked == true)
            {
                this.Opacity = 100;
                reg.ShowWidget = true;
            }
            else
            {
                this.Opacity = 0;
                reg.ShowWidget = false;
            }
        }

        private void omToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Om omBox = new Om();
            omBox.Show();
        }

        /// <summary>
        /// Only Return starts a search; other keys go on to the text box as normal.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                doSearch();
            }
        }

        /// <summary>
        /// Records the grab point for dragging. A press inside the button rectangle, 320 &lt; X
        /// &lt; 390 and 23 &lt; Y &lt; 43 in client pixels with edges excluded, swaps to the
        /// pressed image.
        /// </summary>
        private void Widget_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            lastX = e.X;
            lastY = e.Y;

            // Søke knapp
            if ((e.X > 320 && e.X < 390) && (e.Y > 23 && e.Y < 43))
            {
                bgI.MakeTransparent(bgI.GetPixel(1, 1));
                this.BackgroundImage = bgI;
                TransparencyKey = bgI.GetPixel(1, 1);
            }
        }

        /// <summary>
        /// Always restores the resting image. It searches only if the button is released inside the
        /// same rectangle, wherever the press began.
        /// </summary>
        private void Widget_MouseUp(object sender, MouseEventArgs e)
        {
            mousedown = false;

            bgO.MakeTransparent(bgO.GetPixel(1, 1));
            this.BackgroundImage = bgO;
            TransparencyKey = bgO.GetPixel(1, 1);

            // Start Søk
            if ((e.X > 320 && e.X < 390) && (e.Y > 23 && e.Y < 43))
            {
                doSearch();
            }
        }
        
        /// <summary>
        /// Since the form moves with the cursor, the cursor's client position tends back toward the
        /// grab point. Example: grabbed at X 50 and now at X 60, offsetX is -10 and the form moves
        /// 10 pixels right.
        /// </summary>
        private void Widget_MouseMove(object sender, MouseEventArgs e)
        {

            if (mousedown && !locked)
            {
                int offsetX = lastX - e.X;
                int offsetY = lastY - e.Y;

                Point p = new Point(formXpos - offsetX, formYPos - offsetY);
                Location = p;

                // Save to registry
                reg.XPos = p.X;
                // Every move step writes the position to reg, so the last spot is restored at the
                // next start.
                reg.YPos = p.Y;

                formYPos = p.Y;
                formXpos = p.X;
            }
        }

        /// <summary>
        /// Shows the modal Options dialog and reads reg.AutoComplete again only after OK. If the
        /// value changed, the mode flips: false before and true after gives Suggest.
        /// </summary>
        private void valgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool oldauto = reg.AutoComplete;

            Options p = new Options();
            p.ShowDialog();
            if (p.DialogResult == DialogResult.OK)
            {
                if (reg.AutoComplete != oldauto)
                {
                    if (oldauto == false)
                    {
                        textBox1.AutoCompleteMode = AutoCompleteMode.Suggest;
                    }
                    else
                    {
                        textBox1.AutoCompleteMode = AutoCompleteMode.None;
                    }
                }

                // **** Check password or force login ****

                HTTPUserManagement hum = new HTTPUserManagement(reg.URL);
                // The same credential check as at load, so new settings are tested at once.
                HUMResult credResult = hum.CheckCredentials(reg.User, reg.Pass);

                switch (credResult)
                {
                    case HUMResult.WrongPassword:
                        notifyIcon1.ShowBalloonTip(1000, "Problem", "Brukernavnet og passorder oppgitt stemmer ikke", ToolTipIcon.Error);
                        Timer strErr_timer = new Timer();
                        strErr_timer.Interval = 2000;
                        strErr_timer.Tick += new EventHandler(t_Tick);
                        strErr_timer.Start();
                        break;

                    case HUMResult.NetworkError:
                        notifyIcon1.ShowBalloonTip(1000, "Tilkobling", "Fikk ikke koblet til oppgitt server.", ToolTipIcon.Warning);
                        Timer networkProblem = new Timer();
                        networkProblem.Interval = 2000;
                        networkProblem.Tick += new EventHandler(t_Tick);
                        networkProblem.Start();
                        break;
                }
            }
        }

        /// <summary>
        /// Trims the query, adds it to the history and then makes sure the server is set and the
        /// login works before opening the browser.
        /// </summary>
        private void doSearch()
        {
            textBox1.Text = textBox1.Text.TrimStart().TrimEnd();

            // The term goes into the history before any checks, but the file is written only after
            // a search completes. New terms appear as suggestions only after the next Widget_Load.
            autocomplist.Add(textBox1.Text);

            try
            {
                // **** Check password or force login ****

                while (true)
                {
                    // A URL starting with this placeholder counts as not configured. Cancel ends
                    // the search; any other result starts the checks again with whatever reg now
                    // holds.
                    if (reg.URL.ToLower().StartsWith("http://example.com")) {
                        notConfigured nc = new notConfigured();
                        if (nc.ShowDialog() == DialogResult.Cancel) {
                            return;
                        }
                        continue;
                    }

                    HTTPUserManagement hum = new HTTPUserManagement(reg.URL);
                    HUMResult credResult;
                    // Repeats the check while the answer is WrongPassword. Any result other than
                    // OK from the dialog throws, and the catch below only logs it.
                    while ((credResult = hum.CheckCredentials(reg.User, reg.Pass)) == HUMResult.WrongPassword) {
                        wrongUserOrPassword p2 = new wrongUserOrPassword();
                        if (p2.ShowDialog() != DialogResult.OK) {
                            throw new InvalidOperationException("Password or user is incorrect, but user canseled the wrongUserOrPassword box.");
                        }
                    }
                    // A network error offers the configuration dialog. Anything but OK ends the
                    // search quietly, and OK starts the whole check loop again.
                    if (credResult == HUMResult.NetworkError) {
                        notConfigured nc = new notConfigured();
                        if (nc.ShowDialog() != DialogResult.OK) {
                            // kanselerte, ingerting
                            return;
                        }
                        continue;
                    }
                    // login sucessfull, onward!
                    break;
                }
   
                // Reached only after the credential check returned neither WrongPassword nor
                // NetworkError.
                browser.OpenQueryUrl(reg.User, reg.Pass, reg.URL, reg.RemotePort, textBox1.Text);

                // The history is stored in the form Widget_Load reads back at the next start.
                using (Stream saveFileStream = File.Create("searchlog.sdf"))
                {
                    // Overwrites the whole log with the full list each time, in the format
                    // Widget_Load reads back through SearchLogBinder.
                    new BinaryFormatter().Serialize(saveFileStream, autocomplist);
                }
            }
            catch (Exception ee)
            {
                // Errors from the dialogs, the browser call or the file write are only logged; no
                // message is shown to the user.
                Logwriter.writeEntry(ee.ToString());
            }
        }

        /// <summary>
        /// CheckOnClick has already toggled the item, so its new Checked value is stored in both
        /// reg and the in-memory flag that MouseMove reads.
        /// </summary>
        private void låsWidgetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (låsWidgetToolStripMenuItem.Checked == true)
            {
                reg.IsLocked = true;
                locked = true;
            }
            else
            {
                reg.IsLocked = false;
                locked = false;
            }
        }

        private void bringWidgetFremToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        /// <summary>
        /// Calls the taskbar library directly, without the lock handling done in
        /// myActivateAddressBand.
        /// </summary>
        private void taskbarVerktøyAvPåToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActivateAddressBand();
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

              
    }

}
