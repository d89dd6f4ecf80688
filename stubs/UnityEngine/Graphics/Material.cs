// Stands in for the Unity engine: Material, a shader and a dictionary of property values.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps property values in a dictionary by name without checking them against the shader, so
    /// any value set reads back; only HasProperty asks the shader.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> values;

        public Material(Shader shader)
        {
            this.shader = shader;
            values = new Dictionary<string, object>();
            name = shader != null ? shader.name : string.Empty;
        }

        // A copy: the same shader and its own copy of the property values.
        public Material(Material source)
        {
            shader = source.shader;
            values = new Dictionary<string, object>(source.values);
            name = source.name;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get
            {
                object value;
                return values.TryGetValue("_MainTex", out value) ? value as Texture : null;
            }
            set { values["_MainTex"] = value; }
        }

        public bool HasProperty(string name)
        {
            return shader != null && shader.Defines(name);
        }

        public void SetFloat(string name, float value)
        {
            values[name] = value;
        }

        public float GetFloat(string name)
        {
            object value;
            return values.TryGetValue(name, out value) && value is float ? (float)value : 0f;
        }

        public void SetColor(string name, Color value)
        {
            values[name] = value;
        }

        public Color GetColor(string name)
        {
            object value;
            return values.TryGetValue(name, out value) && value is Color ? (Color)value : default(Color);
        }
    }
}
