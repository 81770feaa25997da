/*
 * Closes standard Windows dialogs of the current process from a background task while a print job
 * runs. StartKilling resets the stop flag and starts a loop that runs every 20 ms. Each pass
 * enumerates top-level windows and sends WM_CLOSE to each visible window of class #32770 owned by
 * this process, optionally only when its caption contains a filter. StopKilling sets the flag and
 * blocks until that loop ends.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace garsavan.Basics.Sage.Helpers.Printing
{
	public partial class PrintHelper
	{
		#region Inner Classes

		/// <summary>
		/// Класс для принудительного закрытия MessageBox с определенным содержимым (для Sage SV Text)
		/// </summary>
		private class MessageBoxKiller
		{
			/// <summary>
			/// Volatile, so the loop thread sees the write from StopKilling without any other
			/// synchronization.
			/// </summary>
			private volatile bool _shouldStop;
			private Task _killerTask;

			// WinAPI константы
			private const int WM_CLOSE = 0x0010;
			/// <summary>
			/// #32770 is the window class the system uses for standard dialog boxes, message boxes
			/// included.
			/// </summary>
			private const string DIALOG_CLASS = "#32770";

			// P/Invoke объявления
			[DllImport("user32.dll", SetLastError = true)]
			private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

			[DllImport("user32.dll", SetLastError = true)]
			private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

			[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
			private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

			[DllImport("user32.dll", SetLastError = true)]
			private static extern bool IsWindowVisible(IntPtr hWnd);

			[DllImport("user32.dll", CharSet = CharSet.Unicode)]
			private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpWindowText, int nMaxCount);

			[DllImport("user32.dll")]
			private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

			private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

			public void StartKilling(string captionFilter = null)
			{
				_shouldStop = false;
				// Each call starts a new task and replaces _killerTask, so StopKilling waits only
				// on the latest one.
				_killerTask = Task.Run(() => MonitorLoop(captionFilter));
			}

			public void StopKilling()
			{
				_shouldStop = true;
				_killerTask?.Wait();
			}

			private void MonitorLoop(string captionFilter)
			{
				// Read once per loop run and compared with each window's owning process, so
				// windows of other processes are skipped.
				var myPid = (uint)Process.GetCurrentProcess().Id;

				while (!_shouldStop)
				{
					EnumWindows((hWnd, lParam) =>
					{
						// Проверяем PID процесса
						uint processId;
						GetWindowThreadProcessId(hWnd, out processId);
						if (processId != myPid) return true;

						// Проверяем видимость
						if (!IsWindowVisible(hWnd)) return true;

						// Проверяем класс окна
						var className = new StringBuilder(256);
						GetClassName(hWnd, className, className.Capacity);
						if (className.ToString() != DIALOG_CLASS) return true;

						// Проверяем заголовок если фильтр задан
						if (!string.IsNullOrEmpty(captionFilter))
						{
							var windowText = new StringBuilder(256);
							GetWindowText(hWnd, windowText, windowText.Capacity);
							// Case-sensitive substring match on at most 255 characters of the
							// caption; a null or empty filter skips this check, so every visible
							// dialog of the process is closed.
							if (!windowText.ToString().Contains(captionFilter)) return true;
						}

						// Закрываем окно
						SendMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);

						return true; // Продолжаем поиск других окон
					}, IntPtr.Zero);

					Thread.Sleep(20);
				}
			}
		}
		#endregion
    }
}
