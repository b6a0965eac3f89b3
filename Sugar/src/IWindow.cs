/*
 * A UI window that opens and closes, animated unless allowAnimation is false, and reports progress
 * through IsOpening, IsClosing and IsClosed. Begin and end actions are settable hooks,
 * OnWindowClosed is an event, and NextState takes a state type and name.
 */
using System;
using UnityEngine;

namespace Sugar
{
    public interface IWindow
    {
        event Action OnWindowClosed;

        bool IsClosed { get; }
        bool IsClosing { get; }
        bool IsOpening { get; }

        Action BeginOpenAction { get; set; }
        Action EndOpenAction { get; set; }
        Action BeginCloseAction { get; set; }
        Action EndCloseAction { get; set; }

        GameObject UnityGameObject { get; }

        void Open(bool allowAnimation = true);
        void Close(bool allowAnimation = true);
        void NextState(Type stateType, string state);
    }
}
