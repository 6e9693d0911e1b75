using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BTDMMlab.Tests
{
	/// <summary>
	/// Runs test code on one long-lived UI thread, pumps its messages, and answers the modal
	/// dialogs that the code under test opens, so that no test waits on one.
	/// </summary>
	static class TestUi
	{
		private static Form host;

		public static void Run(Action action)
		{
			if (host == null)
			{
				ManualResetEvent ready = new ManualResetEvent(false);
				Thread thread = new Thread(() => { host = new Form(); IntPtr h = host.Handle; ready.Set(); Application.Run(); });
				thread.SetApartmentState(ApartmentState.STA);
				thread.IsBackground = true;
				thread.Start();
				ready.WaitOne();
			}
			Exception error = null;
			host.Invoke((MethodInvoker)delegate { try { action(); } catch (Exception e) { error = e; } });
			if (error != null)
			{
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		}

		/// <summary>Pumps messages until the condition holds or the time is up.</summary>
		public static bool PumpUntil(Func<bool> condition, int timeoutMs)
		{
			int t0 = Environment.TickCount;
			while (!condition())
			{
				if (Environment.TickCount - t0 > timeoutMs)
				{
					return false;
				}
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return true;
		}

		public static void Pump(int ms)
		{
			PumpUntil(() => false, ms);
		}

		/// <summary>
		/// Runs the action and gives each modal dialog it opens the next answer; a dialog beyond
		/// the answers is closed. Returns each dialog's caption and message.
		/// </summary>
		public static List<string> Modal(Action action, params Action<Form>[] answers)
		{
			List<string> seen = new List<string>();
			HashSet<Form> handled = new HashSet<Form>();
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (!f.Modal || !f.Visible || handled.Contains(f))
					{
						continue;
					}
					handled.Add(f);
					FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					seen.Add(f.Text + ": " + (text != null ? text.GetValue(f) : ""));
					if (seen.Count <= answers.Length)
					{
						answers[seen.Count - 1](f);
					}
					else
					{
						f.Close();
					}
					break;
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			return seen;
		}

		public static Action<Form> Click(string buttonText)
		{
			return f => Button(f, buttonText).PerformClick();
		}

		public static Button Button(Control parent, string buttonText)
		{
			return All(parent).OfType<Button>().First(b => b.Text.Replace("&", "") == buttonText);
		}

		/// <summary>Answers a file dialog with the given path.</summary>
		public static Action<Form> File(string path)
		{
			return f =>
			{
				All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
				All(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
			};
		}

		public static IEnumerable<Control> All(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				yield return c;
				foreach (Control k in All(c))
				{
					yield return k;
				}
			}
		}

		public static object Get(object obj, string name)
		{
			Type t = obj as Type ?? obj.GetType();
			FieldInfo fi = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			return fi.GetValue(obj is Type ? null : obj);
		}

		public static void Set(object obj, string name, object value)
		{
			obj.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(obj, value);
		}

		public static object Call(object obj, string name, params object[] args)
		{
			MethodInfo mi = obj.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.First(m => m.Name == name && m.GetParameters().Length == args.Length);
			try
			{
				return mi.Invoke(obj, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>Clicks a toolbar button or menu item handler of the main form.</summary>
		public static void Handler(frmMDIMain main, string name)
		{
			Call(main, name, main, EventArgs.Empty);
		}

		/// <summary>Builds, shows and afterwards closes a main form, as the program starts it.</summary>
		public static void WithMain(Action<frmMDIMain> body)
		{
			Run(() =>
			{
				frmMDIMain main = new frmMDIMain();
				try
				{
					Modal(() => { main.Show(); Pump(300); });
					body(main);
				}
				finally
				{
					Modal(() => main.Close());
					main.Dispose();
				}
			});
		}
	}

	/// <summary>The meter stand-in of stubs/meter, started on a port link for one test.</summary>
	sealed class Meter : IDisposable
	{
		private Process process;

		public Meter(string link, string args)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!System.IO.File.Exists(Path.Combine(dir, "stubs/meter/btdmm_meter.py")))
			{
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			}
			ProcessStartInfo psi = new ProcessStartInfo("python3", Path.Combine(dir, "stubs/meter/btdmm_meter.py") + " " + link + " " + args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			process = Process.Start(psi);
			string line = process.StandardOutput.ReadLine();
			Assert.StartsWith("meter ready", line);
		}

		public void Signal(string name)
		{
			Process.Start("kill", "-" + name + " " + process.Id).WaitForExit();
		}

		public void Dispose()
		{
			Signal("CONT");
			Signal("TERM");
			process.WaitForExit(5000);
		}
	}
}
