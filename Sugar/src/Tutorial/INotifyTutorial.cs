/*
 * Exposes a Notify callback that takes an object for tutorial updates.
 */
using System;

namespace Sugar.Tutorial
{
    public interface INotifyTutorial
    {
        Action<object> Notify { get; set; }
    }
}
