/*
 * Exposes gold and jewel text wrappers and their icon images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI
{
    public interface IAdventurerCanvas
    {
        TextWrapper GoldText { get; }
        TextWrapper JewelsText { get; }
        Image JewelsImage { get; }
        Image GoldImage { get; }
    }
}
