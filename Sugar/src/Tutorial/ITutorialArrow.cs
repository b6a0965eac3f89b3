/*
 * A named tutorial arrow with an offset, that can be rotated, shown, hidden or destroyed.
 */
using UnityEngine;

namespace Sugar.Tutorial
{
    public interface ITutorialArrow
    {
        Vector3 Offset { get; set; }
        string Name { get; }
        void Destroy();
        void Rotate(Vector3 rotation);
        void Show();
        void Hide();
    }
}
