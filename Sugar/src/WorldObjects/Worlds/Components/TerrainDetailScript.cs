/*
 * Holds one detail mesh per camera orientation and swaps the filter's mesh to match; the
 * orientation is used directly as the array index. ClearDetailMeshes sets every entry to null,
 * keeping the array length, and clears the filter.
 */
using UnityEngine;

namespace Sugar.WorldObjects.Worlds.Components
{
    public class TerrainDetailScript : MonoBehaviour
    {

        public MeshFilter meshFilter;
        public Mesh[] terrainDetailMeshArray;

        public void SetCameraOrientation(int orientation)
        {
            meshFilter.mesh = terrainDetailMeshArray[orientation];

        }

        public void ClearDetailMeshes()
        {
            for (int i = 0; i < terrainDetailMeshArray.Length; i++)
            {
                terrainDetailMeshArray[i] = null;
            }
            meshFilter.mesh = null;
        }
    }
}
