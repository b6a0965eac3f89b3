/*
 * Builds and shades the mesh that draws a pooled item sprite out of a texture atlas. Create takes
 * an instance from a static pool, and Initialize stores the object, atlas texture, atlas position
 * and bounds, converts the bounds from tiles to meters and rebuilds the mesh. Each rebuild
 * overwrites seven vertices, their UVs and eighteen triangle indices of the existing shared mesh.
 * It uses either a flat rug or a three-face box projected isometrically, and writes per-vertex
 * depth values into uv2. SetShaderState caches material arrays per shader state, pushes alpha, the
 * atlas UV range and custom parameters through a shared property block, then rebuilds the mesh.
 * Destroy drops references and returns the instance to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


using Sugar.Common;
using Sugar.WorldObjects.Items.Components;


namespace Sugar.WorldObjects.Items {
	public class ItemSprite {

		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		/////	Constants																		///// 
		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		private const float SQRT_3 = 1.7320508f;
		/// <summary>
		/// Projection factors: the x and z meter axes run SQRT_2/2 across and SQRT_2/4 up the
		/// screen, and height rises by SQRT_3/2.
		/// </summary>
		private const float SQRT_2 = 1.4142135f;


		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		/////	Factory																			///// 
		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		private static Pool<ItemSprite>.CreateObject createItemSprite = () => {
			return new ItemSprite();
		};
		/// <summary>
		/// Instances come back here through Destroy and are handed out again by Create, which
		/// re-runs Initialize on them.
		/// </summary>
		private static Pool<ItemSprite> itemPool = new Pool<ItemSprite>(createItemSprite);

		/// <summary>
		/// Create the specified unityGameObject, texture, position, bounds and flip.
		/// </summary>
		public static ItemSprite Create(GameObject unityGameObject, AtlasTexture texture, Vector2 position, ArtAssetObject toolData, bool inverted = false) {
			// The pooled instance may have been used before, so Initialize overwrites its geometry
			// fields and clears isDestroyed.
			ItemSprite itemSprite = itemPool.Get();
			itemSprite.Initialize (unityGameObject, texture, position, toolData, inverted);
			return itemSprite;
		}

		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		/////	Members																			///// 
		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		private MeshRenderer meshRenderer;
		private MeshFilter meshFilter;
		private Mesh mesh;

		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		/////	Properties																		///// 
		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////

		public GameObject UnityGameObject { get; private set; }
		public AtlasTexture AtlasTex { get { return atlasTexture; } }

		private AtlasTexture atlasTexture;
		private Vector2 position;

		private Vector3 bounds;
		/// <summary>
		/// Bounds in meters, with x negated and, for rugs, y forced to 0. All mesh and depth math
		/// reads this field, not bounds.
		/// </summary>
		private Vector3 boundsMeters;
		private bool inverted;

		private bool isRug;
		/// <summary>
		/// Set by Destroy, so a returned instance ignores SetShaderState and further Destroy calls
		/// until Initialize runs again.
		/// </summary>
		private bool isDestroyed;



		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		/////	State Materials																	///// 
		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		private Dictionary<ShaderState, Material[]> stateMaterials = new Dictionary<ShaderState, Material[]>();
		public int Frame { get; set; }
		public int DisplayTime { get; set; }
		/// <summary>
		/// Only written to the _Alpha shader property inside SetShaderState, so setting Alpha alone
		/// does not change what is drawn.
		/// </summary>
		private float alpha = 1f;
		public float Alpha
		{
			get { return alpha; }
			set { alpha = value; }
		}

		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		/////	Init																			///// 
		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Initialize the specified unityGameObject, texture, position, bounds and flip.
		/// </summary>
		private void Initialize(GameObject unityGameObject, AtlasTexture texture, Vector2 position, ArtAssetObject toolData, bool inverted) {
			UnityGameObject = unityGameObject;
			atlasTexture = texture;
			this.position = position;
			this.inverted = inverted;

			isRug = toolData.Rug;
			bounds = toolData.Bounds.ToVector3();
			// Worked example with TilesPerMeter taken as 4: bounds (8, 4, 4) become (2, 1, 1)
			// meters, and then (-2, 1, 1) after the x flip below.
			boundsMeters = bounds / Constants.TilesPerMeter;
			isDestroyed = false;

			// Because x is negated here and negated again in the width vectors, width points
			// toward positive screen x and down for a non-inverted sprite, while length points
			// toward positive x and up.
			boundsMeters.x = -1f * boundsMeters.x;

			if (isRug) {
				// Rugs get no height, so their vertices stay on the ground plane.
				boundsMeters.y = 0f;
			}

			meshRenderer = UnityGameObject.GetComponent<MeshRenderer>();
			meshFilter = UnityGameObject.GetComponent<MeshFilter>();

			// The rebuild only overwrites entries, so the filter's shared mesh must already hold
			// at least seven vertices, seven entries in uv and in uv2, and eighteen triangle
			// indices.
			UpdateMesh();
		}

		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////
		/////	Instance Methods																///// 
		////////////////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////////////////////////////////////////////////////////////////

		public void SetShaderState(ShaderStateConfig shaderStateConfig) {
			
			// Does nothing on a destroyed sprite or when the object lacks either renderer
			// component.
			if (isDestroyed 
				|| meshRenderer == null 
				|| meshFilter == null) return;

			ShaderState shaderState;
			Dictionary<string, object> shaderParams;

			// A null config means Normal with no extra parameters.
			if (shaderStateConfig != null) {
				shaderState = shaderStateConfig.ShaderState;
				shaderParams = shaderStateConfig.ShaderParams;
			} else {
				shaderState = ShaderState.Normal;
				shaderParams = null;
			}

			Material[] materials;

			if (!stateMaterials.ContainsKey (shaderState)) {
				// The cache is keyed by state only. atlasTexture stays fixed for one use of the
				// sprite, and Destroy clears the cache.
				materials = Application.SystemServices.Repositories.TextureRepository.GetMaterialArray (atlasTexture.SourceTexture, shaderState);
				// Store the state shader
				stateMaterials.Add(shaderState, materials);
			} else {
				// Grab the state shader
				materials = stateMaterials[shaderState];
			}

			// Update the materials
			meshRenderer.sharedMaterials = materials;

			// The block comes from a shared static source, so it is cleared first to drop
			// properties set by an earlier call.
			MaterialPropertyBlock materialPropertyBlock = Shaders.MaterialPropertyBlock;
			materialPropertyBlock.Clear ();

			// Update the Block
			materialPropertyBlock.SetFloat("_Alpha", alpha);
			// The sprite's UV rectangle inside the atlas is set before the custom parameters, so a
			// custom parameter with the same name overrides it.
			materialPropertyBlock.SetFloat("_MinU", atlasTexture.MinUV.x);
			materialPropertyBlock.SetFloat("_MinV", atlasTexture.MinUV.y);
			materialPropertyBlock.SetFloat("_MaxU", atlasTexture.MaxUV.x);
			materialPropertyBlock.SetFloat("_MaxV", atlasTexture.MaxUV.y);

			// If specific params
			if (shaderParams != null) {
				// Values of any type other than Color, float, Vector4 or Matrix4x4 are skipped
				// without error. For example, a boxed int or double is ignored.
				foreach (var s in shaderParams) {
					// Determine Type by the actual value set on the params Dictionary
					if (s.Value is Color) {
						materialPropertyBlock.SetColor (s.Key, (Color)s.Value);
					} else if (s.Value is float) {
						materialPropertyBlock.SetFloat (s.Key, (float)s.Value);
					} else if (s.Value is Vector4) {
						materialPropertyBlock.SetVector (s.Key, (Vector4)s.Value);
					} else if (s.Value is Matrix4x4) {
						materialPropertyBlock.SetMatrix (s.Key, (Matrix4x4)s.Value);
					}
				}
			}

			meshRenderer.SetPropertyBlock(materialPropertyBlock);

			// The mesh is rebuilt on every shader change too, from the current position, bounds
			// and inversion.
			UpdateMesh();
		}

		public void Destroy() {
			// The instance goes back to the pool before the flag is set, and the flag makes any
			// repeated call do nothing.
			if (!isDestroyed) {
				meshRenderer = null;
				meshFilter = null;
				mesh = null;
				stateMaterials.Clear ();
				atlasTexture = null;

				itemPool.Return(this);
				isDestroyed = true;
			}
		}

		private void UpdateMesh() {
			if (isRug) {
				UpdateRugMesh();
				return;
			}

			UpdateItemMesh();
		}

		// Constants.PixelsPerMeter (256) is a constant of the block sprites used in the game.
		private void UpdateRugMesh() {
			// get the mesh
			mesh = meshFilter.sharedMesh;

			float rugHeight = 0.0009090909f; //set max height of rug
			// The rug is lifted slightly off the ground, and the same height is subtracted again
			// before depth is computed.
			Vector3 meshOffset = new Vector3 (0, rugHeight, 0);

			//Get the existing mesh, and load the current vertices
			Vector3[] verticies = mesh.vertices;
			int[] triangles = mesh.triangles;
			Vector2[] uv = mesh.uv;
			Vector2[] uv2 = mesh.uv2;

			int sign = 1;
			// sign mirrors the geometry horizontally when the sprite is inverted.
			if (inverted) sign = -1;

			//Set the verticies
			Vector3 widthSpace = new Vector3(0, 0, 0) + meshOffset;
			Vector3 width = new Vector3(sign * (-boundsMeters.x * SQRT_2 / 2), boundsMeters.x * SQRT_2 / 4, 0);
			Vector3 length = new Vector3(sign * (boundsMeters.z * SQRT_2 / 2), boundsMeters.z * SQRT_2 / 4, 0);

			// Vertices 0 to 3 form the rug's parallelogram, and 4 to 6 repeat 0 to 2 to fill the
			// seven-entry layout. Example with boundsMeters x = -2, z = 1, not inverted: width is
			// (1.414, -0.707) and length is (0.707, 0.354), each raised by the lift.
			verticies[0] = widthSpace;
			verticies[1] = width + widthSpace;
			verticies[2] = width + widthSpace + length;
			verticies[3] = length + widthSpace;
			verticies[4] = widthSpace;
			verticies[5] = width + widthSpace;
			verticies[6] = width + widthSpace + length;

			//Set the UVs
			Vector2 verticiesSpace = new Vector2(position.x / atlasTexture.AtlasRect.w, position.y / atlasTexture.AtlasRect.h) * atlasTexture.AtlasScale;
			// UV edges copy the vertex edges, scaled by PixelsPerMeter over the atlas rect size
			// and then by AtlasScale. They ignore sign, so inversion flips the geometry but not
			// the texture offsets. Example: position (0, 0) gives a base UV of (0, 0).
			Vector2 verticiesWidth = new Vector2(-boundsMeters.x * SQRT_2 / 2 * Constants.PixelsPerMeter / atlasTexture.AtlasRect.w, boundsMeters.x * SQRT_2 / 4 * Constants.PixelsPerMeter / atlasTexture.AtlasRect.h) * atlasTexture.AtlasScale;
			Vector2 verticiesLength = new Vector2(boundsMeters.z * SQRT_2 / 2 * Constants.PixelsPerMeter / atlasTexture.AtlasRect.w, boundsMeters.z * SQRT_2 / 4 * Constants.PixelsPerMeter / atlasTexture.AtlasRect.h) * atlasTexture.AtlasScale;

			uv[0] = verticiesSpace;
			uv[1] = verticiesSpace + verticiesWidth;
			uv[2] = verticiesSpace + verticiesWidth + verticiesLength;
			uv[3] = verticiesSpace + verticiesLength;
			// The duplicate vertices get UV (0, 0), which the loop below still maps to the atlas
			// minimum.
			uv[4] = new Vector2(0, 0);
			uv[5] = new Vector2(0, 0);
			uv[6] = new Vector2(0, 0);

			//Modify UV based on texture atlas
			for (int i = 0; i < uv.Length; i++) {
				uv[i] = ModifyUVBasedOnAtlas(uv[i], atlasTexture);
			}

			//Set the triangles
			if (!inverted) {
				triangles[0] = 0;
				triangles[1] = 1;
				triangles[2] = 2;

				triangles[3] = 0;
				triangles[4] = 2;
				triangles[5] = 3;

				triangles[6] = 0;
				triangles[7] = 2;
				triangles[8] = 1;

				triangles[9] = 0;
				triangles[10] = 2;
				triangles[11] = 1;

				triangles[12] = 0;
				triangles[13] = 2;
				triangles[14] = 1;

				triangles[15] = 0;
				triangles[16] = 2;
				triangles[17] = 1;
			} else {
				// Mirrored geometry flips the winding, so each triangle's vertex order is reversed
				// here.
				triangles[0] = 0;
				triangles[1] = 2;
				triangles[2] = 1;

				triangles[3] = 0;
				triangles[4] = 3;
				triangles[5] = 2;

				triangles[6] = 0;
				triangles[7] = 1;
				triangles[8] = 2;

				triangles[9] = 0;
				triangles[10] = 1;
				triangles[11] = 2;

				triangles[12] = 0;
				triangles[13] = 1;
				triangles[14] = 2;

				triangles[15] = 0;
				triangles[16] = 1;
				triangles[17] = 2;
			}

			//Update the second UV set
			uv2[0] = new Vector2(CalcDepthToTopPlane(verticies[0].y - rugHeight, boundsMeters), 0f);
			uv2[1] = new Vector2(CalcDepthToTopPlane(verticies[1].y - rugHeight, boundsMeters), 0f);
			uv2[2] = new Vector2(CalcDepthToTopPlane(verticies[2].y - rugHeight, boundsMeters), 0f);
			uv2[3] = new Vector2(CalcDepthToTopPlane(verticies[3].y - rugHeight, boundsMeters), 0f);
			uv2[4] = new Vector2(CalcDepthToTopPlane(verticies[0].y - rugHeight, boundsMeters), 0f);
			uv2[5] = new Vector2(CalcDepthToTopPlane(verticies[1].y - rugHeight, boundsMeters), 0f);
			uv2[6] = new Vector2(CalcDepthToTopPlane(verticies[2].y - rugHeight, boundsMeters), 0f);

			// assign the arrays to the Mesh.
			mesh.vertices = verticies;
			mesh.triangles = triangles;
			mesh.uv = uv;
			mesh.uv2 = uv2;
			// Bounds are recalculated because the vertices moved, and the edited mesh is assigned
			// back to the filter.
			mesh.RecalculateBounds();
			meshFilter.sharedMesh = mesh;
		}

		// Constants.PixelsPerMeter (256) is a constant of the block sprites used in the game.
		private void UpdateItemMesh() {
			// get the mesh
			mesh = meshFilter.sharedMesh;

			//Get the existing mesh, and load the current vertices
			Vector3[] verticies = mesh.vertices;
			int[] triangles = mesh.triangles;
			Vector2[] uv = mesh.uv;
			Vector2[] uv2 = mesh.uv2;

			int sign = 1;
			if (inverted)
				sign = -1;

			// Three box edges: width and length as in the rug, plus height straight up. Example
			// with boundsMeters (-1, 2, 1), not inverted: width (0.707, -0.354), height (0,
			// 1.732), length (0.707, 0.354).
			Vector3 width = new Vector3 (sign * (-boundsMeters.x * SQRT_2 / 2), boundsMeters.x * SQRT_2 / 4, 0);
			Vector3 height = new Vector3 (0, boundsMeters.y * SQRT_3 / 2, 0);
			Vector3 length = new Vector3 (sign * (boundsMeters.z * SQRT_2 / 2), boundsMeters.z * SQRT_2 / 4, 0);

			// Vertex 0 is the top of the near vertical edge and 1 is the origin at its base.
			// Vertices 2 to 6 go round the outline: bottom and top of the width edge, the far top
			// corner, then top and bottom of the length edge.
			verticies [0] = height;
			verticies [1] = new Vector3 (0, 0, 0);
			verticies [2] = width;
			verticies [3] = width + height;
			verticies [4] = width + height + length;
			verticies [5] = height + length;
			verticies [6] = length;
		
			//Set the UVs
			Vector2 verticiesTopSpace = new Vector2 (position.x / atlasTexture.AtlasRect.w, position.y / atlasTexture.AtlasRect.h) * atlasTexture.AtlasScale;
			Vector2 verticiesWidth = new Vector2 (-boundsMeters.x * SQRT_2 / 2 * Constants.PixelsPerMeter / atlasTexture.AtlasRect.w, boundsMeters.x * SQRT_2 / 4 * Constants.PixelsPerMeter / atlasTexture.AtlasRect.h) * atlasTexture.AtlasScale;
			Vector2 verticiesHeight = new Vector2(0, -boundsMeters.y * SQRT_3 / 2 * Constants.PixelsPerMeter / atlasTexture.AtlasRect.h) * atlasTexture.AtlasScale;
			Vector2 verticiesLength = new Vector2 (boundsMeters.z * SQRT_2 / 2 * Constants.PixelsPerMeter / atlasTexture.AtlasRect.w, boundsMeters.z * SQRT_2 / 4 * Constants.PixelsPerMeter / atlasTexture.AtlasRect.h) * atlasTexture.AtlasScale;


			// Each UV is vertex 0's UV plus the same edges that separate its vertex from vertex 0.
			// verticiesHeight is negative, so the lower vertices land below it.
			uv [0] = verticiesTopSpace;
			uv [1] = verticiesTopSpace + verticiesHeight;
			uv [2] = verticiesTopSpace + verticiesWidth + verticiesHeight;
			uv [3] = verticiesTopSpace + verticiesWidth;
			uv [4] = verticiesTopSpace + verticiesWidth + verticiesLength;
			uv [5] = verticiesTopSpace + verticiesLength;
			uv [6] = verticiesTopSpace + verticiesHeight + verticiesLength;

			//Modify UV based on texture atlas
			for (int i = 0; i < uv.Length; i++) {
				uv[i] = ModifyUVBasedOnAtlas(uv[i], atlasTexture);
			}

			//Set the triangles
			if (!inverted) {
				triangles [0] = 0;
				triangles [1] = 1;
				triangles [2] = 2;

				triangles [3] = 0;
				triangles [4] = 2;
				triangles [5] = 3;

				triangles [6] = 0;
				triangles [7] = 3;
				triangles [8] = 4;

				triangles [9] = 0;
				triangles [10] = 4;
				triangles [11] = 5;

				triangles [12] = 0;
				triangles [13] = 5;
				triangles [14] = 6;

				triangles [15] = 0;
				triangles [16] = 6;
				triangles [17] = 1;
			} else {
				// Same fan with each triangle's order reversed to match the mirrored geometry.
				triangles [0] = 0;
				triangles [1] = 2;
				triangles [2] = 1;

				triangles [3] = 0;
				triangles [4] = 3;
				triangles [5] = 2;

				triangles [6] = 0;
				triangles [7] = 4;
				triangles [8] = 3;

				triangles [9] = 0;
				triangles [10] = 5;
				triangles [11] = 4;

				triangles [12] = 0;
				triangles [13] = 6;
				triangles [14] = 5;

				triangles [15] = 0;
				triangles [16] = 1;
				triangles [17] = 6;
			}

			//Update the second UV set
			uv2[0] = new Vector2(CalcDepthToTopPlane(verticies[0].y, boundsMeters), 0f);
			uv2[1] = new Vector2(CalcDepthToLeftPlane(verticies[1].x, verticies[1].y), 0f);
			uv2[3] = new Vector2(CalcDepthToTopPlane(verticies[3].y, boundsMeters), 0f);
			uv2[4] = new Vector2(CalcDepthToTopPlane(verticies[4].y, boundsMeters), 0f);
			uv2[5] = new Vector2(CalcDepthToTopPlane(verticies[5].y, boundsMeters), 0f);

			if (inverted) {
				uv2[2] = new Vector2(CalcDepthToRightPlane(verticies[2].x, verticies[2].y), 0f);
				uv2[6] = new Vector2(CalcDepthToLeftPlane(verticies[6].x, verticies[6].y), 0f);
			} else {
				uv2[2] = new Vector2(CalcDepthToLeftPlane(verticies[2].x, verticies[2].y), 0f);
				uv2[6] = new Vector2(CalcDepthToRightPlane(verticies[6].x, verticies[6].y), 0f);
			}                


			// assign the arrays to the Mesh.
			mesh.vertices = verticies;
			mesh.triangles = triangles;
			mesh.uv = uv;
			mesh.uv2 = uv2;
			mesh.RecalculateBounds();
			meshFilter.sharedMesh = mesh;
		}

		/// <summary>
		/// Maps a UV from sprite space into the atlas. Example: UVLength (0.25, 0.5) and MinUV
		/// (0.5, 0) turn (1, 1) into (0.75, 0.5).
		/// </summary>
		private static Vector2 ModifyUVBasedOnAtlas(Vector2 uv, AtlasTexture atlasTexture) {
			float u = uv.x * atlasTexture.UVLength.x + atlasTexture.MinUV.x;
			float v = uv.y * atlasTexture.UVLength.y + atlasTexture.MinUV.y;

			return new Vector2 (u, v);
		}

		/// <summary>
		/// Example: x = 0.707, y = -0.354 gives -0.816 + 0.204 = -0.612.
		/// </summary>
		private static float CalcDepthToLeftPlane(float x, float y) {
			return (-2f * x / SQRT_3) - (y / SQRT_3);
		}

		/// <summary>
		/// Mirror of the left-plane depth, with the sign of x flipped.
		/// </summary>
		private static float CalcDepthToRightPlane(float x, float y) {
			return (2f * x / SQRT_3) - (y / SQRT_3);
		}

		/// <summary>
		/// Example: a top corner at y = 1.732 with box height 2 gives 3 - 4 = -1. In general,
		/// vertex 0 always yields minus half the box height.
		/// </summary>
		private static float CalcDepthToTopPlane(float y, Vector3 boundingBox) {
			return (SQRT_3 * y) - (2f * boundingBox.y);
		}
	}
}
