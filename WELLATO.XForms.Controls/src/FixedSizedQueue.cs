/*
 * A queue that drops its oldest items after each Enqueue made through this type, until at most
 * limit remain. The limit must be at least 1.
 */
using System;
using System.Collections.Generic;

namespace WELLATO.XForms.Controls
{
	internal class FixedSizedQueue<T> : Queue<T>
	{
		private int limit = -1;

		public FixedSizedQueue(int limit)
		{
			if (limit < 1)
			{
				throw new NotSupportedException();
			}

			this.limit = limit;
		}
		public new void Enqueue(T obj)
		{
			base.Enqueue(obj);
			while (Count > limit)
			{
				Dequeue();
			}
		}
	}
}
