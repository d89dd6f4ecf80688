// Stands in for the Unity engine: Shader, a name and the set of property names it defines.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        private static readonly string[] plainProperties = { "_Color", "_MainTex" };

        // A TextMesh Pro SDF shader has the face and the underlay properties.
        private static readonly string[] sdfProperties =
        {
            "_FaceColor", "_MainTex", "_UnderlayColor", "_UnderlayOffsetX", "_UnderlayOffsetY",
            "_UnderlayDilate", "_UnderlaySoftness"
        };

        private readonly HashSet<string> properties;

        private Shader(string shaderName)
        {
            name = shaderName;
            properties = new HashSet<string>(
                shaderName.StartsWith("TextMeshPro/Distance Field") ? sdfProperties : plainProperties);
        }

        // Returns the shader of that name, the same object for the same name.
        public static Shader Find(string name)
        {
            lock (found)
            {
                Shader shader;
                if (!found.TryGetValue(name, out shader))
                {
                    shader = new Shader(name);
                    found.Add(name, shader);
                }
                return shader;
            }
        }

        internal bool Defines(string propertyName)
        {
            return properties.Contains(propertyName);
        }
    }
}
