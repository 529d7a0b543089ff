/*
 * A FIFO queue over a List where Dequeue only advances a start index instead of removing, so it
 * costs constant time; dequeued items stay in the list until Clear resets both.
 */
namespace BelowTheStone.Util
{
    using System;
    using System.Collections.Generic;

    public class ListQueue<T>
    {
        private List<T> list;
        private int queueStart;

        public int Count => list.Count - queueStart;

        public ListQueue(int capacity)
        {
            list = new List<T>(capacity);
            queueStart = 0;
        }

        public void Enqueue(T item)
        {
            list.Add(item);
        }

        public T Dequeue()
        {
            // An empty queue throws rather than returning default.
            if (queueStart == list.Count)
            {
                throw new IndexOutOfRangeException();
            }

            T item = list[queueStart];
            queueStart++;
            return item;
        }

        public void Clear()
        {
            list.Clear();
            queueStart = 0;
        }
    }
}
