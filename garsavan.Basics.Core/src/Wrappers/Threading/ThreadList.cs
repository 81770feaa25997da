/*
 * Name-keyed list of threads used by ThreadManager. GetItem returns the first entry whose name
 * matches under ordinal, case-ignoring comparison, or null if none matches, which is how duplicate
 * names are detected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace garsavan.Basics.Core.Wrappers.Threading
{
	class ThreadList : List<ThreadListItem>
	{
		public ThreadList()
		{
		}

		public void Add(string name, Thread thread)
		{
			Add(new ThreadListItem(name, thread));
		}

		public ThreadListItem GetItem(string name)
		{
			return this.FirstOrDefault(x => string.Compare(x.Name, name, System.StringComparison.OrdinalIgnoreCase) == 0);
		}
	}

	class ThreadListItem
	{
		public string Name { get; set; }
		public Thread Thread { get; set; }

		public ThreadListItem()
		{
		}

		public ThreadListItem(string name, Thread thread)
		{
			Name = name;
			Thread = thread;
		}
	}
}
