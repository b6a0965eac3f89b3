using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Sugar.Balancing;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty.TextureItem;
using Sugar.WorldObjects.Spaces;
using Sugar.WorldObjects.Walls;
using UnityEngine;

namespace Sugar.Common
{
	/// <summary>
	/// How many parts of a version a comparison looks at: Third is major.minor.build.
	/// </summary>
	public enum ComparisonType
	{
		Third = 3
	}

	/// <summary>
	/// The game's shared helpers: JSON, compression and encryption of saved data, delayed calls, the
	/// mesh and collision geometry of the world, and the purchase and rush rules.
	/// </summary>
	public static class Utility
	{
		// JSON reads properties with private setters too (Config keeps its settings that way).
		private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings { ContractResolver = new PrivateSetterResolver() };

		private class PrivateSetterResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				var property = base.CreateProperty(member, memberSerialization);
				var info = member as PropertyInfo;
				if (!property.Writable && info != null && info.GetSetMethod(true) != null)
				{
					property.Writable = true;
				}
				return property;
			}
		}

		#region Data
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, jsonSettings);
		}

		public static T Deserialize<T>(this string json)
		{
			return JsonConvert.DeserializeObject<T>(json, jsonSettings);
		}

		/// <summary>
		/// The same cipher as the serializer's EncryptBinary, over the text's UTF-8 bytes.
		/// </summary>
		public static string Encrypt(string text, string key, string iv)
		{
			return Encoding.UTF8.GetBytes(text).EncryptBinary(key, iv);
		}

		public static byte[] Compress(this byte[] data)
		{
			return new Compressor().Compress(data);
		}

		public static byte[] Decompress(this byte[] data)
		{
			return new Compressor().Decompress(data);
		}

		/// <summary>
		/// Parts a version does not have count as 0, so 1.2 equals 1.2.0.
		/// </summary>
		public static int CompareTo(this System.Version version, System.Version other, ComparisonType parts)
		{
			if (other == null) { return 1; }
			int[] a = { version.Major, version.Minor, version.Build, version.Revision };
			int[] b = { other.Major, other.Minor, other.Build, other.Revision };
			for (var i = 0; i < (int)parts; i++)
			{
				var diff = Math.Max(a[i], 0).CompareTo(Math.Max(b[i], 0));
				if (diff != 0) { return Math.Sign(diff); }
			}
			return 0;
		}

		public static void WriteAllBytes(string path, byte[] bytes)
		{
			var folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder)) { Directory.CreateDirectory(folder); }
			System.IO.File.WriteAllBytes(path, bytes);
		}

		public static void CopyTo(Stream source, Stream destination)
		{
			source.CopyTo(destination);
		}
		#endregion

		#region Timing
		public static void Wait(float seconds, Action action)
		{
			Application.SystemServices.RunAsCoroutine(() => WaitRoutine(seconds, action));
		}

		/// <summary>
		/// Runs the action on the next frame.
		/// </summary>
		public static void FrameDelay(Action action)
		{
			Application.SystemServices.RunAsCoroutine(() => FrameRoutine(action));
		}

		private static IEnumerator WaitRoutine(float seconds, Action action)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}

		private static IEnumerator FrameRoutine(Action action)
		{
			yield return null;
			action();
		}

		public static void UnloadUnusedAssets()
		{
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}
		#endregion

		#region Geometry
		/// <summary>
		/// Screen pixels of a UI element's pivot: an overlay canvas draws in screen space already,
		/// other canvases go through their camera.
		/// </summary>
		public static Vector2 UiToScreenPosition(GameObject uiObject)
		{
			var position = uiObject.transform.position;
			var canvas = uiObject.GetComponentInParent<Canvas>();
			if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay && canvas.worldCamera != null)
			{
				position = canvas.worldCamera.WorldToScreenPoint(position);
			}
			return position;
		}

		/// <summary>
		/// Where the world camera's ray through a screen point meets the ground (y = 0).
		/// </summary>
		public static Vector3 ScreenToGround(Vector3 screenPosition)
		{
			var ray = Application.SystemServices.SceneResources.WorldCamera.Camera.ScreenPointToRay(screenPosition);
			if (Mathf.Abs(ray.direction.y) < 1e-6f) { return new Vector3(ray.origin.x, 0, ray.origin.z); }
			return ray.origin + ray.direction * (-ray.origin.y / ray.direction.y);
		}

		/// <summary>
		/// Boxes collide when they overlap by more than the shrink margin on every axis, so boxes that
		/// only touch (neighbours on the grid) do not. Disabled or inactive colliders never collide.
		/// </summary>
		public static bool CheckCollision(IRenderedObject target, Bounds bounds)
		{
			var collider = target == null ? null : target.BoxCollider;
			if (collider == null || !collider.enabled || !collider.gameObject.activeInHierarchy) { return false; }
			var other = collider.bounds;
			var margin = Constants.Shrink.x;
			return Overlaps(bounds.min.x, bounds.max.x, other.min.x, other.max.x, margin)
				&& Overlaps(bounds.min.y, bounds.max.y, other.min.y, other.max.y, margin)
				&& Overlaps(bounds.min.z, bounds.max.z, other.min.z, other.max.z, margin);
		}

		/// <summary>
		/// The first target that collides with the bounds, or null.
		/// </summary>
		public static IRenderedObject CheckCollision(IEnumerable<IRenderedObject> targets, Bounds bounds)
		{
			return targets.FirstOrDefault(t => CheckCollision(t, bounds));
		}

		private static bool Overlaps(float minA, float maxA, float minB, float maxB, float margin)
		{
			return Mathf.Min(maxA, maxB) - Mathf.Max(minA, minB) > margin;
		}

		/// <summary>
		/// The stretch of a's length that b covers, measured along a's x axis from a's start. a is
		/// centred on its position (as walls and partitions are); b is centred when bCentered, else it
		/// runs lengthB from its position along its own x axis. With snap the result is whole tiles.
		/// </summary>
		public static Overlap FindOverlap(Transform a, float lengthA, Transform b, float lengthB, bool snap, bool bCentered = false)
		{
			var axis = a.right;
			var origin = Vector3.Dot(b.position - a.position, axis);
			var direction = Vector3.Dot(b.right, axis);
			float b0 = origin, b1 = origin + direction * lengthB;
			if (bCentered)
			{
				b0 = origin - direction * lengthB / 2;
				b1 = origin + direction * lengthB / 2;
			}
			var aStart = -lengthA / 2;
			var start = Mathf.Max(aStart, Mathf.Min(b0, b1));
			var end = Mathf.Min(lengthA / 2, Mathf.Max(b0, b1));
			var offset = Mathf.Max(0, start - aStart);
			var length = Mathf.Max(0, end - start);
			if (snap)
			{
				offset = Mathf.Round(offset * Constants.TilesPerMeter) / Constants.TilesPerMeter;
				length = Mathf.Round(length * Constants.TilesPerMeter) / Constants.TilesPerMeter;
			}
			return new Overlap(offset, length);
		}

		/// <summary>
		/// A door is flipped when it faces the other way along its wall (placed from the wall's other
		/// side), so it runs back from its position.
		/// </summary>
		public static bool IsFlipped(ItemController door, WallController wallController)
		{
			var doorTransform = door.RenderedObject.UnityGameObject.transform;
			var wallTransform = wallController.RenderedObject.UnityGameObject.transform;
			return Vector3.Dot(doorTransform.right, wallTransform.right) < 0;
		}

		/// <summary>
		/// The space whose floor area holds the point, or null when the point is outside every room.
		/// </summary>
		public static SpaceController CheckForSpace(Vector3 worldPosition)
		{
			return Application.SystemServices.SystemManager.SpacesManager.Controllers
				.FirstOrDefault(s => Covers(s.RenderedObject, worldPosition));
		}

		/// <summary>
		/// The parent an item dropped at the point belongs to: the highest stackable item under it
		/// (not the item itself or one stacked on it), else the floor of the room it is in, else the
		/// world.
		/// </summary>
		public static BaseController FindNewParent(Object2DController controller, Vector3 worldPosition)
		{
			var system = Application.SystemServices.SystemManager;
			var carried = new List<Object2DController> { controller };
			controller.RecursivelyGetChildren(carried);

			var stack = system.ItemsManager.Controllers
				.Where(i => i.ToolData != null && i.ToolData.Stackable && !carried.Contains(i) && Covers(i.RenderedObject, worldPosition))
				.OrderByDescending(i => i.RenderedObject.BoxCollider.bounds.max.y)
				.FirstOrDefault();
			if (stack != null) { return stack; }

			var space = system.SpacesManager.Controllers.FirstOrDefault(s => s.Floor != null && Covers(s.Floor.RenderedObject, worldPosition));
			if (space != null) { return space.Floor; }

			return system.WorldsManager.WorldController;
		}

		// Whether the object's box covers the point seen from above.
		private static bool Covers(IRenderedObject rendered, Vector3 point)
		{
			var collider = rendered == null ? null : rendered.BoxCollider;
			if (collider == null) { return false; }
			var bounds = collider.bounds;
			return point.x >= bounds.min.x && point.x <= bounds.max.x && point.z >= bounds.min.z && point.z <= bounds.max.z;
		}
		#endregion

		#region Meshes
		public static void AddMesh(GameObject gameObject)
		{
			AddMesh(gameObject, 1f);
		}

		public static void AddMesh(GameObject gameObject, float size)
		{
			AddMesh(gameObject, size, size);
		}

		/// <summary>
		/// A flat quad on the object's ground plane, from its origin to (width, 0, depth), facing up.
		/// </summary>
		public static void AddMesh(GameObject gameObject, float width, float depth)
		{
			var filter = gameObject.GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
			var mesh = new Mesh();
			mesh.vertices = new[] { Vector3.zero, new Vector3(0, 0, depth), new Vector3(width, 0, depth), new Vector3(width, 0, 0) };
			mesh.uv = new[] { Vector2.zero, new Vector2(0, 1), Vector2.one, new Vector2(1, 0) };
			mesh.triangles = new[] { 0, 1, 2, 2, 3, 0 };
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			filter.mesh = mesh;
		}

		/// <summary>
		/// The quad drawn with the named texture from Resources.
		/// </summary>
		public static void AddMesh(GameObject gameObject, float width, float depth, string texture)
		{
			AddMesh(gameObject, width, depth);
			var renderer = gameObject.GetComponent<MeshRenderer>() ?? gameObject.AddComponent<MeshRenderer>();
			if (renderer.material == null) { renderer.material = new Material(Shaders.UnlitTexture); }
			renderer.material.mainTexture = Resources.Load<Texture2D>(texture);
		}

		/// <summary>
		/// An upright quad width wide, centred on the origin, from the ground up to height.
		/// </summary>
		public static Mesh CreateCenteredMesh(float width, float height)
		{
			var half = width / 2;
			var mesh = new Mesh();
			mesh.vertices = new[] { new Vector3(-half, 0, 0), new Vector3(-half, height, 0), new Vector3(half, height, 0), new Vector3(half, 0, 0) };
			mesh.uv = new[] { Vector2.zero, new Vector2(0, 1), Vector2.one, new Vector2(1, 0) };
			mesh.triangles = new[] { 0, 1, 2, 2, 3, 0 };
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}

		/// <summary>
		/// Moves vertices built from x = 0 so that the length is centred on x = 0.
		/// </summary>
		public static List<Vector3> CenterVertices(float length, List<Vector3> vertices)
		{
			return vertices.Select(v => new Vector3(v.x - length / 2, v.y, v.z)).ToList();
		}

		public static Texture2D CreateTexture(File file)
		{
			var texture = new Texture2D(2, 2);
			texture.name = file.Name;
			texture.LoadImage(file.DataBytes);
			return texture;
		}

		/// <summary>
		/// Puts the shader and its parameters on the object's own renderer (children are left alone).
		/// </summary>
		public static void SetShader(GameObject gameObject, Shader shader, Dictionary<string, object> parameters)
		{
			var renderer = gameObject.GetComponent<Renderer>();
			if (renderer == null) { return; }
			foreach (var material in renderer.materials)
			{
				material.shader = shader;
				if (parameters == null) { continue; }
				foreach (var parameter in parameters)
				{
					if (parameter.Value is Color) { material.SetColor(parameter.Key, (Color)parameter.Value); }
					else if (parameter.Value is float) { material.SetFloat(parameter.Key, (float)parameter.Value); }
				}
			}
		}

		/// <summary>
		/// Shows or hides every renderer of the object and its children.
		/// </summary>
		public static void SetVisible(this GameObject gameObject, bool visible)
		{
			foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>(true))
			{
				renderer.enabled = visible;
			}
		}
		#endregion

		#region Rules
		/// <summary>
		/// Gems to finish now: the buckets give the cost at each floor (seconds) and the cost runs
		/// straight between floors; below the first floor it is the first floor's cost, past the last it
		/// grows by FinalRatio a second. Part gems round up; nothing left costs nothing.
		/// </summary>
		public static int GetRushCost(long seconds, RushConfig.CostConfig config)
		{
			if (seconds <= 0 || config == null || config.Buckets == null || config.Buckets.Count == 0) { return 0; }
			var buckets = config.Buckets.OrderBy(b => b.Floor).ToList();
			var last = buckets[buckets.Count - 1];
			double cost = buckets[0].FloorCost;
			if (seconds >= last.Floor)
			{
				// Through decimal the ratio keeps the value the data wrote (0.001, not 0.0010000000475).
				cost = last.FloorCost + (seconds - last.Floor) * (double)(decimal)config.FinalRatio;
			}
			else if (seconds > buckets[0].Floor)
			{
				var upper = buckets.First(b => b.Floor > seconds);
				var lower = buckets[buckets.IndexOf(upper) - 1];
				cost = lower.FloorCost + (upper.FloorCost - lower.FloorCost) * (double)(seconds - lower.Floor) / (upper.Floor - lower.Floor);
			}
			return (int)Math.Ceiling(cost - 1e-9);
		}

		/// <summary>
		/// Only items priced in Standard need the gold; a balance equal to the price is enough.
		/// </summary>
		public static bool SufficientStandard(ArtAssetObject toolData)
		{
			return toolData.Currency != "Standard" || Application.SystemServices.GlobalData.Bank1.Balance >= toolData.Price;
		}

		public static bool SufficientPremium(ArtAssetObject toolData)
		{
			return toolData.Currency != "Premium" || Application.SystemServices.GlobalData.Bank2.Balance >= toolData.Price;
		}

		/// <summary>
		/// Wood is needed whatever the item's currency.
		/// </summary>
		public static bool SufficientWood(ArtAssetObject toolData)
		{
			return Application.SystemServices.GlobalData.Bank3.Balance >= toolData.WoodNeeded;
		}

		/// <summary>
		/// Takes a placed object off the world into storage through its manager.
		/// </summary>
		public static void SendToStorage(Object2DController controller)
		{
			var system = Application.SystemServices.SystemManager;
			if (controller is TextureItemController)
			{
				system.TextureItemManager.PlaceInStorage(controller);
			}
			else
			{
				system.ItemsManager.PlaceInStorage(controller);
			}
		}
		#endregion
	}
}
