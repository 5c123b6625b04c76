// The Expedition scene as Unity would load it: every object that the classes' serialized fields
// point at, blank sprites for art, prefabs kept under an inactive holder (they only get copied).
// Private [SerializeField] fields are set as Unity's serializer would, by reflection.
using System.Collections.Generic;
using System.Reflection;
using BeastBreaker.Beasts;
using BeastBreaker.Companions;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.DebugTools;
using BeastBreaker.Expedition;
using BeastBreaker.RegionObjects;
using BeastBreaker.Resources;
using BeastBreaker.UI;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BeastBreaker.Example
{
    /// <summary>
    /// Builds the Expedition scene in code under one root that stays inactive while every component
    /// is added and wired. It is switched on only at the end of Build, so no behaviour under it is
    /// enabled before its references are set.
    /// </summary>
    static class ExpeditionScene
    {
        /// <summary>
        /// Parent of every template object. It is set inactive as soon as it exists, so nothing
        /// built under it is ever enabled here; templates are only referenced by pools,
        /// Addressables registrations and the debug tools.
        /// </summary>
        static Transform prefabs;

        /// <summary>
        /// Build must create the holder before any helper that parents to prefabs runs, and it must
        /// activate the scene root last.
        /// </summary>
        public static void Build()
        {
            SceneManager.LoadScene("Expedition");
            prefabs = Make("Prefabs", null).transform;
            // This is deactivated before anything is added, so components later added to templates
            // never receive their enable messages.
            prefabs.gameObject.SetActive(false);
            var scene = Make("Expedition", null);
            // The root stays inactive until the last line of Build, so every MonoBehaviour added
            // below gets all its fields before it is enabled.
            scene.SetActive(false);
            var root = scene.transform;

            var camera = Add<Camera>("Main Camera", root);
            camera.orthographicSize = 300;
            camera.transform.localPosition = new Vector3(0, 0, -10);
            // The shaker sits on the camera object itself and is handed to WorldCamera directly
            // rather than looked up.
            camera.gameObject.AddComponent<WorldCamera>().shaker = camera.gameObject.AddComponent<CameraShaker>();
            Add<VoInput>("Input", root);
            Add<ResolutionHack>("Resolution Hack", root);

            // One option template serves all three choice views built below: the region choice and
            // the debug tool list and popup.
            var option = Add<RegionChoiceOptionView>("Option", prefabs);
            option.button = option.gameObject.AddComponent<Button>();
            option.textField = Text("Label", option.transform);

            var region = Add<RegionViewController>("Region", root);
            region.regionCamera = camera;
            region.statTracker = Add<TrackingStatTracker>("Stat Tracker", root);
            region.view = Add<RegionView>("Map", region.transform);
            // Cells are copied from a template under prefabs into the map's own transform.
            region.view.cellPool = Pool(CellPrefab(), region.view.transform);
            region.view.stampInfo = new StampInfo();
            region.avatar = Make("Avatar", region.view.transform).transform;
            // Generator also hands out the Lure template through the out variable, because
            // CompanionData needs it for the Perfumer. It must therefore run before the TestSetup
            // fields are set.
            region.generator = Generator(root, out var lure);

            var ui = Make("Canvas", root).transform;
            region.statsView = StatsView(ui);
            region.bonusView = Add<CrystalBonusView>("Crystal Bonuses", ui);
            region.bonusView.textPool = Pool(Text("Bonus", prefabs).gameObject, region.bonusView.transform);
            region.beastStatsView = Add<BeastStatsView>("Beast Stats", ui);
            // The five text fields below all share the name "Beast"; they are told apart only by
            // the references set here.
            region.beastStatsView.nameField = Text("Beast", region.beastStatsView.transform);
            region.beastStatsView.statsField = Text("Beast", region.beastStatsView.transform);
            region.beastStatsView.elementField = Text("Beast", region.beastStatsView.transform);
            region.beastStatsView.modifierFields = new[] { Text("Beast", region.beastStatsView.transform), Text("Beast", region.beastStatsView.transform) };
            region.companions = Companions(ui, region);
            // The view starts active under the still-inactive root. It is switched off after the
            // controller is attached, so it stays hidden when the root comes on.
            var choice = ChoiceView("Choice", ui, option.gameObject);
            region.choice = choice.gameObject.AddComponent<RegionChoiceViewController>();
            region.choice.view = choice;
            choice.gameObject.SetActive(false);
            region.gameOver = Add<FightOverViewController>("Game Over", ui);
            // The panel is a child of the controller's object and is hidden at once, so only the
            // panel and not the controller is off when the scene starts.
            region.gameOver.panel = Make("Game Over Panel", region.gameOver.transform);
            region.gameOver.messageField = Text("Game Over", region.gameOver.panel.transform);
            region.gameOver.panel.SetActive(false);
            var stamps = Add<VoStampManager>("Stamps", ui);
            stamps.stampPool = Pool(Text("Stamp", prefabs).gameObject, stamps.transform);

            // These TestSetup fields are filled by reflection through Set, the way serialized
            // private fields would be.
            var setup = Add<TestSetup>("Test Setup", root);
            Set(setup, "regionViewController", region);
            Set(setup, "companions", CompanionData(lure));
            Set(setup, "beastLevel", 1);
            Set(setup, "equipment", new[] { Asset<Equipment>("Iron Sword"), Asset<Equipment>("Leather Armour") });
            // The identity's display name, element, strength, defense and aggro are set on the
            // asset before it is handed to TestSetup.
            var beast = Asset<BeastIdentity>("Crystal Wyrm");
            (beast.displayName, beast.element, beast.strength, beast.defense, beast.aggro) = ("Crystal Wyrm", "Earth", 5, 3, 2);
            Set(setup, "beastIdentity", beast);

            // The debug panel is a template under the inactive holder, so its OnEnable
            // subscriptions do not run here. It is handed on whole as viewControllerPrefab.
            var debugPanel = Add<DebugToolViewController>("Debug Panel", prefabs);
            debugPanel.toolList = ChoiceView("Debug Tools", debugPanel.transform, option.gameObject);
            // The popup is hidden from the start; ShowChoicePopup turns it on when needed.
            debugPanel.choicePopup = ChoiceView("Popup", debugPanel.transform, option.gameObject);
            debugPanel.choicePopup.gameObject.SetActive(false);
            debugPanel.valuePopup = Make("Value Popup", debugPanel.transform);
            debugPanel.valueField = Add<TMP_InputField>("Value", debugPanel.valuePopup.transform);
            debugPanel.confirmButton = Button("Apply", debugPanel.valuePopup.transform);
            // The value popup is hidden from the start; ShowValuePopup turns it on and clears its
            // field.
            debugPanel.valuePopup.SetActive(false);
            Set(Add<ExpeditionDebugTools>("Debug", root), "viewControllerPrefab", debugPanel);

            // Activating the root is the step that enables everything built under it that was not
            // switched off on its own.
            scene.SetActive(true);
        }

        /// <summary>
        /// Builds one template per kind of region object, records their spacing relationships and
        /// the count range for each generated kind. The Lure is left out of the generated list and
        /// returned through lure instead.
        /// </summary>
        static RegionGenerator Generator(Transform root, out RegionObject lure)
        {
            var settlement = RegionObject<Settlement>("Settlement");
            settlement.alwaysVisible = true;
            // Each consumable's arguments are name, craft cost and uses: the Healing Salve costs 2
            // and has 2 uses, and the Snare costs 1 and has 3.
            Set(settlement, "consumables", new[] { Consumable("Healing Salve", 2, 2), Consumable("Smoke Bomb", 3, 1), Consumable("Snare", 1, 3) });
            var beast = RegionObject<Beast>("Beast");
            // Tracks get a template of their own under prefabs, reached only through the beast's
            // tracksPrefab.
            beast.tracksPrefab = RegionObject<Tracks>("Tracks");
            beast.crystalShake = new ShakeDefinition { strength = 8, duration = 0.4f };
            beast.stepShake = new ShakeDefinition { strength = 2, duration = 0.2f };
            var crystal = RegionObject<Crystal>("Crystal");
            var tower = RegionObject<Tower>("Tower");
            var obstacle = RegionObject<Obstacle>("Obstacle");
            obstacle.blocksPath = true;
            var material = RegionObject<RegionObjects.Material>("Material");
            material.materialValue = 3;
            lure = RegionObject<Lure>("Lure");

            // Each call appends to the first object's list a relationship naming the second object
            // with a minDist. For example, Keep(crystal, crystal, 3) relates crystals to each
            // other, and the beast has one rule, naming the settlement with 5. Material has no
            // rules.
            Keep(beast, settlement, 5);
            Keep(crystal, settlement, 3);
            Keep(crystal, crystal, 3);
            Keep(crystal, beast, 2);
            Keep(tower, tower, 4);
            Keep(obstacle, settlement, 2);

            var generator = Add<RegionGenerator>("Generator", root);
            // Each entry gives a template with its minimum and maximum count: the settlement and
            // the beast are 1 to 1, crystals 3 to 6, and obstacles 8 to 14.
            generator.objects = new List<RegionGenerator.GenerateObject>
            {
                Generate(settlement, 1, 1), Generate(beast, 1, 1), Generate(crystal, 3, 6),
                Generate(tower, 2, 4), Generate(obstacle, 8, 14), Generate(material, 6, 10),
            };
            return generator;
        }

        /// <summary>
        /// Builds the map cell template under prefabs: a decor sprite with three named blank
        /// choices, an object view, and fog and unexplored overlays.
        /// </summary>
        static GameObject CellPrefab()
        {
            var cell = Add<RegionCellView>("Cell", prefabs);
            var decor = Add<SpriteRenderer>("Decor", cell.transform);
            // RandomSprite's "sprites" field is set through reflection, like the other private
            // fields.
            Set(decor.gameObject.AddComponent<RandomSprite>(), "sprites", new[] { Blank("Grass"), Blank("Rocks"), Blank("Flowers") });
            cell.objectView = Add<RegionObjectView>("Object", cell.transform);
            cell.fogOfWar = Add<SpriteRenderer>("Fog", cell.transform).gameObject;
            cell.unexplored = Add<SpriteRenderer>("Unexplored", cell.transform).gameObject;
            return cell.gameObject;
        }

        static RegionStatsView StatsView(Transform ui)
        {
            var view = Add<RegionStatsView>("Region Stats", ui);
            // Each resource gets its own ResourceView holding a text child of the same name; five
            // are assigned by the tuple below, followed by four text fields all named "Items".
            ResourceView Resource(string name)
            {
                var resourceView = Add<ResourceView>(name, view.transform);
                resourceView.textField = Text(name, resourceView.transform);
                return resourceView;
            }
            (view.materialView, view.gearView, view.reconView, view.crystalView, view.turnsView) =
                (Resource("Materials"), Resource("Gear"), Resource("Recon"), Resource("Crystals"), Resource("Turns"));
            (view.essenceField, view.item1Field, view.item2Field, view.item3Field) =
                (Text("Items", view.transform), Text("Items", view.transform), Text("Items", view.transform), Text("Items", view.transform));
            return view;
        }

        /// <summary>
        /// The controller and its view share one object. The view holds a list part and a prompt
        /// part; the prompt is hidden at the end and the button template is pooled into the list.
        /// </summary>
        static CompanionViewController Companions(Transform ui, RegionViewController region)
        {
            var controller = Add<CompanionViewController>("Companions", ui);
            var view = controller.view = controller.gameObject.AddComponent<CompanionView>();
            controller.region = region;
            var list = Make("Companion List", view.transform);
            var prompt = Make("Companion Prompt", view.transform);
            (view.choiceObjects, view.promptObjects) = (new[] { list }, new[] { prompt });

            var button = Add<CompanionButtonView>("Companion", prefabs);
            button.button = button.gameObject.AddComponent<Button>();
            button.textField = Text("Label", button.transform);
            button.strikethrough = Add<SpriteRenderer>("Strikethrough", button.transform).gameObject;
            // Companion buttons are copied into the list's own transform, not the view's.
            view.buttonPool = Pool(button.gameObject, list.transform);

            view.promptHeader = Text("Companion", prompt.transform);
            view.promptField = Text("Hint", prompt.transform);
            view.cancelButton = Button("Cancel", prompt.transform);
            prompt.SetActive(false);
            return controller;
        }

        // The eight companions: addressable prefabs, their data under the label "CompanionData".
        static CompanionData[] CompanionData(RegionObject lure)
        {
            // For each companion this makes a data asset and a tracking reference keyed
            // "Companions/" plus the name. It also makes a template of type T whose companionData
            // points back at the data, and it registers both the template and the data.
            CompanionData Companion<T>(string name, string hint) where T : Companion
            {
                var data = Asset<CompanionData>(name);
                (data.displayName, data.abilityDescription) = (name, hint);
                data.trackingPrefab = new AssetReferenceGameObject("Companions/" + name);
                var prefab = Add<T>(name, prefabs);
                Set(prefab, "companionData", data);
                // Only the Perfumer receives the lure template from Generator.
                if (prefab is Perfumer perfumer)
                    perfumer.lurePrefab = lure;
                // The template is registered under the AssetGUID of the reference built from its
                // name. The data is registered as the name plus " Data", with the label
                // "CompanionData".
                Addressables.Register(data.trackingPrefab.AssetGUID, prefab.gameObject);
                Addressables.Register(name + " Data", data, "CompanionData");
                return data;
            }
            // The order of this array is the order the companions are handed to TestSetup.
            return new[]
            {
                Companion<Perfumer>("Perfumer", "Send to a visible cell to leave a lure for the beast."),
                Companion<Researcher>("Researcher", "Send to tracks or a crystal you have seen to study it."),
                Companion<Scout>("Scout", "Send anywhere to see that cell and its neighbours until you move."),
                Companion<Climber>("Climber", "Send to a high up location to see along its lines."),
                Companion<Courier>("Courier", "Send to the settlement to trade from afar."),
                Companion<Forager>("Forager", "Send anywhere to gather the materials there and around it."),
                Companion<Miner>("Miner", "Send to a known crystal to destroy it."),
                Companion<MailCarrier>("Mail Carrier", "Replaces your base equipment."),
            };
        }

        /// <summary>
        /// The header text is named after the view, and options are copied into a child called
        /// "Options" rather than into the view itself.
        /// </summary>
        static RegionChoiceView ChoiceView(string name, Transform parent, GameObject optionPrefab)
        {
            var view = Add<RegionChoiceView>(name, parent);
            view.headerField = Text(name, view.transform);
            view.optionPool = Pool(optionPrefab, Make("Options", view.transform).transform);
            return view;
        }

        /// <summary>
        /// Each region object template gets its own empty relationships list so that Keep can
        /// append to it. It also gets a visible sprite and a fog sprite as children.
        /// </summary>
        static T RegionObject<T>(string name) where T : RegionObject
        {
            var obj = Add<T>(name, prefabs);
            obj.displayName = name;
            obj.visibleSprite = Add<SpriteRenderer>("Visible", obj.transform);
            obj.fogSprite = Add<SpriteRenderer>("In Fog", obj.transform);
            obj.relationships = new List<RegionObject.SpawnRelationship>();
            return obj;
        }

        static void Keep(RegionObject obj, RegionObject other, int minDist) =>
            obj.relationships.Add(new RegionObject.SpawnRelationship { otherObject = other, minDist = minDist });

        static RegionGenerator.GenerateObject Generate(RegionObject prefab, int minCount, int maxCount) =>
            new RegionGenerator.GenerateObject { objectPrefab = prefab, minCount = minCount, maxCount = maxCount };

        static ConsumableData Consumable(string name, int craftCost, int uses)
        {
            var consumable = Asset<ConsumableData>(name);
            (consumable.displayName, consumable.craftCost, consumable.uses) = (name, craftCost, uses);
            return consumable;
        }

        /// <summary>
        /// The asset exists only in memory, named for lookup and display; nothing is saved.
        /// </summary>
        static T Asset<T>(string name) where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        static Sprite Blank(string name) => new Sprite { name = name };

        static PrefabPool Pool(GameObject prefab, Transform parent) => new PrefabPool { prefab = prefab, parent = parent };

        /// <summary>
        /// The label text child is always called "Label", and its text is the label passed in.
        /// </summary>
        static Button Button(string label, Transform parent)
        {
            var button = Add<Button>(label, parent);
            Text("Label", button.transform).text = label;
            return button;
        }

        static TMP_Text Text(string name, Transform parent) => Add<TMP_Text>(name, parent);

        static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();

        /// <summary>
        /// A null parent leaves the object at the top level. With worldPositionStays set to false,
        /// the new child keeps its local position, rotation and scale relative to the parent.
        /// </summary>
        static GameObject Make(string name, Transform parent)
        {
            var obj = new GameObject(name);
            if (parent != null)
                obj.transform.SetParent(parent, false);
            return obj;
        }

        /// <summary>
        /// This climbs the type's base classes until one declares the field, because GetField does
        /// not return private fields declared in a base class. For example, a field declared
        /// privately on a base of Perfumer is found one step up. A name that no class declares ends
        /// with type null and a NullReferenceException.
        /// </summary>
        static void Set(object target, string field, object value)
        {
            var type = target.GetType();
            while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
                type = type.BaseType;
            type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
