// Stand-in for the Unity engine (UnityEngine): assets the scripts hold (sprites, sounds, materials).
// Plain placeholders that keep what is set on them; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Color color = Color.white;
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
    }
}
