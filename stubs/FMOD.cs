// Stands in for FMOD Studio's Unity integration (FMODUnity.RuntimeManager, FMOD.Studio): nothing can be heard here, so events and volumes are printed.
using System;
using System.Collections.Generic;
using FMOD.Studio;

namespace FMOD.Studio
{
    public class VCA
    {
        readonly string _path;
        float _volume = 1;

        internal VCA(string path) => _path = path;

        public void setVolume(float volume)
        {
            _volume = volume;
            Console.WriteLine("volume " + _path + " " + volume);
        }

        public void getVolume(out float volume) => volume = _volume;
    }

    public class EventInstance
    {
        readonly string _path;

        internal EventInstance(string path) => _path = path;

        public void start() => Console.WriteLine("start " + _path);
    }
}

namespace FMODUnity
{
    public static class RuntimeManager
    {
        static readonly Dictionary<string, VCA> _vcas = new Dictionary<string, VCA>();

        public static void PlayOneShot(string eventPath) => Console.WriteLine("play " + eventPath);

        /// <summary>
        /// Any path gives a VCA here, made once and kept per path, whereas FMOD's RuntimeManager
        /// throws for a path its banks lack.
        /// </summary>
        public static VCA GetVCA(string path) => _vcas.TryGetValue(path, out VCA vca) ? vca : _vcas[path] = new VCA(path);

        public static EventInstance CreateInstance(string eventPath) => new EventInstance(eventPath);
    }
}
