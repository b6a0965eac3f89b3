/*
 * Builds one wall face, interior or exterior, as a mesh of quads in the XY plane with one quad per
 * drawn segment, and adds separate door-jamb objects on interior faces. Render resets the per-face
 * state and then calls CreateFaceMesh, which walks the segment list from left to right. For each
 * piece, CreateSolid or CreateDoor appends four vertices at the running offset, and AddSegment
 * appends the matching triangles and UVs. The vertex, triangle and UV lists, the offset and
 * segmentCount are shared instance state, so Render has to run before the mesh builders.
 */
using System.Collections.Generic;
using System.Linq;
using Sugar.Common;
using UnityEngine;

namespace Sugar.WorldObjects.Walls
{
    public class NewFaceRenderer
    {
        /// <summary>
        /// Filled once per face. AddSegment relies on every quad appending exactly four vertices
        /// here, so that segmentCount * 4 points at that quad's first corner.
        /// </summary>
        private List<Vector3> vertices;
        private List<int> triangles;
        private List<Vector2> uv;
        /// <summary>
        /// Divisor for U coordinates. It is the exterior or interior length depending on the face,
        /// so the texture spans the face's own width.
        /// </summary>
        private float totalLength;
        /// <summary>
        /// Always the exterior length. Both the face vertices and the jamb vertices are passed to
        /// Utility.CenterVertices with it, so interior and exterior geometry share one reference
        /// length.
        /// </summary>
        private float exteriorLength;
        private int segmentCount;
        /// <summary>
        /// Running x position in meters of the next quad's left edge. Segments that are skipped
        /// still advance it, so later quads keep their place along the wall.
        /// </summary>
        private float offset;
        private bool collapsed;

        private GameObject faceObject;

        private static Material topMaterial;
        private static Material crossSectionMaterial;

        /// <summary>
        /// Render lowers this to the collapsed height and nothing restores it. NewWallRenderer
        /// creates a new instance for each face.
        /// </summary>
        private float wallHeight = Constants.WallHeight;
        private float wallDepth = Constants.WallDepth;

        /// <summary>
        /// The materials are built once for the type and shared by every instance; their textures
        /// are loaded from Resources by name.
        /// </summary>
        static NewFaceRenderer()
        {
            topMaterial = new Material(Shader.Find("Diffuse"));
            topMaterial.mainTexture = Resources.Load<Texture2D>("topTexture");

            crossSectionMaterial = new Material(Shader.Find("Diffuse"));
            crossSectionMaterial.mainTexture = Resources.Load<Texture2D>("crossSectionTexture");
        }

        /// <summary>
        /// The segments, exterior choice and shared flags are passed on to CreateFaceMesh. The face
        /// is returned on the "Wall" layer with no parent set.
        /// </summary>
        public GameObject Render(List<Segment> segments, float lengthMeters, bool exterior, bool collapsed, bool sharedStart, bool sharedEnd)
        {
            vertices = new List<Vector3>();
            triangles = new List<int>();
            uv = new List<Vector2>();

            faceObject = new GameObject();
            faceObject.layer = LayerMask.NameToLayer("Wall");

            this.collapsed = collapsed;

            // Initialize walls lengths and heights
            if (collapsed)
            {
                wallHeight = Constants.WallCollapsedHeight;
            }

            // Geometrically choose the length (exterior to exterior or interior to interior)
            if (exterior)
            {
                totalLength = Constants.ToExteriorLength(lengthMeters);
                faceObject.name = "Face (Exterior)";
            }
            else
            {
                totalLength = Constants.ToInteriorLength(lengthMeters);
                faceObject.name = "Face (Interior)";
            }

            exteriorLength = Constants.ToExteriorLength(lengthMeters);
            segmentCount = 0;
            offset = 0;

            // The mesh is assigned to the filter before the renderer and collider are added.
            MeshFilter meshFilter = faceObject.AddComponent<MeshFilter>();
            meshFilter.sharedMesh = CreateFaceMesh(segments, exterior, sharedStart, sharedEnd);

            faceObject.AddComponent<MeshRenderer>();
            faceObject.AddComponent<MeshCollider>();

            return faceObject;
        }

        /// <summary>
        /// An empty segment list gives a mesh with no vertices.
        /// </summary>
        public Mesh CreateFaceMesh(List<Segment> segments, bool exterior, bool sharedStart, bool sharedEnd)
        {
            Mesh mesh = new Mesh();
            if (segments.Count > 0)
            {
                // On exterior faces each end gets an extra solid piece one WallDepth wide. If the
                // end segment is shared, or the caller flags that end as shared, only the offset
                // advances, so the segments stay at the same x as on an unshared wall.
                if (exterior)
                {
                    Segment first = segments.First();
                    if (first.Type == SegmentType.SharedWall || first.Type == SegmentType.SharedDoor || sharedStart)
                    {
                        offset += Constants.WallDepth;
                    }
                    else
                    {
                        CreateSolid(Constants.WallDepth, exterior);
                    }
                }

                foreach (Segment segment in segments)
                {
                    float segmentLength = Constants.ToMeters(segment.LengthTiles);
                    // Height of the door opening. Collapsed walls use a fixed two-tile height for
                    // every door instead of the door's own HeightTiles.
                    float segmentHeight = collapsed ? Constants.ToMeters(2) : Constants.ToMeters(segment.HeightTiles);
                    switch (segment.Type)
                    {
                        case SegmentType.Solid:
                            CreateSolid(segmentLength, exterior);
                            break;
                        // Shared pieces are drawn only on the interior face; on the exterior the
                        // offset skips over them and leaves a gap. A shared door still gets its
                        // lintel and jambs on the inside.
                        case SegmentType.SharedDoor:
                            if (!exterior)
                            {
                                CreateDoor(segmentLength, segmentHeight, exterior);
                            }
                            else
                            {
                                offset += segmentLength;
                            }
                            break;
                        case SegmentType.Door:
                            CreateDoor(segmentLength, segmentHeight, exterior);
                            break;
                        case SegmentType.SharedWall:
                            if (exterior)
                            {
                                offset += segmentLength;
                            }
                            else
                            {
                                CreateSolid(segmentLength, false);
                            }
                            break;
                    }
                }

                if (exterior)
                {
                    Segment last = segments.Last();
                    if (last.Type == SegmentType.SharedWall || last.Type == SegmentType.SharedDoor || sharedEnd)
                    {
                        offset += Constants.WallDepth;
                    }
                    else
                    {
                        CreateSolid(Constants.WallDepth, exterior);
                    }
                }
            }

            List<Vector3> centeredVertices = Utility.CenterVertices(exteriorLength, vertices);

            mesh.vertices = centeredVertices.ToArray();
            mesh.triangles = triangles.ToArray();
            mesh.uv = uv.ToArray();

            // Normals follow the triangle winding, which AddSegment reverses for exterior faces.
            mesh.RecalculateNormals();

            return mesh;
        }

        /// <summary>
        /// Quad from the floor up to wallHeight, with corners bottom-left, top-left, top-right,
        /// bottom-right. For example, offset 1 and length 2 give x from 1 to 3.
        /// </summary>
        private void CreateSolid(float length, bool exterior)
        {
            float bottomHeight = 0;
            vertices.AddRange(new List<Vector3>
            {
                new Vector3(offset, bottomHeight),
                new Vector3(offset, wallHeight),
                new Vector3(offset + length, wallHeight),
                new Vector3(offset + length, bottomHeight)
            });
            // AddSegment reads the current offset for its U values, so it has to see the left edge
            // before offset moves on.
            AddSegment(length, bottomHeight, exterior);

            // Has to be incremented last
            offset += length;
        }

        /// <summary>
        /// Draws only the wall above the opening, as a quad from doorHeight up to wallHeight.
        /// </summary>
        private void CreateDoor(float length, float doorHeight, bool exterior)
        {
            float bottomHeight = doorHeight;
            vertices.AddRange(new List<Vector3>
            {
                new Vector3(offset, bottomHeight),
                new Vector3(offset, wallHeight),
                new Vector3(offset + length, wallHeight),
                new Vector3(offset + length, bottomHeight)
            });
            AddSegment(length, bottomHeight, exterior);

            // Interior faces also get two cross-section quads at the edges of the opening. They
            // are separate child objects rather than vertices of this mesh, so segmentCount is not
            // affected.
            if (!exterior)
            {
                CreateCrossSection(offset, false).transform.parent = faceObject.transform;
                CreateCrossSection(offset + length, true).transform.parent = faceObject.transform;
            }

            // Has to be incremented last
            offset += length;
        }

        /// <summary>
        /// Vertical quad in the YZ plane at x, spanning depth 0 to wallDepth and the full
        /// wallHeight. isLeft selects the opposite winding, so the two jambs of one door face
        /// opposite ways.
        /// </summary>
        private GameObject CreateCrossSection(float x, bool isLeft)
        {
            GameObject crossSection = new GameObject("CrossSection");
            crossSection.layer = LayerMask.NameToLayer("Wall");

            Mesh mesh = new Mesh();
            List<Vector3> centeredVertices = Utility.CenterVertices(
                exteriorLength, new List<Vector3>
                {
                    new Vector3(x, 0, 0),
                    new Vector3(x, 0, wallDepth),
                    new Vector3(x, wallHeight, wallDepth),
                    new Vector3(x, wallHeight, 0)
                });
            mesh.vertices = centeredVertices.ToArray();
            if (isLeft)
            {
                mesh.triangles = new int[] {0, 1, 2, 2, 3, 0};
            }
            else
            {
                mesh.triangles = new int[] {0, 3, 2, 2, 1, 0};
            }
            mesh.uv = new Vector2[] {new Vector3(0, 0), new Vector3(0, 1), new Vector3(1, 1), new Vector3(1, 0)};

            mesh.RecalculateNormals();

            MeshFilter meshFilter = crossSection.AddComponent<MeshFilter>();
            meshFilter.mesh = mesh;
            MeshRenderer meshRenderer = crossSection.AddComponent<MeshRenderer>();
            meshRenderer.material = crossSectionMaterial;

            return crossSection;
        }

        private void AddSegment(float length, float bottom, bool exterior)
        {
            // Index of the first of the four vertices the caller has just appended.
            int p = segmentCount * 4;
            // Top V for the quad. Collapsed walls use WallCollapsedHeight / WallHeight, so the
            // texture is cut off at that height instead of squeezed into it.
            float exteriorScale = collapsed ? (Constants.WallCollapsedHeight / Constants.WallHeight) : 1;

            // Exterior faces reverse the winding and mirror U. For example, offset 2, length 1 and
            // totalLength 4 give U from 0.5 to 0.75 inside, but from 0.5 to 0.25 outside.
            if (exterior)
            {
                triangles.AddRange(new List<int>
                {
                    p, p + 3, p + 2,
                    p + 2, p + 1, p
                });
                uv.AddRange(new List<Vector2>
                {
                    new Vector2(1 - offset / totalLength, bottom / wallHeight),
                    new Vector2(1 - offset / totalLength, exteriorScale),
                    new Vector2(1 - (offset + length) / totalLength, exteriorScale),
                    new Vector2(1 - (offset + length) / totalLength, bottom / wallHeight),
                });
            }
            else
            {
                triangles.AddRange(new List<int>
                {
                    p, p + 1, p + 2,
                    p + 2, p + 3, p
                });
                uv.AddRange(new List<Vector2>
                {
                    new Vector2(offset / totalLength, bottom / wallHeight),
                    new Vector2(offset / totalLength, exteriorScale),
                    new Vector2((offset + length) / totalLength, exteriorScale),
                    new Vector2((offset + length) / totalLength, bottom / wallHeight),
                });
            }

            segmentCount++;
        }
    }
}
