/*
 * Moves a room label between two preset local positions when the room is selected or deselected.
 * The shading overrides are empty, so labels keep their look while the room is shaded.
 * BottomLabelScript uses this behavior unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.BuildMode.Rooms.Components
{
    public class LabelScript : RoomComponentScript
    {
        public Vector3 SelectedPosition { get; set; }
        public Vector3 UnselectedPosition { get; set; }

        public override void RoomSelected(bool selected)
        {
            if (selected)
            {
                transform.localPosition = SelectedPosition;
            }
            else
            {
                transform.localPosition = UnselectedPosition;
            }
        }

        public override void ShadeRest()
        {
            
        }

        public override void ShadeValid()
        {

        }

        public override void ShadeInvalid()
        {

        }
    }

    public class BottomLabelScript : LabelScript
    {
    }
}
