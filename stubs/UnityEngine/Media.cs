// Stand-in for the Unity engine: the components that would draw or play. Nothing is drawn or heard;
// each records what it was asked so that the start can show it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        /// <summary>The last clip played, for the start's show.</summary>
        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }

    public class Animator : Behaviour
    {
        /// <summary>Parameters as last set; a trigger is recorded as "set".</summary>
        [System.NonSerialized] public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => parameters[name] = "set";
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class Animation : Behaviour
    {
        public int timesPlayed;

        public bool Play()
        {
            timesPlayed++;
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public int timesPlayed;

        public void Play() => timesPlayed++;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>A shader the start registered with Resources, or null.</summary>
        public static Shader Find(string name) => Resources.All<Shader>().FirstOrDefault(s => s.name == name);

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
                ids[name] = id = ids.Count + 1;
            return id;
        }

        internal static string NameOf(int id) => ids.FirstOrDefault(p => p.Value == id).Key;
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name;
        }

        public Material(Material source) : this(source.shader)
        {
            name = source.name;
            color = source.color;
            foreach (var f in source.floats)
                floats[f.Key] = f.Value;
        }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;

        /// <summary>The floats set, by property name.</summary>
        public IEnumerable<KeyValuePair<string, float>> Floats => floats.Select(f => new KeyValuePair<string, float>(Shader.NameOf(f.Key), f.Value));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool instanced;

        /// <summary>Reading it gives this renderer its own copy of the shared material, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!instanced && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }
    }
}
