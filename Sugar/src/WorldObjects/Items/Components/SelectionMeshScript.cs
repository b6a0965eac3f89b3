using UnityEngine;
using Sugar.Common;

namespace Sugar.WorldObjects.Items.Components
{
	/// <summary>
	/// Builds and keeps the highlight mesh under a selected item, rebuilding it whenever the camera
	/// orientation changes.
	/// </summary>
	public class SelectionMeshScript : MonoBehaviour
	{

		/// <summary>
		/// True only for a wall that is inverted against the camera; windows and floor items always
		/// report false.
		/// </summary>
		public bool RenderOnTop { get; protected set; }
		
		GameObject selectedMesh;
		Material material;
		LocalGridScript localGrid;
		ArtAssetObject artObj;

		bool inverted;

		public GameObject CreateSelectionMesh(LocalGridScript parentLocalGrid, ArtAssetObject toolData)
		{
			localGrid = parentLocalGrid;
			artObj = toolData;

			GameObject newObj = RecreateSelectionMesh(localGrid, artObj);

			// Must be paired with RemoveSelectionMesh, or the handler keeps rebuilding meshes
			// after the selection ends.
			Application.SystemServices.SceneResources.WorldCamera.OrientationChangedCommand.AddHandler(CameraOrientationChangedHandler);

			return newObj;
		}

		public void RemoveSelectionMesh()
		{
			Application.SystemServices.SceneResources.WorldCamera.OrientationChangedCommand.RemoveHandler(CameraOrientationChangedHandler);

			//Destroy current mesh
			if (selectedMesh != null)
				Destroy(selectedMesh);
		}

		public void SetSortOrder(int sortOrder)
		{
			// Throws if called before a mesh was created or after it was removed.
			selectedMesh.GetComponent<MeshRenderer>().sortingOrder = sortOrder;
		}

		protected GameObject RecreateSelectionMesh(LocalGridScript parentLocalGrid, ArtAssetObject toolData)
		{
			//Destroy current mesh
			if (selectedMesh != null)
				Destroy(selectedMesh);

			bool isWall = toolData.Wall;
			bool isWindow = toolData.Window;
			//create selection mesh

			//bounds are in millimeters, and selection mesh is size 1
			Vector3 size = toolData.Bounds.ToVector3() / Constants.TilesPerMeter;

			//here going to create a new gameobject right at the same position as our tool so when rotating the mesh around
			//it won't swing around wildly in every direction.
			selectedMesh = new GameObject("Selected Mesh");
			MeshRenderer meshRenderer = selectedMesh.AddComponent<MeshRenderer>();
			material = new Material(Shaders.SelectionMesh);
			material.renderQueue = RenderOrders.SelectionMeshes;
			material.mainTexture = (Texture2D)Resources.Load("selectionMesh");
			meshRenderer.material = material;
			selectedMesh.transform.parent = transform;

			Vector2 meshMeasurements;
			Vector3 newPosition;
			// Walls and windows get an upright mesh: width and height, turned -90 degrees about x
			// to stand up.
			if (isWall || isWindow)
			{
				//we only want to flip the mesh along z-axis here
				meshMeasurements = new Vector2(size.x, size.y);
				
				inverted = IsInverted();

				if (isWindow)
				{
					if(inverted)
						newPosition = new Vector3(0, 0, size.z - (toolData.SouthOffset / Constants.TilesPerMeter));
					else
						newPosition = new Vector3(0, 0, toolData.SouthOffset / Constants.TilesPerMeter);
					RenderOnTop = false;
				}
				else
				{
					newPosition = new Vector3(0, 0, size.z);
					// An inverted wall's mesh lies on its far face and has to render on top to
					// stay visible.
					RenderOnTop = inverted;
				}


				//actually since the tool script is the root item, both the selection mesh's origin and
				//the tool script's origin are located in the same place.  so I don't think we need to localTransformPoint
				selectedMesh.transform.localPosition = newPosition;
				selectedMesh.transform.localEulerAngles = new Vector3(-90, 0, 0);
			}
			else
			{
				//Since it is not a wall or window, the size is flattened onto the X and Z axes of the ground
				meshMeasurements = new Vector2(size.x, size.z);
				selectedMesh.transform.localPosition = Vector3.zero;
				selectedMesh.transform.localRotation = Quaternion.identity;
				inverted = false;
				
				RenderOnTop = false;
			}

			MeshFilter meshFilter = selectedMesh.AddComponent<MeshFilter>();
			meshFilter.mesh = CreateMesh(meshMeasurements, inverted);

			return selectedMesh;
		}

		protected void CameraOrientationChangedHandler(object sender)
		{
			RecreateSelectionMesh(localGrid, artObj);
		}
		
		/// <summary>
		/// Nine-slice quad: a 4x4 vertex grid with border strips of fixed width so the ends keep
		/// their look and only the middle stretches.
		/// </summary>
		protected Mesh CreateMesh(Vector2 size, bool invert)
		{
			Vector3[] vertices = new Vector3[16]; //4x4 grid of vertices splitting the mesh into 3 pieces on x and y axes
			Vector2[] uvs = new Vector2[16]; //a 4x4 shape means 16 different uv coordinates
			int[] triangles = new int[54]; // 3 vertices x two triangles for each of 9 pieces = 54
			
			//a negative size is flipped to positive and shifted by an offset onto the negative side
			float sizeX;
			float offset;
			// Example: size.x = -2 gives sizeX 2 and offset -2, so the mesh spans -2 to 0.
			if (size.x >= 0)
			{
				sizeX = size.x;
				offset = 0;
			}
			else
			{
				sizeX = -1 * size.x; //flip the size around, we want it positive
				offset = size.x;
			}
			float sizeY;
			float offsetY;
			if (size.y >= 0)
			{
				sizeY = size.y;
				offsetY = 0;
			}
			else
			{
				sizeY = -1 * size.y;//flip the size around, we want it positive
				offsetY = size.y;
			}

			//width of spines which receive a uv value of 0 or 1, ends of the mesh that shouldn't seem to stretch, only grow
			float adjustor = 0.045454547f;
			float[] pieceX = new float[] { -adjustor + offset, 0 + offset, sizeX + offset, sizeX + adjustor + offset };
			float[] pieceY = new float[] { -adjustor + offsetY, 0 + offsetY, sizeY + offsetY, sizeY + adjustor + offsetY };
			//as long as we have at least two points in the UV mapped image for UV coordinates across a given axis for the selection set, our mesh will follow smoothly
			float[] adjustedUV = new float[] { 0f, 0.315f, 0.685f, 1f };


			//FILL VERTS AND UVS
			int x;
			int y;
			int index;
			for (x = 0; x < 4; x++)
			{
				for (y = 0; y < 4; y++)
				{
					// Vertex index is y + 4x, so +1 steps along y and +4 steps along x.
					index = (y + x * 4);
					vertices[index] = new Vector3(pieceX[x], 0, pieceY[y]);
					uvs[index] = new Vector2(adjustedUV[x], adjustedUV[y]);
				}
			}
			
			//FILL TRIANGLES
			int t1;
			int index0;
			//want a triangle set for each of 9 squares, of which 2 = 6 VT indices
			for (x = 0; x < 3; x++)
			{
				for (y = 0; y < 3; y++)
				{
					index = (x * 18 + y * 6); //18 = 3 rows * 3 squares * 2 triangles
					index0 = (y + x * 4);
					// Inverting swaps the last two indices of each triangle, which reverses the
					// winding and flips the face to the other side.
					if (invert == false)
					{
						triangles[index] = index0;
						t1 = index0 + 1 + 4;
						triangles[index + 2] = t1;
						triangles[index + 1] = t1 - 4;

						triangles[index + 3] = index0;
						t1 = index0 + 4;
						triangles[index + 5] = t1;
						triangles[index + 4] = t1 + 1;
					}
					else
					{
						triangles[index] = index0;

						t1 = index0 + 4 + 1;
						triangles[index + 1] = t1;
						triangles[index + 2] = t1 - 4;

						triangles[index + 3] = index0;

						t1 = index0 + 4;
						triangles[index + 4] = t1;
						triangles[index + 5] = t1 + 1;
					}
				}
			}


			//return Mesh
			Mesh newMesh = new Mesh() { vertices = vertices, uv = uvs, triangles = triangles };
			newMesh.RecalculateNormals();
			newMesh.RecalculateBounds();
			return newMesh;

		}

		/// <summary>
		/// Returns true when neither the object's +x nor its -z direction equals the camera axis.
		/// The exact Vector3 equality relies on rotations in exact 90-degree steps.
		/// </summary>
		protected bool IsInverted()
		{
			//this gets called after the higher level script has already been rotated, so we can
			//just test to see if our local axes are still in line with our camera orientation.

			//if it is still aligned, we are in a normal orientation
			//if it is NOT aligned, we are inverted
			
			int worldOrientation = Application.SystemServices.SceneResources.WorldCamera.Orientation;
			
			Vector3 cameraPolarity;
			switch(worldOrientation)
			{
				case(0):
					cameraPolarity = new Vector3(1, 0, 0);
					break;
				case(1):
					cameraPolarity = new Vector3(0, 0, -1);
					break;
				case(2):
					cameraPolarity = new Vector3(-1, 0, 0);
					break;
				// Any orientation other than 0 to 2 is treated as 3.
				default:
					cameraPolarity = new Vector3(0, 0, 1);
					break;
			}
			
			//we check the local polarity of the object and see if it aligns with the camera polarity

			Vector3 localXPolarity = transform.TransformDirection(new Vector3(1, 0, 0));
			Vector3 localZPolarity = transform.TransformDirection(new Vector3(0, 0, -1));

			if (localXPolarity == cameraPolarity || localZPolarity == cameraPolarity)
				return false;
			else
				return true;

		}
		
	}
	
}
