// Runs each test against a WinLockLess made as Program.Main makes it and shown, under Xvfb.
// A timer answers every message box and keeps its text in mensajes; the last line is the summary.
// Each test starts and ends with an empty rule store (stubs/AccessControl.cs).
namespace WindowsFormsApplication1.Tests
{
    using IWshRuntimeLibrary;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// The test runner is its own entry point. Main drives every Test method against a new form on
    /// one UI thread, and the helpers read the form's private fields by reflection.
    /// </summary>
    internal static class WinLockLessTests
    {
        /// <summary>
        /// The responder timer fills this list, and it is cleared before each test. Each test
        /// therefore sees only its own message-box texts, in the order they were shown.
        /// </summary>
        private static readonly List<string> mensajes = new List<string>();

        /// <summary>
        /// The tests expect the form to write its startup shortcut at this path, and they read,
        /// overwrite and delete it.
        /// </summary>
        private static readonly string lnk = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\winlockless.lnk";

        /// <summary>
        /// StoredSecurity keeps its rule files in this folder, so deleting the folder empties every
        /// stored rule.
        /// </summary>
        private static readonly string almacen = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WinLockLess.acl");

        [STAThread]
        private static int Main()
        {
            // A Windows Forms timer ticks on this thread, and only while messages are pumped. A
            // modal message box's own loop pumps them, so this tick can close the box and let the
            // call that showed it return.
            Timer responder = new Timer { Interval = 50 };
            responder.Tick += delegate
            {
                // MessageBoxForm, the form behind MessageBox.Show in Mono's Windows Forms, is not
                // public, so it is matched by type name and its text is read from a private field.
                // ToArray takes a copy because Close changes OpenForms during the loop.
                foreach (Form caja in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    mensajes.Add((string)caja.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(caja));
                    caja.Close();
                }
            };
            responder.Start();
            int passed = 0, failed = 0;
            // Every private static method whose name starts with Test runs here, each with a fresh
            // form. GetMethods gives no fixed order, so no test may rely on another.
            foreach (MethodInfo test in typeof(WinLockLessTests).GetMethods(BindingFlags.NonPublic | BindingFlags.Static).Where(m => m.Name.StartsWith("Test")))
            {
                mensajes.Clear();
                // Clearing the store before each test, as well as after, keeps rules from an
                // aborted earlier run out of the new form.
                BorrarAlmacen();
                WinLockLess form = new WinLockLess();
                form.Show();
                try
                {
                    test.Invoke(null, new object[] { form });
                    passed++;
                    Console.WriteLine("PASS " + test.Name);
                }
                catch (TargetInvocationException e)
                {
                    failed++;
                    Console.WriteLine("FAIL " + test.Name + ": " + e.InnerException);
                }
                finally
                {
                    // Dispose is used rather than Close, because Close only hides this form (see
                    // the tray test). Disposing also takes the form out of OpenForms, and the
                    // Salir test depends on that.
                    form.Dispose();
                    File.Delete(lnk);
                    BorrarAlmacen();
                }
            }
            Console.WriteLine(passed + " passed, " + failed + " failed");
            // A nonzero exit code lets a calling script see that any test failed.
            return failed == 0 ? 0 : 1;
        }

        /// <summary>
        /// A wrong name makes GetField return null, so the call throws NullReferenceException; a
        /// wrong T throws InvalidCastException. Both fail the current test.
        /// </summary>
        private static T Campo<T>(WinLockLess form, string nombre)
        {
            return (T)typeof(WinLockLess).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void BorrarAlmacen()
        {
            if (Directory.Exists(almacen))
            {
                Directory.Delete(almacen, true);
            }
        }

        /// <summary>
        /// The expected icon is loaded from the embedded resource
        /// WinLockLess.Resources.&lt;recurso&gt;, and only the top-left pixel of each bitmap is
        /// compared. Two icons therefore count as equal when that one pixel matches.
        /// </summary>
        private static bool EsIcono(Icon icono, string recurso)
        {
            Icon esperado = new Icon(typeof(WinLockLess).Assembly.GetManifestResourceStream("WinLockLess.Resources." + recurso));
            return icono.ToBitmap().GetPixel(0, 0) == esperado.ToBitmap().GetPixel(0, 0);
        }

        /// <summary>
        /// A failure carries the label and every message-box text gathered so far, joined by " | ",
        /// so the report shows what the form told the user.
        /// </summary>
        private static void Cierto(bool condicion, string que)
        {
            if (!condicion)
            {
                throw new Exception(que + "; mensajes: " + string.Join(" | ", mensajes));
            }
        }

        private static void TestStartsWithVersionLabelAndTrayMenu(WinLockLess form)
        {
            Cierto(Campo<Label>(form, "label3").Text == "v. 1.0", "version label");
            NotifyIcon icono = Campo<NotifyIcon>(form, "notifyIcon1");
            Cierto(icono.Visible && icono.Icon != null, "tray icon");
            // Items without an image map to an empty string. The check therefore passes only when
            // the menu has exactly these five items, each with an image, in this order.
            string[] menu = icono.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Image == null ? "" : i.Text).ToArray();
            Cierto(menu.SequenceEqual(new[] { "Elevar Privilegios", "Proteger Todo", "Desproteger Todo", "Configuración", "Salir" }), "tray menu: " + string.Join(",", menu));
            // Tag tells which of button1's two images is showing. With nothing pending, timer2
            // must be stopped and the image must be "ok".
            Cierto(!Campo<Timer>(form, "timer2").Enabled && (string)Campo<Button>(form, "button1").Image.Tag == "ok", "nothing pending");
        }

        private static void TestStartAsksToDownloadANewerVersion(WinLockLess form)
        {
            // The update document is served here, and only over https: read over http, it could be anyone's.
            WebRequest.RegisterPrefix("https://syleria.example/", new Actualizacion());
            // RegisterPrefix hands every WebRequest for this prefix to Actualizacion instead of
            // the network, for the rest of the process. Passing the running version, 1.0, makes
            // the served 9.0 count as newer.
            typeof(WinLockLess).GetMethod("checkversion", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { typeof(WinLockLess).Assembly.GetName().Version });
            Cierto(mensajes.Any(m => m.StartsWith("Existe una nueva versión del programa que puedes descargar Mejoras:\n\ncambios\n\n")), "newer version offered");
        }

        /// <summary>
        /// Actualizacion is both factory and request: Create returns this same object for any URI,
        /// and GetResponse builds a new Documento on each call.
        /// </summary>
        private class Actualizacion : WebRequest, IWebRequestCreate
        {
            WebRequest IWebRequestCreate.Create(Uri uri)
            {
                return this;
            }

            public override WebResponse GetResponse()
            {
                return new Documento();
            }
        }

        private class Documento : WebResponse
        {
            /// <summary>
            /// Each call gives a new stream over the same document, so every read starts at its
            /// beginning.
            /// </summary>
            public override Stream GetResponseStream()
            {
                return new MemoryStream(Encoding.UTF8.GetBytes("<winlockless><version>9.0</version><url>https://syleria.example/descarga</url><changelog>cambios</changelog></winlockless>"));
            }
        }

        /// <summary>
        /// Checking a box must start timer2 and set button1 to "notok". The blink must come back to
        /// "ok" within five seconds, and a click must store the rule, which a second form then
        /// reads back.
        /// </summary>
        private static void TestCheckingABoxBlinksAndButtonAppliesIt(WinLockLess form)
        {
            Button boton = Campo<Button>(form, "button1");
            Campo<CheckBox>(form, "checkBox1").Checked = true;
            Cierto(Campo<Timer>(form, "timer2").Enabled && (string)boton.Image.Tag == "notok", "blink started");
            Stopwatch reloj = Stopwatch.StartNew();
            // DoEvents pumps messages so timer2 can tick. The loop stops on the first "ok" image
            // or after 5000 ms, and in the second case the check below fails.
            while ((string)boton.Image.Tag == "notok" && reloj.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
            }
            Cierto((string)boton.Image.Tag == "ok", "blink ticks");
            boton.PerformClick();
            Cierto(!Campo<Timer>(form, "timer2").Enabled && (string)boton.Image.Tag == "ok", "blink stopped");
            Cierto(mensajes.Count == 0 && Campo<CheckBox>(form, "checkBox1").ForeColor == Color.DarkGreen, "rule applied");
            // This second form is never shown. It must find the stored checkBox1 rule, and show
            // checkBox2, which was never applied, in Maroon.
            using (WinLockLess otra = new WinLockLess())
            {
                CheckBox leida = Campo<CheckBox>(otra, "checkBox1");
                Cierto(leida.Checked && leida.ForeColor == Color.DarkGreen && Campo<CheckBox>(otra, "checkBox2").ForeColor == Color.Maroon, "rule read back at start");
            }
            // Unchecking the box and clicking again must delete the stored rule, which the first
            // form marks with Maroon.
            Campo<CheckBox>(form, "checkBox1").Checked = false;
            boton.PerformClick();
            Cierto(Campo<CheckBox>(form, "checkBox1").ForeColor == Color.Maroon, "rule removed");
        }

        private static void TestLanzarAlInicioCreatesAndDeletesShortcut(WinLockLess form)
        {
            CheckBox inicio = Campo<CheckBox>(form, "checkBox7");
            inicio.Checked = true;
            Campo<Button>(form, "button1").PerformClick();
            // Reading back goes through WshShell, so under the stub the shortcut file's first line
            // is compared with this assembly's path.
            Cierto(File.Exists(lnk) && ((IWshShortcut)new WshShell().CreateShortcut(lnk)).TargetPath == typeof(WinLockLess).Assembly.Location, "shortcut to this program");
            inicio.Checked = false;
            Campo<Button>(form, "button1").PerformClick();
            Cierto(!File.Exists(lnk) && mensajes.Count == 0, "shortcut deleted");
            // A folder in the shortcut's place makes the save fail: the user is told and the box is reset.
            Directory.CreateDirectory(lnk);
            try
            {
                inicio.Checked = true;
                Campo<Button>(form, "button1").PerformClick();
                Cierto(!inicio.Checked && mensajes.Any(m => m.StartsWith("WinLockLess no se ha podido grabar")), "failed save reported");
            }
            finally
            {
                // The folder is removed even when the check fails, because File.Delete in Main's
                // cleanup cannot remove a folder.
                Directory.Delete(lnk);
            }
        }

        private static void TestComprobarshortcutWarnsOnChangedTarget(WinLockLess form)
        {
            Campo<CheckBox>(form, "checkBox7").Checked = true;
            Campo<Button>(form, "button1").PerformClick();
            MethodInfo tick = typeof(WinLockLess).GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
            // timer1_Tick runs once, with a null sender, so the handler must not use it. With the
            // target unchanged, the form must stay hidden and show no message.
            tick.Invoke(form, new object[] { null, EventArgs.Empty });
            Cierto(!form.Visible && mensajes.Count == 0, "unchanged target: no warning");
            IWshShortcut acceso = (IWshShortcut)new WshShell().CreateShortcut(lnk);
            // The target is rewritten through the same API to a file in the temp folder, so the
            // next tick must show the form and warn.
            acceso.TargetPath = Path.Combine(Path.GetTempPath(), "otro.exe");
            acceso.Save();
            tick.Invoke(form, new object[] { null, EventArgs.Empty });
            Cierto(form.Visible && mensajes.Any(m => m.StartsWith("¡Cuidado! El enlace directo")), "changed target warned");
        }

        private static void TestProtegerYDesprotegerTodoSetMenuFlags(WinLockLess form)
        {
            NotifyIcon icono = Campo<NotifyIcon>(form, "notifyIcon1");
            ToolStripMenuItem proteger = Campo<ToolStripMenuItem>(form, "protegerToolStripMenuItem");
            ToolStripMenuItem desproteger = Campo<ToolStripMenuItem>(form, "revertirToolStripMenuItem1");
            // Cast throws if groupBox2 holds anything but check boxes, so that group must contain
            // only them.
            GroupBox usuario = Campo<GroupBox>(form, "groupBox2");
            // The registry boxes; as root the system ones count too. The startup folder is checked below.
            CheckBox[] ramas = new[] { 1, 2, 8, 10, 13, 3, 4, 5, 9, 11 }.Select(n => Campo<CheckBox>(form, "checkBox" + n)).ToArray();
            // PerformClick runs the item's handlers at once. The checks below expect both menu
            // flags, every box's colour, the tray icon, the balloon title and the last message to
            // follow.
            proteger.PerformClick();
            Cierto(proteger.Checked && !desproteger.Checked && usuario.Controls.Cast<CheckBox>().All(c => c.Checked), "protected flags");
            Cierto(ramas.All(c => c.ForeColor == Color.DarkGreen) && EsIcono(icono.Icon, "on.ico"), "protected colours and icon");
            // Last throws on an empty list, so at least one message box must have appeared. The
            // form must also end up hidden.
            Cierto(mensajes.Last().StartsWith("Se han activado todas las protecciones") && icono.BalloonTipTitle.Contains("y ha protegido el sistema") && !form.Visible, "protected notice");
            // Mono has no startup folder, and its registry no User Shell Folders value to make one from.
            Cierto(mensajes.Any(m => m.StartsWith("No se ha podido crear una carpeta que no existe")) && Campo<CheckBox>(form, "checkBox6").ForeColor == Color.Maroon, "startup folder reported");
            // This runs on the same form right after protecting, so it must undo every change just
            // made.
            desproteger.PerformClick();
            Cierto(!proteger.Checked && desproteger.Checked && usuario.Controls.Cast<CheckBox>().All(c => !c.Checked), "unprotected flags");
            Cierto(ramas.All(c => c.ForeColor == Color.Maroon) && EsIcono(icono.Icon, "off.ico"), "unprotected colours and icon");
            Cierto(mensajes.Last().StartsWith("Se han desactivado todas las protecciones") && icono.BalloonTipTitle.Contains("pero NO ha protegido"), "unprotected notice");
        }

        private static void TestClosingHidesToTrayAndConfiguracionBringsItBack(WinLockLess form)
        {
            // Close must be turned into hiding: the form stays undisposed and hidden, and the tray
            // icon stays visible.
            form.Close();
            Cierto(!form.IsDisposed && !form.Visible && Campo<NotifyIcon>(form, "notifyIcon1").Visible, "hidden to tray");
            Campo<ToolStripMenuItem>(form, "configuraciónToolStripMenuItem").PerformClick();
            Cierto(form.Visible, "shown again");
        }

        private static void TestSalirRemindsAndEndsTheRun(WinLockLess form)
        {
            // Program.Main makes its own form; Salir on it must end Main's run and dispose the tray icon.
            WinLockLess principal = null;
            bool liberado = false;
            // BeginInvoke queues the delegate on this thread. It runs only once the
            // Application.Run inside the Main invoked below starts pumping, after that Main has
            // made its form, so Last finds Main's form rather than this test's.
            form.BeginInvoke((MethodInvoker)delegate
            {
                principal = Application.OpenForms.OfType<WinLockLess>().Last();
                Campo<NotifyIcon>(principal, "notifyIcon1").Disposed += delegate { liberado = true; };
                Campo<ToolStripMenuItem>(principal, "salirToolStripMenuItem1").PerformClick();
            });
            // EntryPoint is Program.Main. Invoke blocks until Salir ends Main's loop, and the
            // responder keeps answering boxes meanwhile.
            typeof(WinLockLess).Assembly.EntryPoint.Invoke(null, null);
            // Single requires exactly one message box, the reminder shown by Salir. The form found
            // must be Main's own, and both it and its tray icon must be disposed.
            Cierto(mensajes.Single().StartsWith("Recuerda que aunque el programa no siga activo") && principal != form && principal.IsDisposed && liberado, "exit");
        }
    }
}
