using System;

namespace Sugar.Tutorial
{
    /// <summary>
    /// Plain holder of a tutorial callback, for steps that listen to objects (camps, items) which
    /// are not themselves notifiers.
    /// </summary>
    public class NotifyTutorial : INotifyTutorial
    {
        public Action<object> Notify { get; set; }
    }
}
