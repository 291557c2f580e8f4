// Stand-in for the Unity engine's rendering, animation and sound components: they keep the values
// the scripts set and draw nothing; a sound prints a line. Also the post-processing package's
// GraphicsUtils and the UnityEngine.Rendering namespace.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0, DontSave = 52
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        internal static readonly List<string> properties = new List<string>();

        // Not Unity API: the host registers the shaders the build holds.
        public static void Register(string name)
        {
            shaders[name] = new Shader { name = name };
        }

        public static Shader Find(string name)
        {
            return shaders.TryGetValue(name, out var s) ? s : null;
        }

        public static int PropertyToID(string name)
        {
            if (!properties.Contains(name))
            {
                properties.Add(name);
            }
            return properties.IndexOf(name);
        }
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
        }

        public void SetFloat(int id, float value)
        {
            floats[id] = value;
        }

        public float GetFloat(int id)
        {
            return floats.TryGetValue(id, out var v) ? v : 0;
        }

        // Not Unity API: the floats set, by property name, for the host's print.
        public IEnumerable<string> Floats()
        {
            foreach (var f in floats)
            {
                yield return Shader.properties[f.Key] + "=" + f.Value.ToString("F3");
            }
        }
    }

    public class Sprite : Object
    {
        // A blank placeholder: 100 x 100 pixels at 100 pixels a unit.
        public Rect rect = new Rect(0, 0, 100, 100);

        public Bounds bounds
        {
            get { return new Bounds { size = new Vector3(rect.width / 100, rect.height / 100, 0) }; }
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool own;

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!own && sharedMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    own = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                own = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }
    }

    public class Animation : Behaviour
    {
        public int plays;

        public bool Play()
        {
            plays++;
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
            Console.WriteLine("[sound] " + name);
        }
    }

    namespace PostProcessing
    {
        public static class GraphicsUtils
        {
            public static void Destroy(Object obj)
            {
                Object.Destroy(obj);
            }
        }
    }

    namespace Rendering
    {
        // The namespace MaterialFactory imports; the scripts use none of its types.
        internal static class Namespace
        {
        }
    }
}
