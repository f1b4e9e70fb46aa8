/*
 * An asset grouping skybox, ambient light and fog settings. Its fields match the properties of
 * Unity's RenderSettings.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Cybevex.Clicker {
    [CreateAssetMenu(menuName = "Clicker/Lighting")]
    public class LightingSpec : ScriptableObject {
        public Material skybox;

        public AmbientMode ambientMode;
        public Color ambientEquatorColor;
        public Color ambientGroundColor;
        public Color ambientSkyColor;

        public bool fog;
        public FogMode fogMode;
        public Color fogColor;
        /// <summary>
        /// In Unity, density affects the exponential fog modes, while the start and end distances
        /// affect linear fog.
        /// </summary>
        public float fogDensity;
        public float fogStartDistance;
        public float fogEndDistance;
    }
}
