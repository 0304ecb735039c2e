/*
 * Runs suspend at construction and resume with true on Dispose, so a using block brackets its
 * body.
 */
using System;

namespace com.mivenia.framework
{
	public partial class Suspension : IDisposable
	{
		private readonly Action suspendAction;
		private readonly Action<bool> resumeAction;

		public Suspension(Action suspend, Action<bool> resume)
		{
			suspendAction = suspend;
			resumeAction = resume;
			suspendAction();
		}

		public void Dispose()
		{
			resumeAction(true);
		}
	}
}
