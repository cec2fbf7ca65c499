/*
 * Abstract base for accumulating received data until an expected amount has arrived. Subclasses
 * fill _data and advance _rxCount. The base Collect only counts calls, and IsComplete compares the
 * received count with the expected one.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal abstract class Collector<DataType>
    {
        protected DataType _data = default(DataType);
        protected int _rxCount = 0, _expectedCount = 0, _collectCount = 0;

        internal Collector()
        {
            _rxCount = 0;
            _collectCount = 0;
        }

        internal Collector(int expectedCount)
        {
            _expectedCount = expectedCount;
            _rxCount = 0;
            _collectCount = 0;
        }

        internal void SetExpectedCount(int expectedCount)
        {
            _expectedCount = expectedCount;
        }

        protected virtual void Collect(byte[] rxData)
        {
            _collectCount++;
        }

        internal bool IsComplete()
        {
            // With the parameterless constructor the expected count stays 0, so the collector
            // counts as complete before anything arrives unless SetExpectedCount is called.
            return (_rxCount >= _expectedCount);
        }

        internal DataType GetData()
        {
            return _data;
        }

        internal int GetRxCount()
        {
            return _rxCount;
        }

        internal int GetCollectCount()
        {
            return _collectCount;
        }
    }
}
