/*
 * Helpers that create scene contents in code. Obj and Ui make GameObjects, and the extensions Add,
 * Show, Box, Box2D and Scale attach components, coloured materials, colliders and a scale. Image,
 * Text, Button, Sprite and Sound build UI pieces and blank assets. Each helper returns its result,
 * and Scale hands back the same GameObject, so builders chain calls such as
 * Obj(...).Scale(...).Box().
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    // Short ways to put together what a Unity scene holds. Art and sounds are blank placeholders.
    static class Make
    {
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
        {
            var g = new GameObject(name);
            // The parent is set first and the position is set in world space afterwards, so the
            // object lands at (x, y, z) whatever the parent's transform; only its scale is then
            // relative to the parent.
            if (parent != null) g.transform.parent = parent;
            g.transform.position = new Vector3(x, y, z);
            return g;
        }

        public static T Add<T>(this GameObject g) where T : Component => g.AddComponent<T>();

        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            var g = new GameObject(name);
            // Adding RectTransform replaces the plain Transform, which Unity's UI components need.
            g.AddComponent<RectTransform>();
            if (parent != null) g.transform.parent = parent;
            g.SetActive(active);
            return g;
        }

        public static Image Image(string name, Transform parent, Color? color = null)
        {
            var image = Ui(name, parent).Add<Image>();
            // No colour given means white.
            image.color = color ?? Color.white;
            image.sprite = Sprite(name);
            return image;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var t = Ui(name, parent).Add<Text>();
            t.text = text;
            return t;
        }

        // A button with its image, the menu's click sound and its listeners, wired as the scene wires them.
        public static Button Button(string name, Transform parent, params UnityAction[] onClick)
        {
            var image = Image(name, parent);
            var button = image.gameObject.Add<Button>();
            var sound = image.gameObject.Add<UISound>();
            // The click sound is added before the given calls, and UnityEvent runs listeners in
            // the order they were added.
            button.onClick.AddListener(() => sound.PlaySound("menu-click"));
            foreach (var call in onClick) button.onClick.AddListener(call);
            return button;
        }

        public static Sprite Sprite(string name)
        {
            var sprite = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        // A silent clip of the given length.
        public static AudioItem Sound(string name, float seconds = 1f) =>
            new AudioItem { name = name, clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false) };

        public static AudioItem[] Sounds(params string[] names) => names.Select(n => Sound(n)).ToArray();

        public static T Show<T>(this GameObject g, Color color) where T : Renderer
        {
            var r = g.Add<T>();
            // A new material per call, named after the object, so the colour set here belongs to
            // this renderer alone.
            r.sharedMaterial = new Material { color = color, name = g.name };
            return r;
        }

        public static BoxCollider Box(this GameObject g, bool trigger = false)
        {
            var box = g.Add<BoxCollider>();
            box.isTrigger = trigger;
            return box;
        }

        public static BoxCollider2D Box2D(this GameObject g, bool trigger = false)
        {
            var box = g.Add<BoxCollider2D>();
            box.isTrigger = trigger;
            return box;
        }

        public static GameObject Scale(this GameObject g, float x, float y, float z = 1)
        {
            // z defaults to 1, so 2D callers leave the depth scale alone.
            g.transform.localScale = new Vector3(x, y, z);
            return g;
        }

        // A prefab: an asset outside the scene that the scripts clone.
        public static GameObject Prefab(GameObject g) => Engine.Asset(g);
    }
}
