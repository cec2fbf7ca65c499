using System;

namespace Collections.Generic
{
    /// <summary>
    /// A fixed-size buffer that keeps the latest items put into it: once full, each new item
    /// replaces the oldest.
    /// </summary>
    public class CircularBuffer<T>
    {
        private readonly T[] _buffer;
        private int _start;
        private int _count;

        public CircularBuffer(int capacity)
        {
            _buffer = new T[capacity];
        }

        public void Put(T[] items)
        {
            // Only the last capacity items can stay, so earlier ones are skipped.
            var skip = Math.Max(0, items.Length - _buffer.Length);
            for (var i = skip; i < items.Length; i++)
            {
                _buffer[(_start + _count) % _buffer.Length] = items[i];
                if (_count < _buffer.Length)
                {
                    _count++;
                }
                else
                {
                    _start = (_start + 1) % _buffer.Length;
                }
            }
        }

        /// <summary>
        /// The items, oldest first.
        /// </summary>
        public T[] ToArray()
        {
            var result = new T[_count];
            for (var i = 0; i < _count; i++)
            {
                result[i] = _buffer[(_start + i) % _buffer.Length];
            }
            return result;
        }
    }
}
