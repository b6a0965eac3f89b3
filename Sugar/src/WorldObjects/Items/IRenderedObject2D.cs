/*
 * Defines a 2D rendered world item, extending IRenderedObject with facing, rotation, state
 * strings, shader state, sort order, shade and fading. Facing can be set directly through local
 * orientation or step by step through the Rotate and Face calls. Placement validity is tracked
 * through an invalid-location flag and check script, the last good position and rotation, and
 * whether any valid location has been recorded. A shader selector and the current shader state
 * drive how the item is tinted or highlighted.
 */
using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.WorldObjects.Items.Behavior;
using Sugar.WorldObjects.Items.Components;
using Sugar.WorldObjects.Items.Specialty.Npc;
using Sugar.WorldObjects.RenderOrderManager;
using System;
using UnityEngine;

namespace Sugar.WorldObjects.Items
{
    public interface IRenderedObject2D : IRenderedObject, IBaseScript
    {
        Object2DController Object2DController { get; set; }

        DirectionScript CurrentDirection { get; }
        int WorldOrientation { get; }
        Vector3 Bounds { get; set; }
        InvalidLocationCheckScript InvalidLocationCheck { get; }
        bool InvalidLocation { get;  }
        Action ForwardClick { get; set; }
        NpcBehavior Behavior { get; set; }
        IShaderSelector ShaderSelector { get; set; }
        ShaderStateConfig CurrentShaderState { get; }
        int SortLayersNeeded { get; set; }
        Color Shade { get; set; }

        int GetLocalOrientation();
        /// <summary>
        /// Returns a bool, as the Face calls do, while the Rotate calls return nothing.
        /// </summary>
        bool SetLocalOrientation(int orientation);
        void SetCameraOrientation(int rotation);
        string GetState();
        /// <summary>
        /// The overrideUpdated flag defaults to false, so callers that omit it get the default
        /// behaviour.
        /// </summary>
        void SetState(string state, bool overrideUpdated = false);
        void UpdateShaderState();
        /// <summary>
        /// One overload takes a plain ShaderState value and the other a full ShaderStateConfig, the
        /// type that IShaderSelector.GetShader returns.
        /// </summary>
        void SetShaderState(ShaderState shaderState);
        void SetShaderState(ShaderStateConfig shaderStateConfig);
        void SetSortOrder(int sortingOrder);
        void SetInvalidLocationFlag(bool value);
        void RotateClockwise();
        void RotateCounterClockwise();
        void Rotate180();
        bool FaceSouth();
        bool FaceWest();
        bool FaceNorth();
        bool FaceEast();
        /// <summary>
        /// The done callback is passed in by the caller, together with a target value and a
        /// duration.
        /// </summary>
        void Fade(float to, float duration, Action done);
        void ShowSelectionMesh(bool show);
        void ShowStackingGrid(bool show);
        Vector3 GetWorldCenter();
        bool LocationValid();
        /// <summary>
        /// Pairs with GetLastGoodRotation, which gives the position and rotation recorded for the
        /// last valid placement.
        /// </summary>
        Vector3 GetLastGoodPosition();
        int GetLastGoodRotation();
        bool HasHadValidLocation();
        void SetLocationValid(bool valid);
        void SetHasHadValidLocation(bool valid);
        bool RestingInvalid();
        void SetValid();
        /// <summary>
        /// The initial flag defaults to false and marks a first check.
        /// </summary>
        void CheckValidity(bool initial = false);
    }
}
