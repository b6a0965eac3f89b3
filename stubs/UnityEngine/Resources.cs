// Stand-in for UnityEngine.Resources, TextAsset, AsyncOperation and ResourceRequest: plain, only what the game
// calls. Load(path) reads <Application.dataPath>/Resources/<path>.<any extension> (names match case-insensitively);
// a TextAsset gets the file's bytes and text, and a missing TextAsset loads as null, as in Unity.
// Missing art (Texture2D, Sprite, Material, AudioClip, Mesh, Shader ...) loads as a blank placeholder of the
// asked type, never null. The game's prefabs are engine assets that this repository does not have: a GameObject
// (or a non-generic Load of a path with no file) loads as a blank placeholder object. On such a placeholder, and
// on its clones, a component is created when the game's code first asks for it (GetComponent,
// GetComponentInChildren, GetComponentInParent) and a missing child when it asks Transform.Find; a component
// created so gets its serialized reference fields (public or [SerializeField]) filled before its Awake, as the
// prefab would have wired them: a Component or GameObject field with a blank child placeholder object, four levels
// deep (the component is the concrete type named like the owner but for its role, e.g. TaskCompleteCanvasScript's
// window TaskCompleteWindowScript, HudMainCanvasScript's the HUD's HudWindow; a back-reference to a game component
// of a parent uses that parent's; a base class's field shares the component a subclass's narrower field holds); an
// asset field with a blank asset; an event with an empty event; a list, or an array, empty unless the owner names
// its size in a MAX_ constant (an array of assets, e.g. sprites per style, holds at least four blank ones).
// Instantiate clones such a tree like any other (Object.cs). Loading is synchronous: LoadAsync is done at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            string key = type.FullName + "|" + path;
            if (cache.TryGetValue(key, out Object o) && o != null)
            {
                return o;
            }
            string file = FindFile(path);
            o = file != null ? FromFile(file, type) : Blank(type, Path.GetFileName(path));
            if (o != null)
            {
                cache[key] = o;
            }
            return o;
        }

        // Every asset in the folder and its subfolders (or the one file at path), in name order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = FindDir(path);
            if (dir == null)
            {
                return FindFile(path) != null ? new[] { Load<T>(path) } : new T[0];
            }
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => FromFile(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { asset = Load(path, typeof(T)) };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        internal static void Clear()
        {
            cache.Clear();
        }

        static string FindDir(string path)
        {
            string d = Path.Combine(Application.dataPath, "Resources");
            foreach (string part in path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Directory.Exists(d))
                {
                    return null;
                }
                d = Directory.GetDirectories(d).FirstOrDefault(x => string.Equals(Path.GetFileName(x), part, StringComparison.OrdinalIgnoreCase));
                if (d == null)
                {
                    return null;
                }
            }
            return Directory.Exists(d) ? d : null;
        }

        static string FindFile(string path)
        {
            string dir = FindDir(Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            return dir == null ? null : Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }

        static Object FromFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(Object))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                type = ext is ".png" or ".jpg" or ".jpeg" or ".tga" or ".psd" ? typeof(Texture2D)
                    : ext is ".wav" or ".mp3" or ".ogg" or ".aif" ? typeof(AudioClip)
                    : ext == ".prefab" ? typeof(GameObject) : typeof(TextAsset);
            }
            return type == typeof(TextAsset) ? new TextAsset(File.ReadAllBytes(file)) { name = name } : Blank(type, name);
        }

        static Object Blank(Type type, string name)
        {
            if (type == typeof(TextAsset))
            {
                return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(name, false, true) { placeholder = true };
                return type == typeof(Object) || type == typeof(GameObject) ? g : g.Get(type, 0, false, true);
            }
            Object o;
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                o = new Texture2D(2, 2);
            }
            else if (type == typeof(Sprite))
            {
                o = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(Material))
            {
                o = new Material(Shader.Find("Standard"));
            }
            else if (type == typeof(Shader))
            {
                return Shader.Find(name);
            }
            else if (type == typeof(AudioClip))
            {
                o = AudioClip.Create(name, 0, 1, 44100, false);
            }
            else if (!type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            else
            {
                return null;
            }
            o.name = name;
            return o;
        }

        // Fills a placeholder's new component: serialized fields (for the engine's own components, also the
        // auto-properties) of a Component or GameObject type get blank children; arrays and lists start empty.
        internal static void Fill(Component c)
        {
            GameObject g = c.gameObject;
            var wired = new List<(Type Owner, Type Field, Component Value)>();
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine.assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.GetValue(c) != null
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField)) || engine && f.Name.StartsWith("<")))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                    {
                        // Empty, but parts a prefab lays out to the owner's MAX_ constant for the field (MAX_BUTTONS:
                        // IAPButtons) are that many blank children.
                        Type e = ft.GetElementType();
                        // An array of art (a card's sprites per style, picked by index) holds ArtSet blank assets.
                        bool art = typeof(Object).IsAssignableFrom(e) && !typeof(Component).IsAssignableFrom(e) && e != typeof(GameObject);
                        int n = art ? Math.Max(Size(t, f.Name), ArtSet)
                            : g.depth < 4 && (e == typeof(GameObject) || GameObject.Concrete(e) != null) ? Size(t, f.Name) : 0;
                        Array a = Array.CreateInstance(e, n);
                        for (int i = 0; i < n; i++)
                        {
                            if (art)
                            {
                                a.SetValue(Blank(e, f.Name + i), i);
                                continue;
                            }
                            GameObject k = BlankChild(g, f.Name + i);
                            a.SetValue(e == typeof(GameObject) ? k : k.Get(GameObject.Concrete(e), 0, false, true), i);
                        }
                        f.SetValue(c, a);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || !ft.IsAbstract && IsEvent(ft))
                    {
                        // Lists start empty; an event (a toggle's OnStateChange) is an empty event, as the engine reads one.
                        f.SetValue(c, Activator.CreateInstance(ft));
                    }
                    else if (wired.Any(w => w.Owner != t && w.Field != ft && ft.IsAssignableFrom(w.Field)))
                    {
                        // A base class's field (a canvas's Window) holds the component a subclass's field of a narrower
                        // type already has; fields of the same type (two Texts) are separate parts of the prefab.
                        f.SetValue(c, wired.First(w => w.Owner != t && w.Field != ft && ft.IsAssignableFrom(w.Field)).Value);
                    }
                    else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly != Engine.assembly && Ancestor(g, ft) != null)
                    {
                        // A reference back to a game component of a parent in the prefab (a window's canvas).
                        f.SetValue(c, Ancestor(g, ft));
                    }
                    else if (g.depth < 4 && (ft == typeof(GameObject) || GameObject.Concrete(ft) != null))
                    {
                        // A shared part the owner reads as a subclass (AddAdventurerWindowScript on a hire canvas) sits
                        // on the owner's own object, where that part looks its canvas up.
                        Type w = ft == typeof(GameObject) ? null : Wired(ft, c.GetType());
                        GameObject k = w != null && Shared(ft, c.GetType()) == w ? g
                            : BlankChild(g, f.Name.StartsWith("<") ? f.Name.Substring(1, f.Name.IndexOf('>') - 1) : f.Name);
                        f.SetValue(c, ft == typeof(GameObject) ? k : k.Get(w, 0, false, true));
                        if (ft != typeof(GameObject))
                        {
                            wired.Add((t, ft, (Component)f.GetValue(c)));
                        }
                    }
                    else if (typeof(Object).IsAssignableFrom(ft) && !typeof(Component).IsAssignableFrom(ft) && ft != typeof(GameObject))
                    {
                        // An asset the prefab refers to (clip, sprite, material ...): missing art, a blank placeholder.
                        f.SetValue(c, Blank(ft, f.Name));
                    }
                }
            }
        }

        // The component a prefab wires into a field of this type on its owner: the concrete subclass named as the
        // owner is, but for its role (TaskCompleteCanvasScript's window: TaskCompleteWindowScript), else the
        // field's own type; else the subclass the owner's own code reads that part as, in a property with no setter
        // (HireKnightCanvasScript's AddAdventurerWindow: Window as AddAdventurerWindowScript), never a part of
        // another canvas that others set (RedeemQuestCanvasScript's QuestWindow).
        static Type Wired(Type fieldType, Type owner)
        {
            return Role(fieldType, owner) ?? Shared(fieldType, owner) ?? GameObject.Concrete(fieldType);
        }

        static Type Role(Type fieldType, Type owner)
        {
            string stem = Stem(owner.Name);
            // The main HUD's window is the HUD's own HudWindow, named for the HUD alone.
            return fieldType.Assembly.GetTypes().Where(t => fieldType.IsAssignableFrom(t) && GameObject.Creatable(t)
                && (Stem(t.Name) == stem || stem == "HudMain" && t.Name == "HudWindow"))
                .OrderBy(t => t.FullName).FirstOrDefault();
        }

        static Type Shared(Type fieldType, Type owner)
        {
            return fieldType.Assembly == Engine.assembly || Role(fieldType, owner) != null ? null : owner.GetProperties()
                .Where(p => !p.CanWrite).Select(p => p.PropertyType).FirstOrDefault(t => t != fieldType && fieldType.IsAssignableFrom(t) && GameObject.Creatable(t));
        }

        static bool IsEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t == typeof(Events.UnityEvent) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>))
                {
                    return true;
                }
            }
            return false;
        }

        // Blank art a placeholder's asset array holds: the prefab's count is unknown, a few cover the styles read.
        const int ArtSet = 4;

        static int Size(Type owner, string field)
        {
            FieldInfo max = owner.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.IsLiteral
                && m.FieldType == typeof(int) && m.Name.StartsWith("MAX_") && field.ToUpperInvariant().EndsWith(m.Name.Substring(4).Replace("_", "")));
            return max == null ? 0 : (int)max.GetRawConstantValue();
        }

        static Component Ancestor(GameObject g, Type type)
        {
            for (Transform p = g.transform.parent; p != null; p = p.parent)
            {
                Component found = p.gameObject.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static string Stem(string name)
        {
            return System.Text.RegularExpressions.Regex.Replace(name, "(Canvas|Window|Panel)?Script$", "");
        }

        internal static GameObject BlankChild(GameObject parent, string name)
        {
            var k = new GameObject(name, parent.live, true) { placeholder = true, depth = parent.depth + 1 };
            k.transform.SetParent(parent.transform, false);
            return k;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public byte[] bytes { get { return data; } }

        // UTF-8, a byte order mark dropped.
        public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }

        public override string ToString()
        {
            return text;
        }
    }

    // Loads are synchronous, so an operation is done when it is handed out.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
