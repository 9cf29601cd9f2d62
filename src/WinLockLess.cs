/*
 * Blocks common Windows autostart locations by adding Deny access rules. Registry branches get
 * Deny SetValue and CreateSubKey (SafeBoot also Delete) in both the 64-bit and 32-bit views, and
 * startup folders and the hosts file get Deny WriteData and AppendData. Each protection checkbox
 * holds the wanted state, and its ForeColor holds the state last read from the ACLs.
 * comprobarEstado reads the ACLs into the boxes, and proteger adds or removes rules only where the
 * two disagree, after which comprobarEstado runs again. The form lives in the notification area
 * and blinks its apply button while changes are pending.
 */
namespace WindowsFormsApplication1
{
    using IWshRuntimeLibrary;
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Windows.Forms;
    using System.Xml;

    public class WinLockLess : Form
    {
        private IContainer components;

        /// <summary>
        /// Applies pending changes. Its Image.Tag holds "ok" or "notok", which is the only state
        /// timer2_Tick uses to decide which icon to show next.
        /// </summary>
        private Button button1;

        private PictureBox pictureBox1;

        private ToolStripMenuItem bloquearToolStripMenuItem;

        private ToolStripMenuItem revertirToolStripMenuItem;

        private ToolStripMenuItem salirToolStripMenuItem;

        /// <summary>
        /// Machine WinLogon branch. For every protection box, Checked is the wanted state and
        /// ForeColor is the state comprobarEstado last read: DarkGreen when the Deny rule was
        /// found, Maroon when it was not. proteger acts only on boxes where these two disagree.
        /// </summary>
        private CheckBox checkBox3;

        /// <summary>
        /// Machine Run branch.
        /// </summary>
        private CheckBox checkBox4;

        /// <summary>
        /// Machine SafeBoot branch; its Deny rule also includes Delete, so both reading and writing
        /// must use that three-right mask.
        /// </summary>
        private CheckBox checkBox5;

        private ContextMenuStrip contextMenuStrip2;

        /// <summary>
        /// Tray icon. cambiaricono switches its image between the on and off icons, and balon shows
        /// its balloon tips.
        /// </summary>
        private NotifyIcon notifyIcon1;

        /// <summary>
        /// Its Checked flag doubles as the "everything protected" state that balon reads when it
        /// builds the balloon title.
        /// </summary>
        private ToolStripMenuItem protegerToolStripMenuItem;

        /// <summary>
        /// Its Checked flag doubles as the "nothing protected" state read by balon. With both menu
        /// flags off, the balloon reports a mixed configuration.
        /// </summary>
        private ToolStripMenuItem revertirToolStripMenuItem1;

        private ToolStripMenuItem configuraciónToolStripMenuItem;

        private ToolStripMenuItem salirToolStripMenuItem1;

        /// <summary>
        /// Controls the winlockless.lnk shortcut in the user Startup folder. exinit handles it
        /// rather than proteger, and it is not counted by cambiaricono.
        /// </summary>
        private CheckBox checkBox7;

        private ToolStripMenuItem elevarToolStripMenuItem;

        /// <summary>
        /// Periodic reminder; each tick shows the balloon and checks where the startup shortcut
        /// points.
        /// </summary>
        private Timer timer1;

        private ToolTip toolTip1;

        /// <summary>
        /// Machine-wide boxes. Loops cast every child to CheckBox, so this group must hold only
        /// CheckBoxes or those loops throw InvalidCastException.
        /// </summary>
        private GroupBox groupBox3;

        private GroupBox groupBox4;

        private Label label3;

        /// <summary>
        /// Runs every second only while a box has changed since the last apply, and drives the
        /// button blink.
        /// </summary>
        private Timer timer2;

        /// <summary>
        /// Machine Policies\Explorer\Run branch.
        /// </summary>
        private CheckBox checkBox11;

        /// <summary>
        /// Machine RunOnce and RunOnceEx branches, handled together by this one box.
        /// </summary>
        private CheckBox checkBox9;

        /// <summary>
        /// User Startup folder, denied WriteData and AppendData for the current user.
        /// </summary>
        private CheckBox checkBox6;

        /// <summary>
        /// Current user's Run branch.
        /// </summary>
        private CheckBox checkBox1;

        /// <summary>
        /// Current user's WinLogon branch.
        /// </summary>
        private CheckBox checkBox2;

        /// <summary>
        /// Current user's RunOnce and RunOnceEx branches, both bound to this single box.
        /// </summary>
        private CheckBox checkBox8;

        /// <summary>
        /// Current user's Policies\Explorer\Run branch.
        /// </summary>
        private CheckBox checkBox10;

        /// <summary>
        /// User-profile boxes. Like groupBox3, it must contain only CheckBoxes because the loops
        /// cast each control.
        /// </summary>
        private GroupBox groupBox2;

        /// <summary>
        /// Common Startup folder; the Deny rule is written for the current user, as for the user
        /// folder.
        /// </summary>
        private CheckBox checkBox12;

        /// <summary>
        /// Shield picture, left visible only when the process is elevated.
        /// </summary>
        private PictureBox pictureBox3;

        private PictureBox pictureBox2;

        /// <summary>
        /// Current user's Windows NT\CurrentVersion\Windows branch.
        /// </summary>
        private CheckBox checkBox13;

        /// <summary>
        /// hosts file. Unlike the other options, its Deny rule targets the Everyone group rather
        /// than the current user.
        /// </summary>
        private CheckBox checkBox14;

        public WinLockLess()
        {
            // instancias counts processes by name, including this one, so a second copy shows the
            // message and exits before any control is built.
            if (this.instancias())
            {
                MessageBox.Show("El programa ya se está ejecutando", "WinLockLess", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Environment.Exit(0);
            }

            this.InitializeComponent();
            // Each tick flips the button icon, which gives a one-second blink while changes are
            // pending.
            this.timer2.Tick += new EventHandler(this.timer2_Tick);
            this.timer2.Interval = 1000;
            // ok.ico is also reused for the button.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Icon shieldIcon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.shield.ico"));
            this.elevarToolStripMenuItem.Image = shieldIcon.ToBitmap();
            Icon okIcon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.ok.ico"));
            this.protegerToolStripMenuItem.Image = okIcon.ToBitmap();
            Icon configIcon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.config.ico"));
            this.configuraciónToolStripMenuItem.Image = configIcon.ToBitmap();
            Icon deleteIcon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.Delete.ico"));
            this.revertirToolStripMenuItem1.Image = deleteIcon.ToBitmap();
            Icon exitIcon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.exit.ico"));
            this.salirToolStripMenuItem1.Image = exitIcon.ToBitmap();
            this.button1.Image = okIcon.ToBitmap();
            this.button1.Image.Tag = "ok";
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            string[] versionParts = version.ToString().Split('.');
            this.label3.Text = "v. " + versionParts[0] + "." + versionParts[1];
            this.pictureBox3.Image = shieldIcon.ToBitmap();
            // Only a non-elevated start shows the balloon and queries the update document. balon
            // also hides the form, so the window starts hidden in that case.
            if (!this.IsElevated)
            {
                this.pictureBox3.Visible = false;
                this.balon("version");
                this.checkversion(version);
            }
            // Loading state sets Checked on boxes whose rules exist, which fires CheckedChanged
            // and cambiarBoton and starts timer2. The next line stops it so freshly read state is
            // not shown as a pending change.
            this.comprobarEstado();
            this.timer2.Enabled = false;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 14,440,000 ms is 14,440 s, about 4 h 0 min 40 s. This replaces the 1000 ms set in
            // InitializeComponent.
            this.timer1.Interval = 14440000;
            this.timer1.Enabled = true;
            this.timer1.Start();
            // The group titles only add the user and domain names. Any failure reading them leaves
            // the designer titles in place.
            try
            {
                this.groupBox2.Text = "Protección del perfil del usuario: " + Environment.UserName;
                this.groupBox3.Text = "Protección de todo el sistema: " + Environment.UserDomainName;
            }
            catch { }
        }

        /// <summary>
        /// Downloads a small XML document and keeps the text of the last version, url and changelog
        /// elements under a winlockless root. When the remote version is newer, it asks the user
        /// and opens url in the browser.
        /// </summary>
        private void checkversion(Version curVersion)
        {
            Version buildVersion = null;
            string url = "";
            string changelog = "";
            XmlTextReader xmlTextReader = null;

            try
            {
                string documentUrl = "https://syleria.example/winlockless/winlockless.xml";
                xmlTextReader = new XmlTextReader(documentUrl);
                // DTD processing and external resolution are both off, so the remote document can
                // pull in no further content.
                xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                xmlTextReader.XmlResolver = null;
                xmlTextReader.MoveToContent();
                string elementName = "";
                // When the root element is not winlockless, nothing is read and buildVersion stays
                // null.
                if (xmlTextReader.NodeType == XmlNodeType.Element && xmlTextReader.Name == "winlockless")
                {
                    while (xmlTextReader.Read())
                    {
                        if (xmlTextReader.NodeType == XmlNodeType.Element)
                        {
                            // elementName remembers the last opened element, so the next text node
                            // is stored under it. Text under any other element name is ignored.
                            elementName = xmlTextReader.Name;
                        }
                        else if (xmlTextReader.NodeType == XmlNodeType.Text && xmlTextReader.HasValue)
                        {
                            switch (elementName)
                            {
                                case "version":
                                    // new Version throws on malformed text, and the empty catch
                                    // keeps whatever was read before that point.
                                    buildVersion = new Version(xmlTextReader.Value);
                                    break;

                                case "url":
                                    url = xmlTextReader.Value;
                                    break;

                                case "changelog":
                                    changelog = xmlTextReader.Value;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The reader is closed whether parsing finished, failed or never started.
                if (xmlTextReader != null)
                {
                    xmlTextReader.Close();
                }
            }

            if (curVersion.CompareTo(buildVersion) < 0)
            {
                string caption = "Nueva versión detectada " + buildVersion;
                string message = "Existe una nueva versión del programa que puedes descargar Mejoras:\n\n" + changelog + "\n\n. ¿Quieres descargarla?";
                if (DialogResult.Yes == MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    Uri downloadUri;
                    // Only an absolute http or https address is opened. Any other url value does
                    // nothing after the user answers Yes.
                    if (Uri.TryCreate(url, UriKind.Absolute, out downloadUri) && (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
                    {
                        Process.Start(downloadUri.AbsoluteUri);
                    }
                }
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Any mode other than "version" shows the reminder text; the shortcut check then runs
            // on every tick.
            this.balon("a");
            this.comprobarshortcut();
        }

        /// <summary>
        /// Alternates the button image using Tag as state. cambiarBoton sets "notok", so the first
        /// tick shows the notok icon and tags it "ok". The next tick shows ok and tags "notok", and
        /// so on.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Icon notokIcon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.notok.ico"));
            Icon okIcon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.ok.ico"));
            Image image = this.button1.Image;
            if ((string)this.button1.Image.Tag == "notok")
            {
                this.button1.Image = notokIcon.ToBitmap();
                this.button1.Image.Tag = "ok";
            }
            else
            {
                this.button1.Image = okIcon.ToBitmap();
                this.button1.Image.Tag = "notok";
            }
            // The replaced bitmap and both freshly loaded icons are disposed each second, so the
            // blink loop does not pile up GDI handles.
            image.Dispose();
            notokIcon.Dispose();
            okIcon.Dispose();
        }

        /// <summary>
        /// Reads the branch ACL in both registry views, asking only for ReadPermissions. The box
        /// turns DarkGreen and checked only when both views carry the Deny rule for user with
        /// exactly permisos. Otherwise it turns Maroon, and Checked is left as it was.
        /// </summary>
        private void comprobarestadoEx(string user, RegistryHive hive, string rama, RegistryRights permisos, CheckBox cb)
        {
            try
            {
                RegistryKey key = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64).OpenSubKey(rama, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ReadPermissions);
                RegistryKey key2 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32).OpenSubKey(rama, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ReadPermissions);
                // The non-short-circuit & evaluates both views. A missing key opens as null,
                // onOrOffReg returns false from its catch, and the Close on null then throws into
                // the empty catch after the colour has been set.
                if (this.onOrOffReg(key2, user, permisos) & this.onOrOffReg(key, user, permisos))
                {
                    cb.ForeColor = Color.DarkGreen;
                    cb.Checked = true;
                }
                else
                {
                    cb.ForeColor = Color.Maroon;
                }
                key2.Close();
                key.Close();
            }
            catch
            {
            }
        }

        private void comprobarEstado()
        {
            string user = Environment.UserDomainName + "\\" + Environment.UserName;
            this.comprobarestadoEx(user, RegistryHive.CurrentUser, "Software\\Microsoft\\Windows\\CurrentVersion\\Run", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox1);
            this.comprobarestadoEx(user, RegistryHive.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\WinLogon", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox2);
            // RunOnce and RunOnceEx both report into checkBox8. Its colour ends up reflecting
            // RunOnceEx, the later call, while Checked becomes true if either key carries the
            // rule. checkBox9 behaves the same way.
            this.comprobarestadoEx(user, RegistryHive.CurrentUser, "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox8);
            this.comprobarestadoEx(user, RegistryHive.CurrentUser, "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnceEx", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox8);
            this.comprobarestadoEx(user, RegistryHive.CurrentUser, "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer\\Run", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox10);
            this.comprobarestadoEx(user, RegistryHive.CurrentUser, "Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox13);
            // Machine-wide branches are read only when elevated. Otherwise boxes 3, 4, 5, 9, 11,
            // 12 and 14 keep their unchecked designer state.
            if (IsElevated)
            {
                this.Text = "WinLockLess (con privilegios)";
                this.comprobarestadoEx(user, RegistryHive.LocalMachine, "Software\\Microsoft\\Windows NT\\CurrentVersion\\WinLogon", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox3);
                this.comprobarestadoEx(user, RegistryHive.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\Run", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox4);
                this.comprobarestadoEx(user, RegistryHive.LocalMachine, "SYSTEM\\CurrentControlSet\\Control\\SafeBoot", RegistryRights.SetValue | RegistryRights.CreateSubKey | RegistryRights.Delete, this.checkBox5);
                this.comprobarestadoEx(user, RegistryHive.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox9);
                this.comprobarestadoEx(user, RegistryHive.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnceEx", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox9);
                this.comprobarestadoEx(user, RegistryHive.LocalMachine, "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer\\Run", RegistryRights.SetValue | RegistryRights.CreateSubKey, this.checkBox11);

                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup);
                string hosts = Environment.GetEnvironmentVariable("SystemRoot");
                hosts += "\\system32\\drivers\\etc\\hosts";

                if (this.onOrOffFolder(folderPath, user, FileSystemRights.WriteData | FileSystemRights.AppendData))
                {
                    this.checkBox12.ForeColor = Color.DarkGreen;
                    this.checkBox12.Checked = true;
                }
                else
                {
                    this.checkBox12.ForeColor = Color.Maroon;
                }

                SecurityIdentifier securityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // The Everyone account name comes from its well-known SID, so it matches the
                // localized name the ACL reports on any language of Windows.
                string everyone = securityIdentifier.Translate(typeof(NTAccount)).ToString();
                if (this.onOrOffFolder(hosts, everyone, FileSystemRights.WriteData | FileSystemRights.AppendData))
                {
                    this.checkBox14.ForeColor = Color.DarkGreen;
                    this.checkBox14.Checked = true;
                }
                else
                {
                    this.checkBox14.ForeColor = Color.Maroon;
                }
            }
            else
            {
                // Without elevation the machine-wide boxes are disabled instead of read, so the
                // user cannot ask for changes that aplicar could not make.
                foreach (CheckBox checkBox in this.groupBox3.Controls)
                {
                    checkBox.Enabled = false;
                }
            }

            string path = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            if (this.onOrOffFolder(path, user, FileSystemRights.WriteData | FileSystemRights.AppendData))
            {
                this.checkBox6.ForeColor = Color.DarkGreen;
                this.checkBox6.Checked = true;
            }
            else
            {
                this.checkBox6.ForeColor = Color.Maroon;
            }
            // The shortcut box mirrors whether the file exists. Setting it also fires
            // cambiarBoton.
            this.checkBox7.Checked = File.Exists(path + "\\winlockless.lnk");
            this.cambiaricono();
        }

        /// <summary>
        /// Keeps the startup shortcut in line with checkBox7. It creates winlockless.lnk pointing
        /// at the running assembly when the box is checked and the file is missing, and deletes the
        /// file when the box is unchecked and the file is present.
        /// </summary>
        private void exinit()
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            if (this.checkBox7.Checked)
            {
                if (!File.Exists(folderPath + "\\winlockless.lnk"))
                {
                    string location = Assembly.GetExecutingAssembly().Location;
                    WshShell wshShell = new WshShell();
                    // CreateShortcut only builds the shortcut object in memory; nothing reaches
                    // disk until Save.
                    IWshShortcut wshShortcut = (IWshShortcut)wshShell.CreateShortcut(folderPath + "\\winlockless.lnk");
                    wshShortcut.TargetPath = location;
                    wshShortcut.Description = "WinLockLess";
                    wshShortcut.IconLocation = location;
                    try
                    {
                        // Save fails when the user Startup folder already denies WriteData.
                        // Unchecking the box then fires cambiarBoton again, so the button resumes
                        // blinking.
                        wshShortcut.Save();
                    }
                    catch
                    {
                        MessageBox.Show("WinLockLess no se ha podido grabar en la carpeta de inicio, probablemente porque este propio programa lo está impidiendo. Desbloquea primero.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        this.checkBox7.Checked = false;
                    }
                }
            }
            else if (File.Exists(folderPath + "\\winlockless.lnk"))
            {
                try
                {
                    File.Delete(folderPath + "\\winlockless.lnk");
                }
                catch
                {
                    MessageBox.Show("No se ha podido borrar el acceso directo en la carpeta, comprueba los permisos.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Returns true only when an explicit or inherited rule for that identity name is Deny with
        /// rights exactly equal to permisos. An Allow rule or a Deny with extra or fewer rights
        /// does not count. A missing path or any error gives false.
        /// </summary>
        private bool onOrOffFolder(string path, string user, FileSystemRights permisos)
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);
                DirectorySecurity accessControl = directoryInfo.GetAccessControl(AccessControlSections.Access);
                AuthorizationRuleCollection accessRules = accessControl.GetAccessRules(true, true, typeof(NTAccount));
                foreach (FileSystemAccessRule fileSystemAccessRule in accessRules)
                {
                    // In a && b & c the & binds tighter, so the name must match and the rule must
                    // be both Deny and of exactly those rights.
                    if (fileSystemAccessRule.IdentityReference.Value.Equals(user, StringComparison.CurrentCultureIgnoreCase) && fileSystemAccessRule.AccessControlType == AccessControlType.Deny & fileSystemAccessRule.FileSystemRights == permisos)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Same test as onOrOffFolder for a registry key. A null key makes GetAccessControl throw,
        /// so a missing branch reads as unprotected.
        /// </summary>
        private bool onOrOffReg(RegistryKey key, string user, RegistryRights permisos)
        {
            try
            {
                RegistrySecurity accessControl = key.GetAccessControl(AccessControlSections.Access);
                AuthorizationRuleCollection accessRules = accessControl.GetAccessRules(true, true, typeof(NTAccount));
                foreach (RegistryAccessRule registryAccessRule in accessRules)
                {
                    if (registryAccessRule.IdentityReference.Value.Equals(user, StringComparison.CurrentCultureIgnoreCase) && registryAccessRule.AccessControlType == AccessControlType.Deny & registryAccessRule.RegistryRights == permisos)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Shows on.ico only when boxes 1–6 and 8–11, ten in all, are checked, and then also sets
        /// the menu flags to protected. Otherwise it shows off.ico and leaves the flags alone. A
        /// non-elevated process never checks the machine boxes, so it always shows off.ico.
        /// </summary>
        private void cambiaricono()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Icon icon;
            if (this.checkBox1.Checked & this.checkBox2.Checked & this.checkBox3.Checked & this.checkBox4.Checked & this.checkBox5.Checked & this.checkBox6.Checked & this.checkBox8.Checked & this.checkBox9.Checked & this.checkBox10.Checked & this.checkBox11.Checked)
            {
                icon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.on.ico"));
                this.revertirToolStripMenuItem1.Checked = false;
                this.protegerToolStripMenuItem.Checked = true;
            }
            else
            {
                icon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.off.ico"));
            }
            this.notifyIcon1.Icon = icon;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Acts only while timer2 runs, that is, when some box changed since the last apply;
            // otherwise the click does nothing.
            if (this.timer2.Enabled)
            {
                // When both the shortcut and the user Startup lock are wanted, the shortcut is
                // written first, because a Deny WriteData on that folder would make Save fail. In
                // every other case the ACL changes go first, so any unlock happens before the
                // shortcut is created.
                if (this.checkBox7.Checked & this.checkBox6.Checked)
                {
                    this.exinit();
                    this.proteger();
                }
                else
                {
                    this.proteger();
                    this.exinit();
                }
                // Re-reading refreshes every ForeColor, so the next proteger compares against what
                // the ACLs now hold rather than what was requested.
                this.comprobarEstado();

                // Starts true and survives only if every box in both groups is checked, which sets
                // the "protect all" menu flag.
                bool flag = true;
                foreach (CheckBox checkBox in this.groupBox3.Controls)
                {
                    flag &= checkBox.Checked;
                }
                foreach (CheckBox checkBox in this.groupBox2.Controls)
                {
                    flag &= checkBox.Checked;
                }
                this.protegerToolStripMenuItem.Checked = flag;

                // Reset, then true only if no box in either group is checked, which sets the
                // "remove all" menu flag. A mix leaves both flags off.
                flag = true;
                foreach (CheckBox checkBox in this.groupBox3.Controls)
                {
                    flag &= !checkBox.Checked;
                }
                foreach (CheckBox checkBox in this.groupBox2.Controls)
                {
                    flag &= !checkBox.Checked;
                }
                this.revertirToolStripMenuItem1.Checked = flag;

                this.Show();
                this.WindowState = FormWindowState.Normal;
                // Stops the blink and restores the ok image with its tag, so the next cambiarBoton
                // starts the cycle from "notok".
                this.timer2.Enabled = false;
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                Icon icon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.ok.ico"));
                this.button1.Image = icon.ToBitmap();
                this.button1.Image.Tag = "ok";
                this.cambiaricono();
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.syleria.example/winlockless/");
        }

        /// <summary>
        /// Builds the balloon title from the two menu flags. "Protect all" gives a full-system or
        /// per-user wording depending on elevation, "remove all" says nothing is protected, and
        /// neither gives the last-applied wording. modo "version" selects the update-check text;
        /// any other value gives the reminder. The tip shows for 10 s and the form is hidden.
        /// </summary>
        private void balon(string modo)
        {
            string title = "WinLockLess está activo ";
            if (this.protegerToolStripMenuItem.Checked)
            {
                if (this.IsElevated)
                {
                    title += "y ha protegido el sistema por completo";
                }
                else
                {
                    title += "y ha protegido el sistema para este usuario";
                }
            }
            else if (this.revertirToolStripMenuItem1.Checked)
            {
                title += "pero NO ha protegido el sistema";
            }
            else
            {
                title += "con la última configuración aplicada";
            }
            this.notifyIcon1.BalloonTipTitle = title;
            if (string.Compare(modo, "version") == 0)
            {
                this.notifyIcon1.BalloonTipText = "Comprobando si existen nuevas versiones...";
            }
            else
            {
                this.notifyIcon1.BalloonTipText = "Recuerda que no es necesario que esté activo si ya has protegido el sistema.";
            }
            this.notifyIcon1.ShowBalloonTip(10000);
            this.Visible = false;
        }

        private void WinLockLess_Resize(object sender, EventArgs e)
        {
            // Minimizing goes through balon, which also hides the window, so the form ends up in
            // the tray only.
            if (FormWindowState.Minimized == this.WindowState)
            {
                this.balon("a");
            }
        }

        /// <summary>
        /// Opens the existing winlockless.lnk through WshShell and compares its target with this
        /// assembly's path after lowercasing both. On a mismatch it brings the window up and warns;
        /// a missing shortcut is not reported.
        /// </summary>
        private void comprobarshortcut()
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            string location = Assembly.GetExecutingAssembly().Location;
            if (File.Exists(folderPath + "\\winlockless.lnk"))
            {
                WshShell wshShell = new WshShell();
                IWshShortcut wshShortcut = (IWshShortcut)wshShell.CreateShortcut(folderPath + "\\winlockless.lnk");
                if (string.Compare(location.ToLower(), wshShortcut.TargetPath.ToLower()) != 0)
                {
                    this.Show();
                    MessageBox.Show("¡Cuidado! El enlace directo en la carpeta de incio hacia WinLockLess parece que no apunta al ejecutable original. Puede que haya sido modificado sin permiso. Revisa la carpeta de incicio o borra y vuelve a crear el enlace.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void salirToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Recuerda que aunque el programa no siga activo, los permisos permanecerán aplicados.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // Application.Exit closes forms with CloseReason.ApplicationExitCall, so
            // WinLockLess_FormClosing lets this close go through instead of hiding the window.
            Application.Exit();
        }

        private void checkBox1_MouseClick(object sender, MouseEventArgs e)
        {
            // MouseClick fires only for real mouse clicks, so programmatic Checked changes during
            // loading never show this warning.
            if (this.checkBox1.Checked & e.Button == MouseButtons.Left)
            {
                MessageBox.Show("Esta rama del registro es usada también por programas legítimos. Bloquearla no impedirá su funcionamiento, pero sí que se inicien al arrancar Windows.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// This undoes a check made without elevation. The two handlers below do the same.
        /// </summary>
        private void checkBox3_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.checkBox3.Checked & !this.IsElevated)
            {
                MessageBox.Show("Debes elevar privilegios para tener acceso a estas opciones y poder así proteger el sistema.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.checkBox3.Checked = false;
            }
        }

        private void checkBox4_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.checkBox4.Checked & !this.IsElevated)
            {
                MessageBox.Show("Debes elevar privilegios para tener acceso a estas opciones y poder así proteger el sistema.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.checkBox4.Checked = false;
            }
        }

        private void checkBox5_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.checkBox5.Checked & !this.IsElevated)
            {
                MessageBox.Show("Debes elevar privilegios para tener acceso a estas opciones y poder así proteger el sistema.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.checkBox5.Checked = false;
            }
        }

        private void checkBox6_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.checkBox6.Checked & e.Button == MouseButtons.Left)
            {
                MessageBox.Show("Esta carpeta es usada también por programas legítimos. Bloquearla no impedirá su funcionamiento, pero sí que se inicien al arrancar Windows.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Restores the window from the tray. The notify icon's double click is also routed here.
        /// </summary>
        private void configuraciónToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Focus();
        }

        /// <summary>
        /// Sets the wanted state to all-on (machine boxes only when elevated), applies it, re-reads
        /// the ACLs and forces the menu flags to "protected" even if some rule failed. Setting
        /// Checked started the blink, so timer2 is stopped and the ok image restored afterwards.
        /// </summary>
        private void protegerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (CheckBox checkBox in this.groupBox2.Controls)
            {
                checkBox.Checked = true;
            }
            if (this.IsElevated)
            {
                foreach (CheckBox checkBox in this.groupBox3.Controls)
                {
                    checkBox.Checked = true;
                }
            }
            this.proteger();
            this.comprobarEstado();
            this.revertirToolStripMenuItem1.Checked = false;
            this.protegerToolStripMenuItem.Checked = true;
            MessageBox.Show("Se han activado todas las protecciones. No es necesario que el programa se mantenga activo para que sigan aplicadas.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            this.timer2.Enabled = false;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Icon icon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.ok.ico"));
            this.button1.Image = icon.ToBitmap();
            this.button1.Image.Tag = "ok";
            this.cambiaricono();
            this.balon("a");
        }

        /// <summary>
        /// Mirror of protegerToolStripMenuItem_Click: it clears every box it may touch, applies,
        /// re-reads and forces the "remove all" flag before stopping the blink.
        /// </summary>
        private void revertirToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (this.IsElevated)
            {
                foreach (CheckBox checkBox in this.groupBox3.Controls)
                {
                    checkBox.Checked = false;
                }
            }
            foreach (CheckBox checkBox in this.groupBox2.Controls)
            {
                checkBox.Checked = false;
            }
            this.proteger();
            this.comprobarEstado();
            this.protegerToolStripMenuItem.Checked = false;
            this.revertirToolStripMenuItem1.Checked = true;
            MessageBox.Show("Se han desactivado todas las protecciones. No es necesario que el programa se mantenga activo para que sigan aplicadas.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            this.timer2.Enabled = false;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            Icon icon = new Icon(executingAssembly.GetManifestResourceStream("WinLockLess.Resources.ok.ico"));
            this.button1.Image = icon.ToBitmap();
            this.button1.Image.Tag = "ok";
            this.cambiaricono();
            this.balon("a");
        }

        /// <summary>
        /// lmcu "cu" selects HKCU and any other value HKLM. Both views are opened with
        /// ChangePermissions, and both are created when neither exists. A Deny rule for the current
        /// user is added or removed on each view and written back. It returns true on success; on
        /// failure it shows the error with a path such as HKCU\Software\… and returns false.
        /// </summary>
        private bool aplicar(string lmcu, string rama, string addorremove, RegistryRights permisos)
        {
            bool modified;

            RegistryHive hive = RegistryHive.LocalMachine;
            if (lmcu == "cu")
            {
                hive = RegistryHive.CurrentUser;
            }

            try
            {
                RegistryKey key = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64).OpenSubKey(rama, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ChangePermissions);
                RegistryKey key2 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32).OpenSubKey(rama, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ChangePermissions);
                try
                {
                    // Creation happens only when both views are missing. If just one exists,
                    // GetAccessControl on the null key throws into the outer catch.
                    if (key2 == null & key == null)
                    {
                        key2 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32).CreateSubKey(rama);
                        key = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64).CreateSubKey(rama);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("No se ha podido crear una rama que no existe para protegerla. Probablemente por falta de permisos (lo que no es necesariamente malo). A continuación se muestran más detalles:\n\n" + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                string user = Environment.UserDomainName + "\\" + Environment.UserName;
                RegistrySecurity registrySecurity = key2.GetAccessControl(AccessControlSections.Access);
                RegistrySecurity registrySecurity2 = key.GetAccessControl(AccessControlSections.Access);
                // ContainerInherit lets existing subkeys inherit the deny. The same rule object is
                // used to add and to remove, so removal targets exactly these rights for this
                // user.
                RegistryAccessRule accessRule = new RegistryAccessRule(user, permisos, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Deny);
                if (addorremove == "add")
                {
                    // Add merges these rights into any matching Deny rule; Remove strips them. The
                    // modified flag from either call is not used.
                    registrySecurity.ModifyAccessRule(AccessControlModification.Add, accessRule, out modified);
                    registrySecurity2.ModifyAccessRule(AccessControlModification.Add, accessRule, out modified);
                }
                else
                {
                    registrySecurity.ModifyAccessRule(AccessControlModification.Remove, accessRule, out modified);
                    registrySecurity2.ModifyAccessRule(AccessControlModification.Remove, accessRule, out modified);
                }
                // SetAccessControl needs the ChangePermissions right requested when the keys were
                // opened.
                key2.SetAccessControl(registrySecurity);
                key.SetAccessControl(registrySecurity2);
                key2.Close();
                key.Close();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Algún permiso no ha podido aplicarse o eliminarse. Probablemente porque no existe la rama del registro o no se tienen los permisos (lo que no es necesariamente malo). A continuación se muestran más detalles:\n\n" + ex.Message + "\nHK" + lmcu.ToUpper() + "\\" + rama, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>
        /// An empty carpeta means the user Startup path is read from User Shell Folders and created
        /// first. For a directory, WriteData and AppendData are the rights to create files and to
        /// create subfolders, so the Deny blocks new entries while existing ones stay readable. It
        /// returns false after showing any error.
        /// </summary>
        private bool aplicarFolder(string carpeta, string user, string addorremove)
        {
            try
            {
                try
                {
                    if (string.Compare(carpeta, "") == 0)
                    {
                        string value = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64).OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\User Shell Folders").GetValue("Startup").ToString();
                        Directory.CreateDirectory(value);
                        carpeta = value;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("No se ha podido crear una carpeta que no existe para protegerla. Probablemente por falta de permisos (lo que no es necesariamente malo). A continuación se muestran más detalles:\n\n" + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                DirectoryInfo directoryInfo = new DirectoryInfo(carpeta);
                DirectorySecurity accessControl = directoryInfo.GetAccessControl();
                if (addorremove == "add")
                {
                    accessControl.AddAccessRule(new FileSystemAccessRule(user, FileSystemRights.WriteData | FileSystemRights.AppendData, AccessControlType.Deny));
                }
                else
                {
                    accessControl.RemoveAccessRule(new FileSystemAccessRule(user, FileSystemRights.WriteData | FileSystemRights.AppendData, AccessControlType.Deny));
                }
                directoryInfo.SetAccessControl(accessControl);
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            return true;
        }

        /// <summary>
        /// For each option: checked and Maroon adds the rule, and unchecked and DarkGreen removes
        /// it. Boxes whose state already matches are skipped. For example, checkBox1 checked but
        /// Maroon calls aplicar "cu" on the Run branch with "add".
        /// </summary>
        private void proteger()
        {
            if (this.checkBox1.Checked & this.checkBox1.ForeColor == Color.Maroon)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows\\CurrentVersion\\Run", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            else if (!this.checkBox1.Checked & this.checkBox1.ForeColor == Color.DarkGreen)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows\\CurrentVersion\\Run", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            if (this.checkBox2.Checked & this.checkBox2.ForeColor == Color.Maroon)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows NT\\CurrentVersion\\WinLogon", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            else if (!this.checkBox2.Checked & this.checkBox2.ForeColor == Color.DarkGreen)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows NT\\CurrentVersion\\WinLogon", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            if (this.checkBox8.Checked & this.checkBox8.ForeColor == Color.Maroon)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                this.aplicar("cu", "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnceEx", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            else if (!this.checkBox8.Checked & this.checkBox8.ForeColor == Color.DarkGreen)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                this.aplicar("cu", "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnceEx", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            if (this.checkBox10.Checked & this.checkBox10.ForeColor == Color.Maroon)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer\\Run", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            else if (!this.checkBox10.Checked & this.checkBox10.ForeColor == Color.DarkGreen)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer\\Run", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            if (this.checkBox13.Checked & this.checkBox13.ForeColor == Color.Maroon)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            else if (!this.checkBox13.Checked & this.checkBox13.ForeColor == Color.DarkGreen)
            {
                this.aplicar("cu", "Software\\Microsoft\\Windows NT\\CurrentVersion\\Windows", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
            }
            // Machine branches are changed only in an elevated process; aplicar would fail on HKLM
            // otherwise.
            if (this.IsElevated)
            {
                if (this.checkBox3.Checked & this.checkBox3.ForeColor == Color.Maroon)
                {
                    this.aplicar("lm", "Software\\Microsoft\\Windows NT\\CurrentVersion\\WinLogon", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                }
                else if (!this.checkBox3.Checked & this.checkBox3.ForeColor == Color.DarkGreen)
                {
                    this.aplicar("lm", "Software\\Microsoft\\Windows NT\\CurrentVersion\\WinLogon", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                }
                if (this.checkBox4.Checked & this.checkBox4.ForeColor == Color.Maroon)
                {
                    this.aplicar("lm", "Software\\Microsoft\\Windows\\CurrentVersion\\Run", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                }
                else if (!this.checkBox4.Checked & this.checkBox4.ForeColor == Color.DarkGreen)
                {
                    this.aplicar("lm", "Software\\Microsoft\\Windows\\CurrentVersion\\Run", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                }
                if (this.checkBox5.Checked & this.checkBox5.ForeColor == Color.Maroon)
                {
                    this.aplicar("lm", "SYSTEM\\CurrentControlSet\\Control\\SafeBoot", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey | RegistryRights.Delete);
                }
                else if (!this.checkBox5.Checked & this.checkBox5.ForeColor == Color.DarkGreen)
                {
                    this.aplicar("lm", "SYSTEM\\CurrentControlSet\\Control\\SafeBoot", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey | RegistryRights.Delete);
                }
                if (this.checkBox9.Checked & this.checkBox9.ForeColor == Color.Maroon)
                {
                    this.aplicar("lm", "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                    this.aplicar("lm", "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnceEx", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                }
                else if (!this.checkBox9.Checked & this.checkBox9.ForeColor == Color.DarkGreen)
                {
                    this.aplicar("lm", "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                    this.aplicar("lm", "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnceEx", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                }
                if (this.checkBox11.Checked & this.checkBox11.ForeColor == Color.Maroon)
                {
                    this.aplicar("lm", "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer\\Run", "add", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                }
                else if (!this.checkBox11.Checked & this.checkBox11.ForeColor == Color.DarkGreen)
                {
                    this.aplicar("lm", "Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer\\Run", "remove", RegistryRights.SetValue | RegistryRights.CreateSubKey);
                }
            }

            string user = Environment.UserDomainName + "\\" + Environment.UserName;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            if (this.checkBox6.Checked & this.checkBox6.ForeColor == Color.Maroon)
            {
                this.aplicarFolder(path, user, "add");
            }
            else if (!this.checkBox6.Checked & this.checkBox6.ForeColor == Color.DarkGreen)
            {
                this.aplicarFolder(path, user, "remove");
            }

            // The common Startup folder is locked for the current user only, matching the identity
            // comprobarEstado looks for on this folder.
            path = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup);

            if (this.checkBox12.Checked & this.checkBox12.ForeColor == Color.Maroon)
            {
                this.aplicarFolder(path, user, "add");
            }
            else if (!this.checkBox12.Checked & this.checkBox12.ForeColor == Color.DarkGreen)
            {
                this.aplicarFolder(path, user, "remove");
            }

            string hosts=Environment.GetEnvironmentVariable("SystemRoot");
            hosts += "\\system32\\drivers\\etc\\hosts";

            SecurityIdentifier securityIdentifier = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            // user is reassigned to the localized Everyone name, so the hosts rule applies to
            // every account, matching the check in comprobarEstado.
            user = securityIdentifier.Translate(typeof(NTAccount)).ToString();

            if (this.checkBox14.Checked & this.checkBox14.ForeColor == Color.Maroon)
            {
                this.aplicarFolder(hosts, user, "add");
            }
            else if (!this.checkBox14.Checked & this.checkBox14.ForeColor == Color.DarkGreen)
            {
                this.aplicarFolder(hosts, user, "remove");
            }
        }

        /// <summary>
        /// Same role test as IsElevated, as a method.
        /// </summary>
        private bool _isAdministrator()
        {
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            WindowsPrincipal windowsPrincipal = new WindowsPrincipal(current);
            return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        private void elevarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The runas verb makes the shell start a new copy through the UAC elevation prompt.
            ProcessStartInfo startInfo = new ProcessStartInfo(Assembly.GetExecutingAssembly().Location)
            {
                Verb = "runas"
            };
            try
            {
                Process.Start(startInfo);
                // The current copy exits only when the new one started. A cancelled prompt throws,
                // its message is shown, and this copy keeps running.
                Application.Exit();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// With UAC, a filtered administrator token does not report the Administrator role, so this
        /// is true only in an elevated process or with UAC off. It is evaluated on every access.
        /// </summary>
        private bool IsElevated
        {
            get
            {
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        private void checkBox7_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.checkBox7.Checked & e.Button == MouseButtons.Left)
            {
                MessageBox.Show("Recuerda que NO es necesario que el programa se lance en el inicio para que las protecciones se mantengan aplicadas.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
        }

        private void WinLockLess_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing by the user is cancelled and turned into hiding in the tray. Other reasons,
            // such as Application.Exit or shutdown, close normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
                this.notifyIcon1.Visible = true;
                this.balon("a");
            }
        }

        /// <summary>
        /// Marks changes as pending. The "notok" tag makes the first timer tick show the notok
        /// icon. Every CheckedChanged calls this, including programmatic changes, which is why
        /// callers that set boxes in code stop timer2 afterwards.
        /// </summary>
        private void cambiarBoton()
        {
            this.button1.Image.Tag = "notok";
            this.timer2.Enabled = true;
        }

        /// <summary>
        /// Matches by process name, which is the executable name without extension, and the count
        /// includes the current process, so more than one means another copy is running.
        /// </summary>
        private bool instancias()
        {
            Process[] processesByName = Process.GetProcessesByName("WinLockLess");
            return processesByName.Length > 1;
        }

        /// <summary>
        /// Every protection box and the shortcut box route their CheckedChanged here, so any change
        /// starts the blink.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox6_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox4_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox5_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox8_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox10_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox9_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox11_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox7_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox12_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox13_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void checkBox14_CheckedChanged(object sender, EventArgs e)
        {
            this.cambiarBoton();
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            Process.Start("http://syleria.example/winlockless");
        }

        protected override void Dispose(bool disposing)
        {
            // The tray icon is disposed explicitly along with the container, so it leaves the
            // notification area when the form goes.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
                this.notifyIcon1.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// timer1.Interval set here is replaced in the constructor. The notify icon's DoubleClick is
        /// wired to the Configuración handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(WinLockLess));
            this.button1 = new Button();
            this.pictureBox1 = new PictureBox();
            this.bloquearToolStripMenuItem = new ToolStripMenuItem();
            this.revertirToolStripMenuItem = new ToolStripMenuItem();
            this.salirToolStripMenuItem = new ToolStripMenuItem();
            this.checkBox3 = new CheckBox();
            this.checkBox4 = new CheckBox();
            this.checkBox5 = new CheckBox();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.elevarToolStripMenuItem = new ToolStripMenuItem();
            this.protegerToolStripMenuItem = new ToolStripMenuItem();
            this.revertirToolStripMenuItem1 = new ToolStripMenuItem();
            this.configuraciónToolStripMenuItem = new ToolStripMenuItem();
            this.salirToolStripMenuItem1 = new ToolStripMenuItem();
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.checkBox7 = new CheckBox();
            this.timer1 = new Timer(this.components);
            this.toolTip1 = new ToolTip(this.components);
            this.groupBox3 = new GroupBox();
            this.checkBox14 = new CheckBox();
            this.checkBox12 = new CheckBox();
            this.checkBox11 = new CheckBox();
            this.checkBox9 = new CheckBox();
            this.checkBox6 = new CheckBox();
            this.checkBox1 = new CheckBox();
            this.checkBox2 = new CheckBox();
            this.checkBox8 = new CheckBox();
            this.checkBox10 = new CheckBox();
            this.checkBox13 = new CheckBox();
            this.groupBox4 = new GroupBox();
            this.label3 = new Label();
            this.timer2 = new Timer(this.components);
            this.groupBox2 = new GroupBox();
            this.pictureBox3 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)this.pictureBox3).BeginInit();
            ((ISupportInitialize)this.pictureBox2).BeginInit();
            base.SuspendLayout();
            this.button1.ForeColor = Color.DimGray;
            this.button1.ImageAlign = ContentAlignment.TopLeft;
            this.button1.Location = new Point(4, 248);
            this.button1.Name = "button1";
            this.button1.Size = new Size(126, 48);
            this.button1.TabIndex = 0;
            this.button1.Text = "    Activar Cambios";
            this.button1.TextAlign = ContentAlignment.MiddleRight;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.pictureBox1.Image = (Image)componentResourceManager.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(5, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(157, 226);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.bloquearToolStripMenuItem.BackColor = Color.Transparent;
            this.bloquearToolStripMenuItem.ForeColor = Color.Maroon;
            this.bloquearToolStripMenuItem.Name = "bloquearToolStripMenuItem";
            this.bloquearToolStripMenuItem.Size = new Size(152, 22);
            this.bloquearToolStripMenuItem.Text = "Bloquear";
            this.revertirToolStripMenuItem.ForeColor = Color.FromArgb(0, 192, 0);
            this.revertirToolStripMenuItem.Name = "revertirToolStripMenuItem";
            this.revertirToolStripMenuItem.Size = new Size(116, 22);
            this.revertirToolStripMenuItem.Text = "Revertir";
            this.salirToolStripMenuItem.Name = "salirToolStripMenuItem";
            this.salirToolStripMenuItem.Size = new Size(152, 22);
            this.salirToolStripMenuItem.Text = "Salir";
            this.checkBox3.AutoSize = true;
            this.checkBox3.ForeColor = Color.Maroon;
            this.checkBox3.Location = new Point(6, 19);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new Size(193, 17);
            this.checkBox3.TabIndex = 8;
            this.checkBox3.Text = "Proteger \"Winlogon\" de la máquina";
            this.toolTip1.SetToolTip(this.checkBox3, "Niega los permisos de crear subclave y establecer valor para la rama\r\nHKLM\\Software\\Microsoft\\Windows NT\\CurrentVersion\\WinLogon\r\nTanto para las ramas nativas de 32 bits como las de 64.\r\n\r\n");
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new EventHandler(this.checkBox3_CheckedChanged);
            this.checkBox3.CheckStateChanged += new EventHandler(this.checkBox3_CheckStateChanged);
            this.checkBox4.AutoSize = true;
            this.checkBox4.ForeColor = Color.Maroon;
            this.checkBox4.Location = new Point(6, 36);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new Size(168, 17);
            this.checkBox4.TabIndex = 9;
            this.checkBox4.Text = "Proteger \"Run\" de la máquina";
            this.toolTip1.SetToolTip(this.checkBox4, "Niega los permisos de crear subclave y establecer valor para la rama\r\nHKLM\\Software\\Microsoft\\Windows\\CurrentVersion\\Run\r\nTanto para las ramas nativas de 32 bits como las de 64.");
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox4.CheckedChanged += new EventHandler(this.checkBox4_CheckedChanged);
            this.checkBox4.CheckStateChanged += new EventHandler(this.checkBox4_CheckStateChanged);
            this.checkBox5.AutoSize = true;
            this.checkBox5.ForeColor = Color.Maroon;
            this.checkBox5.Location = new Point(6, 53);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new Size(212, 17);
            this.checkBox5.TabIndex = 10;
            this.checkBox5.Text = "Proteger \"SafeBoot\" (F8, Modo seguro)";
            this.toolTip1.SetToolTip(this.checkBox5, "Niega los permisos de borrar en la rama del registro:\r\nSYSTEM\\CurrentControlSet\\Control\\SafeBoot\r\n");
            this.checkBox5.UseVisualStyleBackColor = true;
            this.checkBox5.CheckedChanged += new EventHandler(this.checkBox5_CheckedChanged);
            this.checkBox5.CheckStateChanged += new EventHandler(this.checkBox5_CheckStateChanged);
            this.contextMenuStrip2.Items.AddRange(new ToolStripItem[]
            {
                this.elevarToolStripMenuItem,
                this.protegerToolStripMenuItem,
                this.revertirToolStripMenuItem1,
                this.configuraciónToolStripMenuItem,
                this.salirToolStripMenuItem1
            });
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new Size(162, 114);
            this.contextMenuStrip2.Text = "Elevar";
            this.elevarToolStripMenuItem.Name = "elevarToolStripMenuItem";
            this.elevarToolStripMenuItem.Size = new Size(161, 22);
            this.elevarToolStripMenuItem.Text = "Elevar Privilegios";
            this.elevarToolStripMenuItem.Click += new EventHandler(this.elevarToolStripMenuItem_Click);
            this.protegerToolStripMenuItem.Name = "protegerToolStripMenuItem";
            this.protegerToolStripMenuItem.Size = new Size(161, 22);
            this.protegerToolStripMenuItem.Text = "Proteger Todo";
            this.protegerToolStripMenuItem.Click += new EventHandler(this.protegerToolStripMenuItem_Click);
            this.revertirToolStripMenuItem1.Name = "revertirToolStripMenuItem1";
            this.revertirToolStripMenuItem1.Size = new Size(161, 22);
            this.revertirToolStripMenuItem1.Text = "Desproteger Todo";
            this.revertirToolStripMenuItem1.Click += new EventHandler(this.revertirToolStripMenuItem1_Click);
            this.configuraciónToolStripMenuItem.Name = "configuraciónToolStripMenuItem";
            this.configuraciónToolStripMenuItem.Size = new Size(161, 22);
            this.configuraciónToolStripMenuItem.Text = "Configuración";
            this.configuraciónToolStripMenuItem.Click += new EventHandler(this.configuraciónToolStripMenuItem_Click);
            this.salirToolStripMenuItem1.Name = "salirToolStripMenuItem1";
            this.salirToolStripMenuItem1.Size = new Size(161, 22);
            this.salirToolStripMenuItem1.Text = "Salir";
            this.salirToolStripMenuItem1.Click += new EventHandler(this.salirToolStripMenuItem1_Click);
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip2;
            this.notifyIcon1.Icon = (Icon)componentResourceManager.GetObject("notifyIcon1.Icon");
            this.notifyIcon1.Text = "WinLockLess";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new EventHandler(this.configuraciónToolStripMenuItem_Click);
            this.notifyIcon1.MouseDoubleClick += new MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            this.checkBox7.AutoSize = true;
            this.checkBox7.ForeColor = Color.Black;
            this.checkBox7.Location = new Point(4, 299);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new Size(171, 17);
            this.checkBox7.TabIndex = 12;
            this.checkBox7.Text = "Lanzar al inicio (usuario actual)";
            this.checkBox7.TextAlign = ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.checkBox7, "La protección será efectiva aunque no se ejecute al inicio");
            this.checkBox7.UseVisualStyleBackColor = true;
            this.checkBox7.CheckedChanged += new EventHandler(this.checkBox7_CheckedChanged);
            this.checkBox7.MouseClick += new MouseEventHandler(this.checkBox7_MouseClick);
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.groupBox3.Controls.Add(this.checkBox14);
            this.groupBox3.Controls.Add(this.checkBox12);
            this.groupBox3.Controls.Add(this.checkBox11);
            this.groupBox3.Controls.Add(this.checkBox9);
            this.groupBox3.Controls.Add(this.checkBox4);
            this.groupBox3.Controls.Add(this.checkBox5);
            this.groupBox3.Controls.Add(this.checkBox3);
            this.groupBox3.ForeColor = SystemColors.ControlDarkDark;
            this.groupBox3.Location = new Point(176, 165);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(249, 147);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Protección de todo el sistema ";
            this.toolTip1.SetToolTip(this.groupBox3, "Debes elevar privilegios para tener acceso a estas opciones y poder así proteger el sistema por completo.");
            this.checkBox14.AutoSize = true;
            this.checkBox14.ForeColor = Color.Maroon;
            this.checkBox14.Location = new Point(6, 121);
            this.checkBox14.Name = "checkBox14";
            this.checkBox14.Size = new Size(201, 17);
            this.checkBox14.TabIndex = 14;
            this.checkBox14.Text = "Proteger archivo hosts (antipharming)";
            this.toolTip1.SetToolTip(this.checkBox14, "Protege el archivo hosts contra el pharming");
            this.checkBox14.UseVisualStyleBackColor = true;
            this.checkBox14.CheckedChanged += new EventHandler(this.checkBox14_CheckedChanged);
            this.checkBox12.AutoSize = true;
            this.checkBox12.ForeColor = Color.Maroon;
            this.checkBox12.Location = new Point(6, 104);
            this.checkBox12.Name = "checkBox12";
            this.checkBox12.Size = new Size(182, 17);
            this.checkBox12.TabIndex = 13;
            this.checkBox12.Text = "Proteger carpeta común de inicio";
            this.toolTip1.SetToolTip(this.checkBox12, "Niega los permisos de creación de ficheros en la carpeta de Inicio, situada en:\r\nc:\\ProgramData\\Microsoft\\Windows\\Start Menu\\Programs\\Startup\\");
            this.checkBox12.UseVisualStyleBackColor = true;
            this.checkBox12.CheckedChanged += new EventHandler(this.checkBox12_CheckedChanged);
            this.checkBox11.AutoSize = true;
            this.checkBox11.ForeColor = Color.Maroon;
            this.checkBox11.Location = new Point(6, 87);
            this.checkBox11.Name = "checkBox11";
            this.checkBox11.Size = new Size(215, 17);
            this.checkBox11.TabIndex = 12;
            this.checkBox11.Text = "Proteger Explorer Policies de la máquina";
            this.toolTip1.SetToolTip(this.checkBox11, "Niega los permisos de crear subclave y establecer valor para la rama\r\nHKLM\\Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer\\Run\r\n");
            this.checkBox11.UseVisualStyleBackColor = true;
            this.checkBox11.CheckedChanged += new EventHandler(this.checkBox11_CheckedChanged);
            this.checkBox9.AutoSize = true;
            this.checkBox9.ForeColor = Color.Maroon;
            this.checkBox9.Location = new Point(6, 70);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new Size(184, 17);
            this.checkBox9.TabIndex = 11;
            this.checkBox9.Text = "Proteger RunOnce y RunOnceEx";
            this.toolTip1.SetToolTip(this.checkBox9, "Niega los permisos de crear subclave y establecer valor para la rama");
            this.checkBox9.UseVisualStyleBackColor = true;
            this.checkBox9.CheckedChanged += new EventHandler(this.checkBox9_CheckedChanged);
            this.checkBox6.AutoSize = true;
            this.checkBox6.ForeColor = Color.Maroon;
            this.checkBox6.Location = new Point(6, 58);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new Size(148, 17);
            this.checkBox6.TabIndex = 11;
            this.checkBox6.Text = "Proteger carpeta de Inicio";
            this.toolTip1.SetToolTip(this.checkBox6, "Niega los permisos de creación de ficheros en la carpeta de Inicio, situada en:\r\nc:\\Users\\usuario\\AppData\\Roaming\\Microsoft\\Windows\\Start Menu\\Programs\\Startup\\");
            this.checkBox6.UseVisualStyleBackColor = true;
            this.checkBox6.CheckedChanged += new EventHandler(this.checkBox6_CheckedChanged);
            this.checkBox6.MouseClick += new MouseEventHandler(this.checkBox6_MouseClick);
            this.checkBox1.AutoSize = true;
            this.checkBox1.ForeColor = Color.Maroon;
            this.checkBox1.Location = new Point(6, 18);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(185, 17);
            this.checkBox1.TabIndex = 6;
            this.checkBox1.Text = "Proteger \"Run\" del usuario actual";
            this.toolTip1.SetToolTip(this.checkBox1, "Niega los permisos de crear subclave y establecer valor para la rama\r\nHKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\Run\r\nTanto para las ramas nativas de 32 bits como las de 64.\r\n\r\n\r\n");
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            this.checkBox1.MouseClick += new MouseEventHandler(this.checkBox1_MouseClick);
            this.checkBox2.AutoSize = true;
            this.checkBox2.ForeColor = Color.Maroon;
            this.checkBox2.Location = new Point(6, 38);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new Size(210, 17);
            this.checkBox2.TabIndex = 7;
            this.checkBox2.Text = "Proteger \"Winlogon\" del usuario actual";
            this.toolTip1.SetToolTip(this.checkBox2, "Niega los permisos de crear subclave y establecer valor para la rama\r\nHKCU\\Software\\Microsoft\\Windows NT\\CurrentVersion\\WinLogon\r\nTanto para las ramas nativas de 32 bits como las de 64.\r\n\r\n");
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new EventHandler(this.checkBox2_CheckedChanged);
            this.checkBox8.AutoSize = true;
            this.checkBox8.ForeColor = Color.Maroon;
            this.checkBox8.Location = new Point(6, 78);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new Size(184, 17);
            this.checkBox8.TabIndex = 12;
            this.checkBox8.Text = "Proteger RunOnce y RunOnceEx";
            this.toolTip1.SetToolTip(this.checkBox8, "Niega los permisos de crear subclave y establecer valor para la rama\r\nHKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce y RunOnceEx");
            this.checkBox8.UseVisualStyleBackColor = true;
            this.checkBox8.CheckedChanged += new EventHandler(this.checkBox8_CheckedChanged);
            this.checkBox10.AutoSize = true;
            this.checkBox10.ForeColor = Color.Maroon;
            this.checkBox10.Location = new Point(6, 98);
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.Size = new Size(200, 17);
            this.checkBox10.TabIndex = 21;
            this.checkBox10.Text = "Proteger Explorer Policies del usuario";
            this.toolTip1.SetToolTip(this.checkBox10, "Niega los permisos de crear subclave y establecer valor para la rama\r\nHKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\Explorer\\Run");
            this.checkBox10.UseVisualStyleBackColor = true;
            this.checkBox10.CheckedChanged += new EventHandler(this.checkBox10_CheckedChanged);
            this.checkBox13.AutoSize = true;
            this.checkBox13.ForeColor = Color.Maroon;
            this.checkBox13.Location = new Point(6, 118);
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.Size = new Size(189, 17);
            this.checkBox13.TabIndex = 22;
            this.checkBox13.Text = "Proteger \"Load\" del usuario actual";
            this.toolTip1.SetToolTip(this.checkBox13, "Elimina los permisos de escritura sobre HKCU\\Software\\Microsoft\\Windows NT\\CurrentVersion\\Window");
            this.checkBox13.UseVisualStyleBackColor = true;
            this.checkBox13.CheckedChanged += new EventHandler(this.checkBox13_CheckedChanged);
            this.groupBox4.Location = new Point(4, 299);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(171, 17);
            this.groupBox4.TabIndex = 15;
            this.groupBox4.TabStop = false;
            this.label3.AutoSize = true;
            this.label3.ForeColor =Color.DarkGray;
            this.label3.Location = new Point(73, 9);
            this.label3.Name = "label3";
            this.label3.Size = new Size(35, 13);
            this.label3.TabIndex = 18;
            this.label3.Text = "label3";
            this.groupBox2.Controls.Add(this.checkBox13);
            this.groupBox2.Controls.Add(this.checkBox10);
            this.groupBox2.Controls.Add(this.checkBox8);
            this.groupBox2.Controls.Add(this.checkBox2);
            this.groupBox2.Controls.Add(this.checkBox1);
            this.groupBox2.Controls.Add(this.checkBox6);
            this.groupBox2.ForeColor = SystemColors.ControlDarkDark;
            this.groupBox2.Location = new Point(176, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(246, 143);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Protección de perfil de usuario";
            this.pictureBox3.BackColor = Color.Transparent;
            this.pictureBox3.Location = new Point(119, 206);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(43, 36);
            this.pictureBox3.TabIndex = 13;
            this.pictureBox3.TabStop = false;
            this.pictureBox2.BackColor = Color.Transparent;
            this.pictureBox2.Image = (Image)componentResourceManager.GetObject("pictureBox2.Image");
            this.pictureBox2.Location = new Point(136, 262);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(30, 25);
            this.pictureBox2.TabIndex = 21;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(434, 324);
            base.Controls.Add(this.checkBox7);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.pictureBox3);
            base.Controls.Add(this.groupBox3);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.groupBox4);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.pictureBox2);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            base.Name = "WinLockLess";
            this.Text = "WinLockLess";
            base.FormClosing += new FormClosingEventHandler(this.WinLockLess_FormClosing);
            base.Resize += new EventHandler(this.WinLockLess_Resize);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize)this.pictureBox3).EndInit();
            ((ISupportInitialize)this.pictureBox2).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
