/*
 * On `Awake`, switches to the last entry of `Screen.resolutions` in fullscreen and sets
 * `vSyncCount` to 0, which turns vertical sync off.
 */
using UnityEngine;

namespace BeastBreaker.Expedition
{
    public class ResolutionHack : MonoBehaviour
    {
        private void Awake()
        {
            var resolution = Screen.resolutions[Screen.resolutions.Length - 1];

            Screen.SetResolution(resolution.width, resolution.height, true);
            QualitySettings.vSyncCount = 0;
        }
    }
}
