/*
 * Data record for a wall: position, length, direction, state strings and the ids of its interior
 * and exterior texture items. The object lists and resolved texture items sit beside these in
 * members marked [Ignore]. The constructor sets State to "NotSet" and TimerState to "NotStarted",
 * and creates all four lists empty so callers can add to them without null checks.
 */
using System.Collections.Generic;
using Sugar.AbstractObjects;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using UnityEngine;

namespace Sugar.WorldObjects.Walls
{

    public class WallRuntime : Entity
    {
        public WallRuntime()
        {
            State = "NotSet";
            TimerState = "NotStarted";
            Doors = new List<ItemRuntime>();
            Windows = new List<ItemRuntime>();
            DoorWays = new List<ShapeRuntime>();
            WallItems = new List<ItemRuntime>();
        }

        public string TimerState { get; set; }
        [Ignore]
        public List<ShapeRuntime> DoorWays { get; set; }
        [Ignore]
        public List<ItemRuntime> Doors { get; set; }
        [Ignore]
        public List<ItemRuntime> Windows { get; set; }
        [Ignore]
        public List<ItemRuntime> WallItems { get; set; }
        public string State { get; set; }
        public int InteriorItemId { get; set; }
        [Ignore]
        public TextureItemRuntime Interior { get; set; }
        public int ExteriorItemId { get; set; }
        [Ignore]
        public TextureItemRuntime Exterior { get; set; }
        /// <summary>
        /// Built from and written back to the three position floats, so it keeps no state of its
        /// own.
        /// </summary>
        [Ignore]
        public Vector3 LocalPosition
        {
            get { return new Vector3(XPosition, YPosition, ZPosition); }
            set
            {
                XPosition = value.x;
                YPosition = value.y;
                ZPosition = value.z;
            }
        }
        public float XPosition { get; set; }
        public float YPosition { get; set; }
        public float ZPosition { get; set; }
        public float Length { get; set; }
        public string Direction { get; set; }
    }
}
