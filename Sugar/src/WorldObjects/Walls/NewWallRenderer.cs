/*
 * Turns a wall controller into renderable geometry. BuildComposite starts from one solid segment
 * covering the interior length in tiles. It then carves in shared walls, doors and shared doors,
 * each new piece replacing the part of the existing segment that fully contains it, and sorts the
 * result by start. Render creates "Full" and "Collapsed" groups under the wall object, with the
 * collapsed group inactive. It fills each group with an exterior and an interior face from
 * NewFaceRenderer, and with a top strip built during the exterior pass. Segment holds the tile
 * spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using Sugar.WorldObjects.Items;
using UnityEngine;

namespace Sugar.WorldObjects.Walls
{
    public class NewWallRenderer
    {
        /// <summary>
        /// Shared by all tops. CreateTop reads it back through the renderer, which gives that
        /// renderer its own copy.
        /// </summary>
        private static Material topMaterial;

        static NewWallRenderer()
        {
            topMaterial = new Material(Shaders.UnlitTexture);
            topMaterial.mainTexture = Resources.Load<Texture2D>("topSolidTexture");
        }

        public static RenderResult Render(WallController wallController)
        {
            GameObject wallObject = wallController.RenderedObject.UnityGameObject;
            List<Segment> composite = BuildComposite(wallController);
            // A wall end counts as shared when the controller has a source for it.
            return Render(wallController.Length, wallObject, composite, wallController.SharedStartSource != null, wallController.SharedEndSource != null);
        }

        /// <summary>
        /// Without a composite, the wall is one full-height solid segment over its interior length.
        /// </summary>
        public static RenderResult Render(float length, GameObject wallObject, List<Segment>composite=null, bool sharedStart=false, bool sharedEnd=false)
        {
            RenderResult result = new RenderResult();
            if(composite==null){
                composite = new List<Segment>();
                composite.Add(new Segment(SegmentType.Solid, 0, Constants.ToTiles(Constants.ToInteriorLength(length)), Constants.WallHeightTiles));
            }

            GameObject full = new GameObject("Full");
            full.layer =LayerMask.NameToLayer("Wall");
            full.transform.parent = wallObject.transform;
            full.transform.localPosition = Vector3.zero;
            full.transform.localRotation = Quaternion.identity;
            result.Full = full;

            GameObject collapsed = new GameObject("Collapsed");
            collapsed.layer=LayerMask.NameToLayer("Wall");
            collapsed.transform.parent = wallObject.transform;
            collapsed.transform.localPosition = Vector3.zero;
            collapsed.transform.localRotation = Quaternion.identity;
            // Both versions are built here, and the collapsed one starts inactive.
            collapsed.SetActive(false);
            result.Collapsed = collapsed;

            result.FullExternalFace = RenderFace(length, composite, full, true, false, sharedStart, sharedEnd);
            // Interior faces get false shared flags; NewFaceRenderer reads those flags only for
            // exterior faces.
            result.FullInternalFace = RenderFace(length, composite, full, false, false, false, false);
            result.CollapsedExternalFace = RenderFace(length, composite, collapsed, true, true, sharedStart, sharedEnd);
            result.CollapsedInternalFace = RenderFace(length, composite, collapsed, false, true, false, false);
            return result;
        }

        /// <summary>
        /// Order matters. Shared walls must already be in the list before doors are added, so a
        /// door inside one can become a SharedDoor. Split appends its pieces at the end, and the
        /// final sort puts the list back in position order.
        /// </summary>
        private static List<Segment> BuildComposite(WallController wallController)
        {
            List<Segment> composite = new List<Segment>();
            composite.Add(new Segment(SegmentType.Solid, 0, Constants.ToTiles(Constants.ToInteriorLength(wallController.Length)), Constants.WallHeightTiles));

            AddSharedWalls(composite, wallController);
            AddDoors(composite, wallController);
            AddSharedDoors(composite, wallController);

            composite = composite.OrderBy(s => s.StartTiles).ToList();
            return composite;
        }

        private static void AddSharedWalls(List<Segment> composite, WallController wallController)
        {
            if (wallController.WallOverlaps != null)
            {
                foreach (WallOverlap overlap in wallController.WallOverlaps)
                {
                    // The overlap length in tiles is shortened by two; the start is used as given.
                    int adjustedOverlapLength = Constants.ToTiles(overlap.Length) - 2;
                    Segment newSegment = new Segment();
                    newSegment.Type =  SegmentType.SharedWall;
                    newSegment.HeightTiles = Constants.WallHeightTiles;
                    newSegment.LengthTiles = adjustedOverlapLength;
                    newSegment.OffsetTiles = Constants.ToTiles(overlap.Start);
                    Merge(composite, newSegment);
                }
            }
        }

        private static void AddDoors(List<Segment> composite, WallController wallController)
        {
            if (wallController.Doors != null)
            {
                foreach (ItemController door in wallController.Doors)
                {
                    // Ignore doors with invalid location
                    if (!(door).InvalidLocation)
                    {
                        // The door position is measured from the wall's center. Adding half the
                        // interior length in tiles gives tiles from the wall start: half length 5
                        // and local x of -2 tiles give a start of 3.
                        int start = Constants.ToTiles(door.RenderedItem.LocalPosition.x) +
                                    Constants.ToTiles(Constants.ToInteriorLength(wallController.Length)/2.0f);

                        // Length is the negated x bound and height is the y bound, both in tiles.
                        int length = -Constants.ToTiles(door.RenderedItem.Bounds.x);

                        int height = Constants.ToTiles(door.RenderedItem.Bounds.y);

                        Segment newSegment = new Segment();
                        newSegment.Type = SegmentType.Door;
                        newSegment.LengthTiles = length;
                        newSegment.HeightTiles = height;
                        newSegment.OffsetTiles = start;

                        // For a flipped door, the span moves back by its own length, so it ends
                        // where an unflipped door would start.
                        if (Utility.IsFlipped(door, wallController))
                        {
                            newSegment.OffsetTiles -= newSegment.LengthTiles;
                        }

                        // A door that no single segment fully contains is skipped. Changing the
                        // type after Split still takes effect, because the list holds this same
                        // Segment instance.
                        Segment segment = FindCollision(composite, newSegment);
                        if (segment != null)
                        {
                            Split(composite, segment, newSegment);
                            // If we split a shared wall, this turns it into a shared door
                            if (segment.Type == SegmentType.SharedWall)
                            {
                                newSegment.Type = SegmentType.SharedDoor;
                            }
                        }
                    }
                }
            }
        }

        private static void AddSharedDoors(List<Segment> composite, WallController wallController)
        {
            if (wallController.DoorOverlaps != null)
            {
                foreach (DoorOverlap overlap in wallController.DoorOverlaps)
                {
                    Segment newSegment = new Segment();
                    newSegment.Type = SegmentType.SharedDoor;
                    // The bounds go straight through Convert.ToInt32, which rounds to the nearest
                    // integer and sends ties to even.
                    newSegment.HeightTiles = Convert.ToInt32((overlap.Door).Bounds.y);
                    newSegment.LengthTiles = -Convert.ToInt32((overlap.Door).Bounds.x);
                    newSegment.OffsetTiles = Constants.ToTiles(overlap.Start);
                    Merge(composite, newSegment);
                }
            }
        }



        /// <summary>
        /// Expects some segment to contain newSegment fully; FindCollision returns null when none
        /// does.
        /// </summary>
        private static void Merge(List<Segment> composite, Segment newSegment)
        {
            Segment segment = FindCollision(composite, newSegment);
            Split(composite, segment, newSegment);
        }

        /// <summary>
        /// Returns the first segment whose span contains the new span, with both ends inclusive;
        /// partial overlaps do not count. For example, 0–10 contains 3–5 and 0–10, but not 8–12.
        /// </summary>
        private static Segment FindCollision(List<Segment> composite, Segment newSegment)
        {
            Segment collidingSegment = null;
            foreach (Segment compositeSegment in composite)
            {
                if (compositeSegment.StartTiles <= newSegment.StartTiles && compositeSegment.EndTiles >= newSegment.EndTiles)
                {
                    collidingSegment = compositeSegment;
                    break;
                }
            }
            return collidingSegment;
        }

        /// <summary>
        /// Replaces oldSegment with up to three pieces, the outer two keeping its type and height.
        /// Old 0–10 and new 3–5 give 0–3, 3–5 and 5–10. New 0–5 gives no prefix, because that piece
        /// has zero length. The pieces are appended, so list order stops being positional.
        /// </summary>
        private static void Split(List<Segment> composite, Segment oldSegment, Segment newSegment)
        {
            Segment splitPrefix = new Segment(oldSegment.Type, oldSegment.StartTiles, newSegment.StartTiles, oldSegment.HeightTiles);
            Segment splitSuffix = new Segment(oldSegment.Type, newSegment.EndTiles, oldSegment.EndTiles, oldSegment.HeightTiles);

            composite.Remove(oldSegment);
            if (splitPrefix.LengthTiles > 0)
            {
                composite.Add(splitPrefix);
            }
            composite.Add(newSegment);
            if (splitSuffix.LengthTiles > 0)
            {
                composite.Add(splitSuffix);
            }
        }

        private static GameObject RenderFace(float length, List<Segment> segments, GameObject parent, bool exterior, bool collapsed, bool sharedStart, bool sharedEnd)
        {
            // Each face gets a fresh renderer because NewFaceRenderer keeps per-face state,
            // including the lowered wallHeight.
            NewFaceRenderer faceRenderer = new NewFaceRenderer();
            GameObject face = faceRenderer.Render(segments, length, exterior, collapsed, sharedStart, sharedEnd);
            face.transform.parent = parent.transform;
            face.transform.localPosition = Vector3.zero;
            face.transform.localRotation = Quaternion.identity;

            FaceScript faceScript = face.AddComponent<FaceScript>();
            faceScript.Exterior = exterior;
            // parent is the Full or Collapsed group, so its parent is the wall object itself.
            faceScript.WallObject = parent.transform.parent.gameObject;

            // The top strip is made only in the exterior pass, so each group gets exactly one.
            if (exterior)
            {
                GameObject top = CreateTop(segments, Constants.ToExteriorLength(length), collapsed);
                top.transform.parent = parent.transform;
                top.transform.localPosition = Vector3.zero;
                top.transform.localRotation = Quaternion.identity;
            }
            else
            {
                // Moves the interior face in its own axes by the wall depth along x and minus the
                // wall depth along z.
                face.transform.Translate(new Vector3(Constants.WallDepth, 0 , -Constants.WallDepth));
            }

            return face;
        }

        private static GameObject CreateTop(List<Segment> segments, float exteriorLength, bool collapsed)
        {
            GameObject wallTop = new GameObject("Top");
            wallTop.layer = LayerMask.NameToLayer("Wall");

            // Collapsed walls get a strip with gaps above doors; full walls get one plain strip.
            Mesh mesh = collapsed ? CreateBottomMesh(segments, exteriorLength) : CreateTopMesh(exteriorLength);

            MeshFilter meshFilter = wallTop.AddComponent<MeshFilter>();
            meshFilter.mesh = mesh;
            MeshRenderer meshRenderer = wallTop.AddComponent<MeshRenderer>();
            meshRenderer.material = topMaterial;
            // Reading .material returns this renderer's own copy, so the scale change does not
            // touch the shared topMaterial.
            meshRenderer.material.mainTextureScale = new Vector2(1, 1);

            return wallTop;
        }

        /// <summary>
        /// A single quad at full wall height, centered on the origin, with length along x and depth
        /// along z; the whole texture is mapped onto it once.
        /// </summary>
        public static Mesh CreateTopMesh(float wallLengthMeters)
        {
            float height = Constants.WallHeight;
            float width = Constants.WallDepth;
            float length = wallLengthMeters;
            float halfWidth = width / 2, halfLength = length / 2;

            Mesh mesh = new Mesh();

            List<Vector3> vertices = new List<Vector3>
            {
                new Vector3(-halfLength, height, -halfWidth),
                new Vector3(-halfLength, height, halfWidth),
                new Vector3(halfLength, height, halfWidth),
                new Vector3(halfLength, height, -halfWidth),
            };

            List<int> triangles = new List<int>
            {
                0, 1, 2,
                0, 2, 3
            };

            List<Vector2> uvs = new List<Vector2>
            {
                new Vector2(0, 0),
                new Vector2(0, 1),
                new Vector2(1, 1),
                new Vector2(1, 0),
            };

            mesh.vertices = vertices.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = triangles.ToArray();

            mesh.RecalculateNormals();

            return mesh;
        }


        /// <summary>
        /// Builds the collapsed top as a row of quads over the solid stretches, leaving gaps above
        /// doors and shared doors. StartQuad emits a stretch's two start corners, and EndQuad emits
        /// its two end corners plus the triangles. Each closed quad therefore owns four vertices,
        /// and numSegments * 4 indexes its first one.
        /// </summary>
        public static Mesh CreateBottomMesh(List<Segment> segments, float wallLengthMeters)
        {
            float height = Constants.WallCollapsedHeight;
            float width = Constants.WallDepth;
            float halfWidth = width/2, halfLength = wallLengthMeters/2;

            Mesh mesh = new Mesh();

            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Vector2> uvs = new List<Vector2>();

            int numSegments = 0;
            float start, end = 0;

            // Starts true because a quad is opened at the wall's left end before the loop.
            bool solidQuadStarted = true;
            bool isDoor;

            // Start first segment
            StartQuad(-halfLength, halfWidth, height, wallLengthMeters, ref vertices, ref uvs);

            foreach (var segment in segments)
            {
                // Converts the tile start to meters on an axis centered on the wall and adds one
                // wall depth. For a 6 m exterior length and 0.5 m depth, a segment at 2 m starts
                // at -0.5.
                start = Constants.ToMeters(segment.StartTiles) - halfLength + width;
                end = start + Constants.ToMeters(segment.LengthTiles);
                isDoor = (segment.Type == SegmentType.Door || segment.Type == SegmentType.SharedDoor);
                // A door closes the open quad at its start, and a non-door after a door opens a
                // new quad at its start. Consecutive doors, or consecutive solids, change nothing.
                if (isDoor && solidQuadStarted)
                {
                    EndQuad(start, numSegments, halfWidth, height, wallLengthMeters, ref vertices, ref uvs, ref triangles);
                    numSegments++;
                    solidQuadStarted = false;
                }
                else if (!isDoor && !solidQuadStarted)
                {
                    StartQuad(start, halfWidth, height, wallLengthMeters, ref vertices, ref uvs);
                    solidQuadStarted = true;
                }
            }

            // If the last segment was a door, a quad is opened at its end so the final EndQuad has
            // something to close. With an empty list, one quad spans the whole length.
            if (!solidQuadStarted)
            {
                StartQuad(end, halfWidth, height, wallLengthMeters, ref vertices, ref uvs);
            }

            // End last segment
            EndQuad(halfLength, numSegments, halfWidth, height, wallLengthMeters, ref vertices, ref uvs, ref triangles);

            mesh.vertices = vertices.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.triangles = triangles.ToArray();

            mesh.RecalculateNormals();

            return mesh;
        }

        /// <summary>
        /// Positions lie on the centered axis, so U = position / wallLengthMeters runs from -0.5 to
        /// 0.5 along the wall.
        /// </summary>
        private static void StartQuad(float position, float halfDepth, float height, float wallLengthMeters, ref List<Vector3> vertices, ref List<Vector2> uvs)
        {
            vertices.Add(new Vector3(position, height, -halfDepth));
            vertices.Add(new Vector3(position, height, halfDepth));

            uvs.Add(new Vector2(position / wallLengthMeters, 0));
            uvs.Add(new Vector2(position / wallLengthMeters, 1));
        }

        /// <summary>
        /// Together with StartQuad, the vertex order is start -z, start +z, end +z, end -z, so
        /// triangles (0,1,2) and (0,2,3) cover the quad.
        /// </summary>
        private static void EndQuad(float position, int numSegments, float halfDepth, float height, float wallLengthMeters, ref List<Vector3> vertices, ref List<Vector2> uvs, ref List<int> triangles)
        {
            vertices.Add(new Vector3(position, height, halfDepth));
            vertices.Add(new Vector3(position, height, -halfDepth));

            triangles.Add(numSegments * 4);
            triangles.Add(numSegments * 4 + 1);
            triangles.Add(numSegments * 4 + 2);
            triangles.Add(numSegments * 4);
            triangles.Add(numSegments * 4 + 2);
            triangles.Add(numSegments * 4 + 3);

            uvs.Add(new Vector2(position / wallLengthMeters, 1));
            uvs.Add(new Vector2(position / wallLengthMeters, 0));
        }

        /// <summary>
        /// Handles to the two groups and four faces that Render builds.
        /// </summary>
        public class RenderResult
        {
            public GameObject Full { get; set; }
            public GameObject Collapsed { get; set; }

            public GameObject FullInternalFace { get; set; }
            public GameObject FullExternalFace { get; set; }
            public GameObject CollapsedExternalFace { get; set; }
            public GameObject CollapsedInternalFace { get; set; }
        }
    }

    /// <summary>
    /// Tile span of one wall piece. StartTiles is the same value as OffsetTiles and EndTiles is
    /// start plus length, so Split treats a segment as covering start up to end.
    /// </summary>
    public class Segment
    {
        public SegmentType Type { get; set; }
        public int LengthTiles { get; set; }
        public int HeightTiles { get; set; }
        public int OffsetTiles { get; set; }
        public bool ExcludeExterior { get; set; }
        public bool ExcludeInterior { get; set; }
        public bool Processed { get; set; }
        public int StartTiles { get { return OffsetTiles; } set { OffsetTiles = value; } }
        public int EndTiles { get { return StartTiles + LengthTiles; } }

        public Segment()
        {
        }

        /// <summary>
        /// Takes an end instead of a length: (Solid, 3, 5, h) gives LengthTiles 2.
        /// </summary>
        public Segment(SegmentType type, int start, int end, int height)
        {
            Type = type;

            StartTiles = start;
            LengthTiles = end - start;

            HeightTiles = height;
        }

        public override string ToString()
        {
            return string.Format("{0}: ({1} - {2})", Type, StartTiles, EndTiles);
        }
    }
}
