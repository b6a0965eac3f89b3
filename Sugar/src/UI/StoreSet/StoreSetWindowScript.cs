/*
 * Store set window with no behaviour beyond its WindowScript base.
 */
using UnityEngine;

namespace Sugar.UI.StoreSet
{
    public class StoreSetWindowScript : WindowScript
    {
    }
}
