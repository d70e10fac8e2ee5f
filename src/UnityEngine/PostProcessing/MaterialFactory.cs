/*
 * Caches one post-processing Material per shader name, building it from Shader.Find on the first
 * request and reusing it afterward; Dispose destroys every cached material and empties the cache,
 * so a later Get creates fresh ones.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // On a cache miss, a missing shader throws instead of caching null, so a later call
            // retries the lookup.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                {
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                // The name keeps only the text after the last slash, e.g. "Hidden/Post FX/Bloom"
                // gives "PostFX - Bloom"; with no slash, LastIndexOf returns -1 and the whole name
                // is kept.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();
            while (enumerator.MoveNext())
            {
                GraphicsUtils.Destroy(enumerator.Current.Value);
            }

            m_Materials.Clear();
        }
    }
}
