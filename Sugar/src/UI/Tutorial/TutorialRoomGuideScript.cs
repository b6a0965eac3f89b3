/*
 * Builds an outline of a room in the scene as a guide: an empty container placed at a corner and
 * rotated, holding two side walls, one front wall and a floor. Each piece is a flat quad mesh with
 * its own tiled-texture material. Sizes arrive in tiles and are converted to meters with
 * Constants.ToMeters. The room extends from the corner toward negative local x and positive local
 * z, and the walls are shifted by half of Constants.WallDepth so they sit just outside the floor's
 * edges. Destroy removes the container together with its children.
 */
using UnityEngine;
using Sugar.Common;

namespace Sugar.UI.Tutorial {
	public class TutorialRoomGuideScript : MonoBehaviour {

		public void Destroy() {
			Destroy( gameObject );
		}

		public static TutorialRoomGuideScript Create( Vector3 cornerPosition, int width, int depth, Vector3 eulerRotation ){
			
			var container = new GameObject( "TutorialRoomGuide" );
			container.transform.position = cornerPosition;
			container.transform.rotation = Quaternion.Euler( eulerRotation );

			var xWidth = Constants.ToMeters( width );
			var zDepth = Constants.ToMeters( depth );
			var wallDepth = Constants.WallDepth;
			var xOffset = xWidth/2f;
			var zOffset = zDepth/2f;
			var wallD = wallDepth/2f;

			//left wall
			var wall = CreateWall( depth );
			wall.transform.SetParent( container.transform );
			wall.transform.localRotation = Quaternion.identity;
			// The left wall runs along z at the corner edge (x = 0) and is centered halfway along
			// the depth.
			wall.transform.localPosition = new Vector3( wallD, 0, zOffset );

			//right wall
			wall = CreateWall( depth );
            wall.transform.SetParent(container.transform);
            wall.transform.localRotation = Quaternion.identity;
            // The right wall mirrors the left one across the room, at the far edge x = -xWidth,
            // pushed outward by the same half wall depth.
            wall.transform.localPosition = new Vector3(-1 * xWidth - wallD, 0, zOffset);
			
			//front wall
			wall = CreateWall( width + 4 );
			wall.transform.SetParent( container.transform );
			wall.transform.localRotation = Quaternion.Euler( 0, 90, 0 );
			wall.transform.localPosition = new Vector3( -1 * xOffset , 0, zDepth + wallD);

			//floor
			var floor = CreateFloor( width, depth );
			floor.transform.SetParent( container.transform );
			floor.transform.localRotation = Quaternion.identity;
			// Centering the floor at (-xOffset, zOffset) makes it cover x from -xWidth to 0 and z
			// from 0 to zDepth, because CreateMesh centers each quad on its own origin.
			floor.transform.localPosition = new Vector3( -1 * xOffset, 0, zOffset );

			var instance = container.AddComponent<TutorialRoomGuideScript>();
			return instance;
		}

        static GameObject CreateWall(int length)
        {
            var wall = new GameObject("TutorialGuideWall");
            var meshFilter = wall.AddComponent<MeshFilter>();
            // Each wall is a flat strip 2 tiles wide and length tiles long.
            meshFilter.mesh = CreateMesh(2, length);
            var material = new Material(Shaders.OrderedUnlitTexture);
            material.mainTexture = Resources.Load<Texture2D>("UI/Tutorial/Sprites/TutorialWallTexture");
            // length / 2 is integer division, so the texture repeats once every 2 tiles; a length
            // of 5 gives a scale of 2.
            material.mainTextureScale = new Vector2(1, length / 2);
            // Walls and floor use different render queues from RenderOrders, which sets the order
            // in which they are drawn.
            material.renderQueue = RenderOrders.BuildMode.UnselectedPartition;
            var meshRenderer = wall.AddComponent<MeshRenderer>();
            meshRenderer.material = material;
            return wall;
        }

		static GameObject CreateFloor( int width, int depth) {
			
			var floor = new GameObject("TutorialGuideFloor");
			var meshFilter = floor.AddComponent<MeshFilter>();
			meshFilter.mesh = CreateMesh( width, depth );
			var material = new Material( Shaders.OrderedUnlitTexture );
			material.mainTexture = Resources.Load<Texture2D>( "UI/Tutorial/Sprites/TutorialFloorTexture" );
			// The floor texture repeats once per tile in each direction.
			material.mainTextureScale = new Vector2( width, depth );
			material.renderQueue = RenderOrders.BuildMode.UnselectedOriginal;
			var meshRenderer = floor.AddComponent<MeshRenderer>();
			meshRenderer.material = material;
			return floor;
		}

		static Mesh CreateMesh( int xWidth, int zDepth ){
			var xMeters = Constants.ToMeters( xWidth );
			var zMeters = Constants.ToMeters( zDepth );
			var xOffset = xMeters/2f;
			var zOffset = zMeters/2f;			
			// The quad lies in the XZ plane at y = 0, centered on the origin, with its corners in
			// the order (-x,-z), (-x,+z), (+x,+z), (+x,-z).
			var vertices = new Vector3[] {
				new Vector3(  -1 * xOffset, 0,          -1 * zOffset),
                new Vector3(  -1 * xOffset, 0,          zOffset),
                new Vector3(  		 xOffset, 0,          zOffset),
                new Vector3(  		 xOffset, 0,          -1 * zOffset)
                  };
            
			var uvs = new Vector2[] {
			    new Vector2(0, 0),
			    new Vector2(0, 1),
			    new Vector2(1, 1),
			    new Vector2(1, 0)
			      };
            
			// Both triangles wind clockwise when seen from above, so the quad faces upward and its
			// normals point toward +y.
			var tris = new int[] {
			    0, 1, 2,  
				0, 2, 3,  
			};

			var mesh = new Mesh();
			mesh.vertices = vertices;
			mesh.uv = uvs;
			mesh.triangles = tris;
			// The normals and bounds are recalculated only after the vertices and triangles are
			// assigned, because both depend on them.
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();

			return mesh;
		}
	}
}
