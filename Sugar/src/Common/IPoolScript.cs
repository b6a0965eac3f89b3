/*
 * A pool of GameObjects: Get hands one out and Return takes it back.
 */
using UnityEngine;

namespace Sugar.Common
{
    public interface IPoolScript
    {
        GameObject UnityGameObject { get; }
        GameObject Get();
        void Return(GameObject obj);
    }
}
