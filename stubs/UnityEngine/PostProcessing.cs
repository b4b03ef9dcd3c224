// Stand-in for the Unity engine's post-processing API: a volume whose profile holds effect settings.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }

    public class PostProcessProfile
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (var setting in settings)
            {
                if (setting is T found)
                {
                    outSetting = found;
                    return true;
                }
            }
            outSetting = null;
            return false;
        }

        /// <summary>
        /// Adding a type already in the profile just adds another entry here; the real profile
        /// throws instead.
        /// </summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            var setting = new T();
            settings.Add(setting);
            return setting;
        }
    }

    public abstract class PostProcessEffectSettings
    {
        public bool active = true;
    }

    public class FloatParameter
    {
        public float value;
    }

    public class AmbientOcclusion : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public class ChromaticAberration : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }
}
