/*
 * Fades a parent GameObject to a target alpha over a duration.
 */
using UnityEngine;

namespace Sugar
{
    public interface IFader
    {
        void Fade(GameObject parent, float duration, float alpha);
    }
}
