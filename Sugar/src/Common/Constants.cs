/*
 * Holds game-wide constants and the conversions between tiles and meters, with 11 tiles per meter
 * as the single scale. Wall sizes, the shrink offset and interior or exterior lengths are derived
 * from tile counts through that scale. Static properties hold runtime settings. SetEnvironment
 * fills in the server addresses for the chosen environment, and the two Enable methods switch on
 * the dev flags and log each call.
 */
using UnityEngine;
using System;

namespace Sugar.Common {

	public static class Constants {
		public const string GameCenterUrl = "gamecenter:";
		public const string VisitFacebookUrl = "http://www.castle-game.example/vfb/";
		public const string VisitTwitterUrl = "http://www.castle-game.example/vtt/";
		public const string VisitInstagramUrl = "http://www.castle-game.example/vig/";

		public const string SecurityOverrideKey = "SecurityOverride";
		public const string SecurityOverrideToken = "SECURITY_OVERRIDE_TOKEN_PLACEHOLDER";

		public const float PixelsPerMeter = 256;
		
		/// <summary>
		/// The conversions and derived sizes below divide or multiply by this value, so changing it
		/// rescales walls, the shrink offset and every meter length.
		/// </summary>
		public const float  TilesPerMeter = 11;
		public const float GRIDS_PER_METER = TilesPerMeter;
		static readonly float oneTileInMeters = ToMeters(1);
		static readonly float twoTilesInMeters = ToMeters(2);
		static readonly float fourTilesInMeters = ToMeters(4);

		/// <summary>
		/// These are computed on each read: one tile is 1/11 ≈ 0.0909 m, two tiles ≈ 0.1818 m and
		/// four tiles ≈ 0.3636 m.
		/// </summary>
		public static float OneTileInMeters { get { return ToMeters(1); } }
		public static float TwoTilesInMeters { get { return ToMeters(2); } }
		public static float FourTilesInMeters { get { return ToMeters(4); } }

		public const int WallHeightTiles = 25;
		public const int WallCollapsedHeightTiles = 2;
		public const int WallDepthTiles = 2;

		/// <summary>
		/// Integer tile counts divided by the float TilesPerMeter give fractional meters: 25/11 ≈
		/// 2.273 for the height, and 2/11 ≈ 0.182 for both the collapsed height and the depth.
		/// </summary>
		public static readonly float WallHeight = WallHeightTiles / TilesPerMeter;
		public static readonly float WallCollapsedHeight = WallCollapsedHeightTiles / TilesPerMeter;
		public static readonly float WallDepth = WallDepthTiles / TilesPerMeter;

		public const string DefaultWallTexture = "wall0010";
		public const string DefaultFloorTexture = "floor0011";
		public const string TreeSeed = "tree0001";
		public const string TreeWoodPile = "tree0002";
		public const string TreeTutorial = "tree0016";

		public const int DefaultRoomSize = 36;
		public const int DefaultHallwaySize = 22;

		public const int MinimumWallDistanceTiles = 22;
		public const float ShrinkFactor = 0.05f;

		/// <summary>
		/// Each axis is 0.05/11 ≈ 0.00455 meters.
		/// </summary>
		public static readonly Vector3 Shrink = new Vector3(ShrinkFactor, ShrinkFactor, ShrinkFactor) / TilesPerMeter;

		/// <summary>
		/// Assigning this directly leaves the server addresses untouched; SetEnvironment sets both.
		/// </summary>
		public static Environment Environment { get; set; }

		public static bool DevMode { get; private set; }
		public static bool DevDatabase { get; private set; }
		/// <summary>
		/// These stay null until SetEnvironment runs with one of the three handled environments.
		/// </summary>
		public static string ArtAssetServer { get; private set; }
		public static string BalancingServer { get; private set; }
		public static string DialogServer { get; private set; }
		public static string PackageServer { get; private set; }
		public static string ResourcesServer { get; private set; }
		public static string TaskServer { get; private set; }
		public static string UIServer { get; private set; }

		/* input regions */
		public const float ClickAlphaThreshold = 0.015f;

		/* Room Cost */
		public const float RoomBaseCostModifier = 0.15f;
        public const float RoomFootprintCostModifier = 0.15f;
        public const float RoomTileCost = 125;

		/* Resource and Texture Memory Limits */
		public const int ReducedMemoryLimitiOS = 550;
		public const int ReducedMemoryLimitAndroid = 2300;

		/* Game Performance constants */
		public const int BASE_LAYER_ORDER = 5;
		public const int DefaultTicksPerCofferIncomeGeneration = 20;

        // contants for cloudmine demo
        public const string SelreliaCloudMineID = "Sam";
        public const string SelreliaAlias = "Sam";

		/// <summary>
		/// Converts an outside length to the inside one by removing one wall depth (≈ 0.182 m). The
		/// int overloads do the same in tiles, so DefaultRoomSize 36 becomes 34.
		/// </summary>
		public static float ToInteriorLength(this float lengthMeters) {
			return lengthMeters - WallDepth;
		}

		public static float ToExteriorLength(this float lengthMeters) {
			return lengthMeters + WallDepth;
		}

		public static int ToInteriorLength(this int lengthTiles) {
			return lengthTiles - WallDepthTiles;
		}

		public static int ToExteriorLength(this int lengthTiles) {
			return lengthTiles + WallDepthTiles;
		}
	
		public static void SetEnvironment(Environment environment) {
			Environment = environment;

			// There is no default case, so any other environment value leaves every server address
			// as it was.
			switch (Environment) { 
				case Environment.Local:
					ArtAssetServer = "http://localartasset:5555";
					BalancingServer = "http://localbalancing:5555";
					DialogServer = "http://localdialog:5555";
					PackageServer = "http://localpackage:5555";
					ResourcesServer = "http://localresources:5555";
					TaskServer = "http://localtask:5555";
					UIServer = "http://localui:5555";
					break;
				case Environment.Development:
					ArtAssetServer = "http://dev-artasset.studio.example";
					BalancingServer = "http://dev-balancing.studio.example";
					DialogServer = "http://dev-dialog.studio.example";
					PackageServer = "http://dev-package.studio.example";
					ResourcesServer = "http://dev-resources.studio.example";
					TaskServer = "http://dev-task.studio.example";
					UIServer = "http://dev-ui.studio.example";
					break;
				case Environment.Production:
					ArtAssetServer = "http://tools-artasset.studio.example";
					BalancingServer = "http://tools-balancing.studio.example";
					DialogServer = "http://tools-dialog.studio.example";
					PackageServer = "http://tools-package.studio.example";
					ResourcesServer = "http://tools-resources.studio.example";
					TaskServer = "http://tools-task.studio.example";
					UIServer = "http://tools-ui.studio.example";
					break;
			}
		}
		/// <summary>
		/// A repeated call only logs a warning, and DevMode stays true; nothing here sets it back
		/// to false.
		/// </summary>
		public static void EnableDevMode () {
			if (DevMode)
				Application.LogWarning ("Warning: DevMode is being set more than once. That probably shouldn't be happening.");
			else
				Application.LogWarning ("DevMode set.");

			DevMode = true;
		}
		public static void EnableDevDatabase () {
			if (DevDatabase)
				Application.LogWarning ("Warning: DevDatabase is being set more than once. That probably shouldn't be happening.");
			else
				Application.LogWarning ("DevDatabase set.");

			DevDatabase = true;
		}
		
		/// <summary>
		/// Convert.ToInt32 rounds to the nearest integer, with ties going to even: 2.5 m × 11 =
		/// 27.5 gives 28, and 0.04 m gives 0.
		/// </summary>
		public static int ToTiles(this float meters) {
			return Convert.ToInt32(meters * TilesPerMeter);
		}
		
		/// <summary>
		/// The tile-length properties above rely on this. The float overload accepts fractional
		/// tiles, and the Vector3 overload converts each axis separately.
		/// </summary>
		public static float ToMeters(this int tiles) {
			return tiles / TilesPerMeter;
		}
		
		public static float ToMeters(this float tiles) {
			return tiles / TilesPerMeter;
		}
		
		public static Vector3 ToMeters(this Vector3 tileVector) {
			return new Vector3(tileVector.x.ToMeters(), tileVector.y.ToMeters(), tileVector.z.ToMeters());
		}

		/// <summary>
		/// This returns 10 on every read; because it is a property rather than a const, it can't be
		/// used in constant expressions.
		/// </summary>
		public static float ItemSellPercent { get { return 10f; } }
	}
}
