/*
 * Toggles an in-game debug panel with the back-quote key. The first press instantiates the view
 * controller prefab as a child of this object and hands it four tools. The next press destroys the
 * panel and clears the reference, so a later press builds a fresh one.
 */
using BeastBreaker.Data;
using BeastBreaker.DebugTools.Tools;
using BeastBreaker.Expedition;
using BeastBreaker.Shared;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace BeastBreaker.DebugTools
{
    public class ExpeditionDebugTools : MonoBehaviour
    {
        [SerializeField]
        private DebugToolViewController viewControllerPrefab;
        private DebugToolViewController viewController;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.BackQuote))
            {
                if (viewController == null)
                {
                    viewController = Instantiate(viewControllerPrefab, transform, false);
                    // Each tool is given the new view controller so its popups open on this panel,
                    // and the tools are rebuilt every time the panel is opened.
                    DebugTool[] tools =
                    {
                        new SetMaterials(viewController),
                        new RevealMap(viewController),
                        new SwitchCompanion(viewController),
                        new ReactivateCompanion(viewController)
                    };

                    viewController.Initialize(tools);
                }
                else
                {
                    Destroy(viewController.gameObject);
                    viewController = null;
                }
            }
        }
    }
}
