// Runs each test against a WinLockLess made as Program.Main makes it and shown, under Xvfb.
// A timer answers every message box and keeps its text in mensajes; the last line is the summary.
namespace WindowsFormsApplication1.Tests
{
    using IWshRuntimeLibrary;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    internal static class WinLockLessTests
    {
        private static readonly List<string> mensajes = new List<string>();

        private static readonly string lnk = Environment.GetFolderPath(Environment.SpecialFolder.Startup) + "\\winlockless.lnk";

        [STAThread]
        private static int Main()
        {
            Timer responder = new Timer { Interval = 50 };
            responder.Tick += delegate
            {
                foreach (Form caja in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    mensajes.Add((string)caja.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(caja));
                    caja.Close();
                }
            };
            responder.Start();
            int passed = 0, failed = 0;
            foreach (MethodInfo test in typeof(WinLockLessTests).GetMethods(BindingFlags.NonPublic | BindingFlags.Static).Where(m => m.Name.StartsWith("Test")))
            {
                mensajes.Clear();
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
                    form.Dispose();
                    File.Delete(lnk);
                }
            }
            Console.WriteLine(passed + " passed, " + failed + " failed");
            return failed == 0 ? 0 : 1;
        }

        private static T Campo<T>(WinLockLess form, string nombre)
        {
            return (T)typeof(WinLockLess).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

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
            string[] menu = icono.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Image == null ? "" : i.Text).ToArray();
            Cierto(menu.SequenceEqual(new[] { "Elevar Privilegios", "Proteger Todo", "Desproteger Todo", "Configuración", "Salir" }), "tray menu: " + string.Join(",", menu));
            Cierto(!Campo<Timer>(form, "timer2").Enabled && (string)Campo<Button>(form, "button1").Image.Tag == "ok", "nothing pending");
        }

        private static void TestCheckingABoxBlinksAndButtonAppliesIt(WinLockLess form)
        {
            Button boton = Campo<Button>(form, "button1");
            Campo<CheckBox>(form, "checkBox1").Checked = true;
            Cierto(Campo<Timer>(form, "timer2").Enabled && (string)boton.Image.Tag == "notok", "blink started");
            Stopwatch reloj = Stopwatch.StartNew();
            while ((string)boton.Image.Tag == "notok" && reloj.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
            }
            Cierto((string)boton.Image.Tag == "ok", "blink ticks");
            boton.PerformClick();
            Cierto(!Campo<Timer>(form, "timer2").Enabled && (string)boton.Image.Tag == "ok", "blink stopped");
            // Mono refuses registry ACLs, so the code's own message for a refused rule is what runs.
            Cierto(mensajes.Any(m => m.StartsWith("Algún permiso no ha podido aplicarse") && m.EndsWith("HKCU\\Software\\Microsoft\\Windows\\CurrentVersion\\Run")), "refused rule reported");
        }

        private static void TestLanzarAlInicioCreatesAndDeletesShortcut(WinLockLess form)
        {
            CheckBox inicio = Campo<CheckBox>(form, "checkBox7");
            inicio.Checked = true;
            Campo<Button>(form, "button1").PerformClick();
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
                Directory.Delete(lnk);
            }
        }

        private static void TestComprobarshortcutWarnsOnChangedTarget(WinLockLess form)
        {
            Campo<CheckBox>(form, "checkBox7").Checked = true;
            Campo<Button>(form, "button1").PerformClick();
            MethodInfo tick = typeof(WinLockLess).GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
            tick.Invoke(form, new object[] { null, EventArgs.Empty });
            Cierto(!form.Visible && mensajes.Count == 0, "unchanged target: no warning");
            IWshShortcut acceso = (IWshShortcut)new WshShell().CreateShortcut(lnk);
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
            GroupBox usuario = Campo<GroupBox>(form, "groupBox2");
            proteger.PerformClick();
            Cierto(proteger.Checked && !desproteger.Checked && usuario.Controls.Cast<CheckBox>().All(c => c.Checked), "protected flags");
            Cierto(mensajes.Last().StartsWith("Se han activado todas las protecciones") && icono.BalloonTipTitle.Contains("y ha protegido el sistema") && !form.Visible, "protected notice");
            desproteger.PerformClick();
            Cierto(!proteger.Checked && desproteger.Checked && usuario.Controls.Cast<CheckBox>().All(c => !c.Checked), "unprotected flags");
            Cierto(mensajes.Last().StartsWith("Se han desactivado todas las protecciones") && icono.BalloonTipTitle.Contains("pero NO ha protegido"), "unprotected notice");
        }

        private static void TestClosingHidesToTrayAndConfiguracionBringsItBack(WinLockLess form)
        {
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
            form.BeginInvoke((MethodInvoker)delegate
            {
                principal = Application.OpenForms.OfType<WinLockLess>().Last();
                Campo<NotifyIcon>(principal, "notifyIcon1").Disposed += delegate { liberado = true; };
                Campo<ToolStripMenuItem>(principal, "salirToolStripMenuItem1").PerformClick();
            });
            typeof(WinLockLess).Assembly.EntryPoint.Invoke(null, null);
            Cierto(mensajes.Single().StartsWith("Recuerda que aunque el programa no siga activo") && principal != form && principal.IsDisposed && liberado, "exit");
        }
    }
}
