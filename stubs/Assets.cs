// Stands in for Unity's assets and plain components: Resources, Sprite, Texture2D, Canvas, CanvasRenderer, audio, ParticleSystem, Animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // Loads from the Resources folder beside the program: .png as Texture2D or Sprite, .wav as AudioClip, .json as a ScriptableObject.
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        static Object Load(string path, Type type)
        {
            if (_loaded.TryGetValue((path, type), out Object asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".png") && type.IsAssignableFrom(typeof(Texture2D)))
            {
                asset = new Texture2D(file + ".png");
            }
            else if (File.Exists(file + ".png") && type == typeof(Sprite))
            {
                asset = Sprite.Create(Load<Texture2D>(path), default, default);
            }
            else if (File.Exists(file + ".wav") && type.IsAssignableFrom(typeof(AudioClip)))
            {
                asset = new AudioClip { name = Path.GetFileName(path) };
            }
            else if (File.Exists(file + ".json") && typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = ReadAsset(file + ".json", type);
            }
            return _loaded[(path, type)] = asset;
        }

        // Serialized fields are set by name: enums by name, assets by their resource path.
        static Object ReadAsset(string file, Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            using JsonDocument json = JsonDocument.Parse(File.ReadAllText(file));
            foreach (JsonProperty property in json.RootElement.EnumerateObject())
            {
                FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField)))) field.SetValue(asset, Value(property.Value, field.FieldType));
            }
            return asset;
        }

        static object Value(JsonElement json, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, json.GetString());
            if (typeof(Object).IsAssignableFrom(type)) return Load(json.GetString(), type);
            if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(List<>)) return json.Deserialize(type);
            var list = (IList)Activator.CreateInstance(type);
            foreach (JsonElement item in json.EnumerateArray()) list.Add(Value(item, type.GetGenericArguments()[0]));
            return list;
        }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        /// <summary>
        /// Only the size is kept in this stub; Unity's constructor also allocates the texture's
        /// pixels.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // The size is read from the PNG header.
        internal Texture2D(string pngFile)
        {
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(pngFile)) stream.ReadExactly(header);
            width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
            height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            name = Path.GetFileNameWithoutExtension(pngFile);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        // Named after its texture, so that the screen can tell sprites apart.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;

        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
    }

    public class CanvasRenderer : Component { }

    public class AudioClip : Object { }

    // Nothing can be heard here: a source keeps its clip, and playing it prints the clip's name.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            if (clip != null) Console.WriteLine("play " + clip.name);
        }
    }

    public sealed class AudioSettings { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets a flag in this stub; Unity's Play also starts emitting particles.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Animation : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        /// <summary>
        /// This stub only records the value and always returns true. Unity's SetFloat changes the
        /// exposed mixer parameter and returns false when no exposed parameter has that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            _parameters[name] = value;
            return true;
        }
    }
}
