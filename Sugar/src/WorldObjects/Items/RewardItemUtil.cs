/*
 * Maps rarity strings to display labels and colors. Matching is exact and case-sensitive, and
 * unknown or null rarities give an empty label or black.
 */
using UnityEngine;

namespace Sugar.WorldObjects.Items {
	public static class RewardItemUtil {
		public static string GetRarityLabel(string rarity) {
			switch (rarity) {
			case "Common":
				return "Common";
			case "Uncommon":
				return "Uncommon";
			case "Rare":
				return "Rare";
			// UltraRare is the only key whose label differs from the key, gaining a space.
			case "UltraRare":
				return "Ultra Rare";
			}

			return "";
		}

		public static Color GetRarityColor(string rarity) {
			switch (rarity) {
			case "Common":
				return new Color32 (22, 139, 46, 255);
			case "Uncommon":
				return new Color32 (12, 109, 223, 255);
			case "Rare":
				return new Color32 (161, 22, 216, 255);
			case "UltraRare":
				return new Color32 (196, 245, 255, 255);
			}

			return Color.black;
		}
	}
}
