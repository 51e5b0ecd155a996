// Stand-in for Unity's UnityEngine.Audio: a mixer that stores its exposed parameters and answers
// groups by path. Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        private readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

        // Stores the value; the host sets the asset's exposed parameters the same way.
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        // False for a parameter never set, as for one the mixer does not expose.
        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }

        // The mixer's groups are not modelled: a path answers one group carrying that name.
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            AudioMixerGroup group;
            if (!groups.TryGetValue(subPath, out group))
            {
                group = new AudioMixerGroup();
                group.name = subPath;
                groups[subPath] = group;
            }
            return new AudioMixerGroup[] { group };
        }
    }
}
