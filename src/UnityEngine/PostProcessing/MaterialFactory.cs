/*
 * Caches one material per shader name, built on first request, and destroys all of them on
 * Dispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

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

            // A repeat request for the same shader name returns the same material object.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);
                if (shader == null)
                {
                    // An unknown shader name throws ArgumentException and nothing is cached.
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                // The name uses the text after the last '/': "Hidden/Bloom" becomes "PostFX -
                // Bloom"; DontSave keeps the material from being saved with the scene.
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
            foreach (var material in m_Materials)
            {
                GraphicsUtils.Destroy(material.Value);
            }

            // Clearing the cache lets a later Get build fresh materials after Dispose.
            m_Materials.Clear();
        }
    }
}
