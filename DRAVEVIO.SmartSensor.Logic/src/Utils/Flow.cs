/*
 * Runs a queue of tasks one at a time. Each task's action only starts its work, and the flow moves
 * on when code calls Next, Retry or Fail on the flow. Next ends the current task, then starts the
 * next one, or reports success once the queue is empty. Fail either continues past an optional
 * task or reports failure. FlowTask carries the action and its hooks, which are set by chaining
 * calls on FlowTask.New.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public class Flow
    {
        private readonly Queue<FlowTask> _taskQueue;
        private FlowTask _currentTask;
        private Action _onSuccess;
        private Action<object> _onFail;

        private Flow(FlowTask[] flowTasks)
        {
            _taskQueue = new Queue<FlowTask>(flowTasks);
        }
        
        public void Start(Action onSuccess = null, Action<object> onFail = null)
        {
            _onSuccess = onSuccess;
            _onFail = onFail;
            
            Next();
        }

        public void Next()
        {
            // The previous task ends before the next one starts or the flow succeeds.
            _currentTask?.End();
            // A dequeued task whose ExecuteIf returns false is skipped, because InvokeCurrentTask
            // calls Next again, and that call also runs the skipped task's OnEnd hook.
            if (_taskQueue.Any())
            {
                _currentTask = _taskQueue.Dequeue();
                InvokeCurrentTask();
            }
            else
            {
                _onSuccess?.Invoke();
            }
        }

        public void Retry()
        {
            // Re-runs the current task starting from its ExecuteIf check, so OnBegin fires again.
            InvokeCurrentTask();
        }

        public void Fail(object failReason = null)
        {
            // The task's own fail hook runs first. When the task is optional, the flow continues
            // with the next task and failReason is discarded.
            _currentTask?.Fail();

            if (_currentTask.OptionalIfFunc?.Invoke() ?? false)
            {
                Next();
                return;
            }

            _onFail?.Invoke(failReason);
        }

        private void InvokeCurrentTask()
        {
            if (!_currentTask.Invoke())
            {
                Next();
            }
        }

        public static Flow CreateFlow(params FlowTask[] flowTasks)
        {
            return new Flow(flowTasks);
        }
    }

    /// <summary>
    /// Holds one step and its optional hooks; every setter returns the same instance so the setters
    /// can be chained.
    /// </summary>
    public class FlowTask
    {
        private readonly Action _action;
        private Action _onBegin;
        private Action _onEnd;
        private Func<bool> _executeIf;
        private Action _onFail;

        public Func<bool> OptionalIfFunc { get; private set; }

        private FlowTask(Action action)
        {
            _action = action;
        }

        public bool Invoke()
        {
            // With no ExecuteIf condition the task always runs; the result tells Flow whether the
            // action was started or the task was skipped.
            if (_executeIf?.Invoke() ?? true)
            {
                _onBegin?.Invoke();
                _action?.Invoke();

                return true;
            }

            return false;
        }

        public void End()
        {
            _onEnd?.Invoke();
        }

        public void Fail()
        {
            _onFail?.Invoke();
        }

        public static FlowTask New(Action action)
        {
            return new FlowTask(action);
        }

        public FlowTask OnBegin(Action onBegin)
        {
            _onBegin = onBegin;

            return this;
        }

        public FlowTask OnEnd(Action onEnd)
        {
            _onEnd = onEnd;

            return this;
        }

        public FlowTask OnFail(Action onFail)
        {
            _onFail = onFail;

            return this;
        }

        public FlowTask ExecuteIf(Func<bool> executeIf)
        {
            _executeIf = executeIf;

            return this;
        }

        public FlowTask Optional()
        {
            // Marks the task as always optional, so a Fail on it moves the flow on instead of
            // failing it.
            OptionalIfFunc = () => true;

            return this;
        }

        public FlowTask OptionalIf(Func<bool> optionalIf)
        {
            OptionalIfFunc = optionalIf;

            return this;
        }
    }
}
