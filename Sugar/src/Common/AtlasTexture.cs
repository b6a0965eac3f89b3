/*
 * Maps a pixel rectangle inside a source texture to normalized UV coordinates, computing MinUV,
 * MaxUV and UVLength lazily on first read and caching each behind its own flag. Because the cached
 * values are not recomputed, AtlasRect and SourceTexture must be set before any UV property is
 * read. Rectangle y counts down from the top in pixels, while UV y counts up, so it is flipped.
 */
using UnityEngine;

namespace Sugar.Common {

	public class AtlasTexture {
		
		bool minUVSet;
		bool maxUVSet;
		bool uvLengthSet;

		Vector2 minUV;
		Vector2 maxUV;
		Vector2 uvLength;

		public string AtlasName { get; set; }
		public Texture2D SourceTexture { get; set; }
		public AtlasRect AtlasRect { get; set; }
		public float AtlasScale { get; set; }

		public Vector2 MinUV {
			get {
				if (!minUVSet) {
					SetMinUV();
				}
				return minUV;
			}
		}
		
		public Vector2 MaxUV {
			get {
				if (!maxUVSet) {
					SetMaxUV();
				}
				return maxUV;
			}
		}
		
		public Vector2 UVLength {
			get {
				if (!uvLengthSet) {
					SetUVLength();
				}
				return uvLength;
			}
		}

		void SetMinUV() {
			float minX = (float)AtlasRect.x / SourceTexture.width;
			// Example: with height 1024, y 0 and h 256, minY is 1 - 256/1024 = 0.75 and maxY is 1.
			float minY = 1f - ((float)(AtlasRect.h + AtlasRect.y) / SourceTexture.height);

			minUV = new Vector2(minX, minY);
			minUVSet = true;
		}

		void SetMaxUV() {
			float maxX = (float)(AtlasRect.w + AtlasRect.x) / SourceTexture.width;
			float maxY = 1f - ( (float)AtlasRect.y / SourceTexture.height );

			maxUV = new Vector2(maxX, maxY);
			maxUVSet = true;
		}

		void SetUVLength() {
			float lengthX = (float)AtlasRect.w / SourceTexture.width;
			float lengthY = (float)AtlasRect.h / SourceTexture.height;
	
			uvLength = new Vector2(lengthX, lengthY);
			uvLengthSet = true;
		}
	}
}
