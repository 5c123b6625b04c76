/*
 * Provides an on-screen "Test Setup" button. Pressing it starts a new game, adds the configured
 * companions and equipment, builds expedition data for the configured beast and level, and passes
 * it straight to the region controller before removing itself. If the scene receives real data
 * instead, the component just removes itself.
 */
using BeastBreaker.Data.Equipment;
using RSG;
using UnityEngine;

namespace BeastBreaker.Expedition
{
    public class TestSetup : MonoBehaviour, ISceneDataReceiver
    {
        [SerializeField] private RegionViewController regionViewController = null;
        [SerializeField] private Data.CompanionData[] companions = null;
        [SerializeField] private int beastLevel = 1;
        [SerializeField] private Data.Equipment.Equipment[] equipment = null;
        [SerializeField] private Data.BeastIdentity beastIdentity = null;

        private void OnGUI()
        {
            // The button is 300 by 150 pixels, centred horizontally with its top 200 pixels above
            // the bottom edge. On a 1920-wide screen it starts at x 810.
            if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height - 200, 300, 150), "Test Setup"))
            {
                Execute();
            }            
        }

        private void Execute()
        {
            GlobalGameData.I.NewGame();
            GlobalGameData.I.avatarData.selectedCompanions.AddRange(companions);
            
            foreach (var equipment in equipment)
            {
                GlobalGameData.I.avatarData.equipment.Equip(equipment);
            }

            var data = new ExpeditionData
            {
                beast = new Data.BeastData(beastIdentity, beastLevel)
            };

            var sceneData = new SceneData(data);
            regionViewController.OnReceivedData(sceneData);
            // Destroys only this component, so the button disappears and the setup can't run
            // twice.
            Destroy(this);
        }

        public void OnReceivedData(SceneData data)
        {
            Destroy(this);
        }
    }
}
