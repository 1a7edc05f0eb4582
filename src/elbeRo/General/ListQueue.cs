using System.Collections.Generic;

namespace elbeRo.General
{
    /// <summary>
    /// First-in first-out queue kept in a list.
    /// </summary>
    public class ListQueue<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        public void Enqueue(T item)
        {
            items.Add(item);
        }

        /// <summary>
        /// Throws InvalidOperationException when the queue is empty.
        /// </summary>
        public T Dequeue()
        {
            if (items.Count == 0)
            {
                throw new System.InvalidOperationException("ListQueue is empty.");
            }
            T item = items[0];
            items.RemoveAt(0);
            return item;
        }

        public void Clear()
        {
            items.Clear();
        }
    }
}
