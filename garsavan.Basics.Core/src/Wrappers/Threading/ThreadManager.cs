/*
 * Queues named threads and keeps at most MaxActiveThreads of them running, with 0 meaning no
 * limit. Count, GetThreadNames and Add lock the list and call UpdateList, which drops finished
 * threads and starts queued ones. While a limit is set, a Windows Forms timer also does this every
 * 200 ms, which needs a message loop on the creating thread.
 */
using System.Threading;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace garsavan.Basics.Core.Wrappers.Threading
{
	 public class ThreadManager
	 {
		  private readonly ThreadList _list;
		  private readonly System.Windows.Forms.Timer _timer;
		  private int _maxActiveThreads;
		  private int _activeThreads;

		  public ThreadManager()
		  {
				_list = new ThreadList();
				_timer = new System.Windows.Forms.Timer();
				_timer.Interval = 200;
				_timer.Tick += timer_Tick;
				_maxActiveThreads = 0;
				_activeThreads = 0;
		  }

		  private void timer_Tick(object sender, System.EventArgs e)
		  {
				lock (_list)
				{
					 UpdateList();
				}
		  }

		  private void SetMaxActiveThreads(int value)
		  {
				// Moving from no limit to a limit only starts the timer, and the next tick runs
				// UpdateList. Moving back to 0 stops the timer, and the update below starts every
				// queued thread.
				if (_maxActiveThreads == 0 && value != 0)
				{
					 _maxActiveThreads = value;
					 _timer.Start();
					 return;
				}

				if (_maxActiveThreads != 0 && value == 0)
				{
					 _timer.Stop();
				}

				_maxActiveThreads = value;

				lock (_list)
				{
					 UpdateList();
				}
		  }

		  public int MaxActiveThreads
		  {
				get { return _maxActiveThreads; }
				set { SetMaxActiveThreads(value); }
		  }

		  public int Count()
		  {
				lock (_list)
				{
					 UpdateList();
					 return _list.Count;
				}
		  }

		  private void UpdateList()
		  {
				var i = 0;
				while (i < _list.Count)
				{
					 var item = _list.ElementAt(i);

					 if ((item.Thread.ThreadState & ThreadState.Stopped) != 0)
					 {
						  _list.RemoveAt(i);
						  _activeThreads--;
					 }
					 else
					 {
						  i++;
					 }
				}

				// After the first loop i equals the list length, so with no limit and every listed
				// thread counted as active there is nothing to start.
				if (_maxActiveThreads == 0 && i == _activeThreads) return;
				if (_maxActiveThreads != 0 && _maxActiveThreads <= _activeThreads) return;

				i = 0;
				while (i < _list.Count && (_maxActiveThreads == 0 || _activeThreads < _maxActiveThreads))
				{
					 var item = _list.ElementAt(i);

					 if ((item.Thread.ThreadState & ThreadState.Unstarted) != 0)
					 {
						  item.Thread.Start();
						  _activeThreads++;
					 }
					 i++;
				}
		  }

		  public List<string> GetThreadNames()
		  {
				lock (_list)
				{
					 UpdateList();
					 return _list.Select(x => x.Name).ToList();
				}
		  }

		  public bool Add(string name, Thread thread)
		  {
				lock (_list)
				{
					 UpdateList();

					 if (_list.GetItem(name) != null)
					 {
						  thread.Abort();
						  return false;
					 }

					 _list.Add(name, thread);

					 // At the limit the thread is still accepted but left unstarted. For example,
					 // with a limit of 2 a third thread waits until one of the first two stops and
					 // a later UpdateList starts it.
					 if (_maxActiveThreads != 0 && _activeThreads >= _maxActiveThreads)
						  return true;

					 thread.Start();
					 _activeThreads++;

					 return true;
				}
		  }
	 }
}
