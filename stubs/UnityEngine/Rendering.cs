// Stand-in for Unity's engine: renderers, materials, textures, sprites, fonts and TextMesh (values kept, nothing drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (KeyValuePair<string, Color> pair in source.colors)
                colors[pair.Key] = pair.Value;
        }

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color")
                color = value;
            else
                colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            if (propertyName == "_Color")
                return color;
            Color value;
            return colors.TryGetValue(propertyName, out value) ? value : Color.white;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        private Material[] materialList;

        // No per-renderer instancing: material and sharedMaterial are the same object.
        public Material material
        {
            get
            {
                if (materialList == null || materialList.Length == 0)
                    materialList = new Material[] { new Material() };
                return materialList[0];
            }
            set
            {
                // A new array each time, so a clone sharing the old one is not changed.
                Material[] list = materialList == null || materialList.Length == 0 ? new Material[1] : (Material[])materialList.Clone();
                list[0] = value;
                materialList = list;
            }
        }

        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }

        public Material[] materials
        {
            get
            {
                if (materialList == null || materialList.Length == 0)
                    materialList = new Material[] { new Material() };
                // Only the array is copied; the materials in it are the ones in use, unlike Unity,
                // whose materials getter hands back instances made for this renderer.
                return (Material[])materialList.Clone();
            }
            set { materialList = value == null ? null : (Material[])value.Clone(); }
        }

        public bool isVisible
        {
            // Being enabled on an active object is enough here; Unity's isVisible also needs some
            // camera to render the renderer.
            get { return enabled && gameObject.activeInHierarchy; }
        }

        // A TextMesh is (longest line) x characterSize wide and (line count) x characterSize high;
        // anything else has no size. Centred on the transform, rotation ignored.
        public Bounds bounds
        {
            get
            {
                Vector3 size = Vector3.zero;
                TextMesh textMesh = GetComponent<TextMesh>();
                if (textMesh != null && !string.IsNullOrEmpty(textMesh.text))
                {
                    string[] lines = textMesh.text.Split('\n');
                    int longest = 0;
                    foreach (string line in lines)
                        longest = Math.Max(longest, line.Length);
                    Vector3 scale = transform.lossyScale;
                    size = new Vector3(
                        longest * textMesh.characterSize * Mathf.Abs(scale.x),
                        lines.Length * textMesh.characterSize * Mathf.Abs(scale.y),
                        0f);
                }
                return new Bounds(transform.position, size);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1f;
        public Font font;
        public Color color = Color.white;
    }
}
