/*
 * Runs an expedition region scene. Receiving scene data generates the region, rolls two hidden
 * beast modifiers and one buff per crystal, sets up the views, loads the companions asynchronously
 * and places the avatar on the settlement. `Update` maps taps to cells: with no `onClickCoords`
 * subscriber a tap moves the avatar, otherwise the subscriber handles it. Moves and actions become
 * labelled steps on the shared `ReactionTree`, resolved through `HandleException`, which turns a
 * `RegionCompleteException` into the end-of-region outcome. Taps are ignored while the tree is
 * resolving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BeastBreaker.Beasts;
using BeastBreaker.Beasts.Conditions;
using BeastBreaker.Data;
using BeastBreaker.Data.Equipment;
using BeastBreaker.RegionObjects;
using BeastBreaker.Resources;
using BeastBreaker.Shared.StatTracking;
using BeastBreaker.UI;
using RSG;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityAsync;

namespace BeastBreaker.Expedition
{
    public class RegionViewController : VoSingleton<RegionViewController>, ISceneDataReceiver
    {
        public TrackingStatTracker statTracker    = null;
        public RegionView          view           = null;
        public RegionStatsView     statsView      = null;
        public RegionGenerator     generator      = null;
        public BeastStatsView      beastStatsView = null;
        public CrystalBonusView    bonusView      = null;
        public RegionChoiceViewController choice  = null;
        public CompanionViewController companions = null;
        public FightOverViewController gameOver = null;
        public Camera regionCamera = null;
        public Transform avatar = null;

        public ReactionTree reactionTree { get; private set; }

        /// <summary>
        /// While any handler is subscribed, taps go to it instead of moving the avatar.
        /// </summary>
        public event Action<Region, Vector3> onClickCoords;
        public event Action onAvatarLeaveCell;

        public event Action onStarted;

        public Vector3 avatarCoords { get; private set; }
        public Region region { get; private set; }
        public RegionStats stats => region.stats;

        public Beast beast { get; private set; }
        public BeastIdentity beastIdentity { get; private set; }
        public BeastStats beastStats { get; private set; }

        public List<Companion> chosenCompanions { get; private set; }

        public override void Awake()
        {
            base.Awake();

            // Created here so `Update` always has a tree to check.
            reactionTree = new ReactionTree();
        }

        private void Update()
        {
            // Taps are dropped while steps are running, so a move can't start mid-reaction.
            if (reactionTree.isResolving)
                return;

            if (VoInput.I.GetTap() is var tap && tap != null)
            {
                var targetPos = VoInput.WorldPos(tap.pos, -transform.forward, Vector3.zero, regionCamera);
                var cell      = view.GetCellAtPoint(targetPos);

                if (cell != null)
                {
                    if (onClickCoords == null)
                    {
                        // Without a click handler, a tap on a blocking object is ignored. No
                        // distance check is made, so any other cell starts a move.
                        if (cell.regionObject == null || !cell.regionObject.blocksPath)
                            GotoCoords(cell.coords);
                    }
                    else
                    {
                        onClickCoords(region, cell.coords);
                        // Resolves whatever the handler queued, such as the courier's "Open shop"
                        // step.
                        ResolveReactionTree();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds all region state from scratch. The failure choice below calls it again, and it
        /// is `async void` because it awaits companion loading.
        /// </summary>
        private async void Generate()
        {
            region = generator.Generate();
            
            beastIdentity = expeditionData.beast.identity;
            beastStats    = new BeastStats(expeditionData.beast.identity, expeditionData.beast.level);

            var modDeck = new VoDeck<BeastConditionType>();

            modDeck.Add(BeastConditionType.Day,   1);
            modDeck.Add(BeastConditionType.Night, 1);
            modDeck.Add(BeastConditionType.Death, 1);
            modDeck.Add(BeastConditionType.Natural, 1);
            modDeck.Add(BeastConditionType.Cast, 1);
            modDeck.Shuffle();

            // Each of the two modifiers gets a coin flip for Strength or Weakness and a condition
            // drawn from the shuffled deck of five condition types.
            for (var i = 0; i < 2; ++i)
            {
                var mod = new BeastModifier
                {
                    type          = UnityEngine.Random.value < 0.5f ? BeastModifier.Type.Strength : BeastModifier.Type.Weakness,
                    conditionType = modDeck.Draw()
                };
                
                beastStats.modifiers.Add(mod);
            }

            // Eight entries: CrystalExperience, Stats and Health twice each, and Resources and
            // Traits once. Each crystal draws one.
            var resDeck = new VoDeck<RegionStats.BeastBuffType>();
            resDeck.Add(RegionStats.BeastBuffType.CrystalExperience, 1);
            resDeck.Add(RegionStats.BeastBuffType.CrystalExperience, 1);
            resDeck.Add(RegionStats.BeastBuffType.Stats,             1);
            resDeck.Add(RegionStats.BeastBuffType.Stats,             1);
            resDeck.Add(RegionStats.BeastBuffType.Health,            1);
            resDeck.Add(RegionStats.BeastBuffType.Health,            1);
            resDeck.Add(RegionStats.BeastBuffType.Resources,         1);
            resDeck.Add(RegionStats.BeastBuffType.Traits,            1);
            resDeck.Shuffle();

            var crystals   = region.GetAllObjectsOfType<Crystal>();
            var numCrystal = crystals.Count;

            region.stats.beastBuffs = new RegionStats.BeastBuff[numCrystal];
            
            for (var i = 0; i < numCrystal; ++i)
            {
                (crystals[i] as Crystal).crystalIndex = i;
                region.stats.beastBuffs[i] = new RegionStats.BeastBuff();
                region.stats.beastBuffs[i].type = resDeck.Draw();
            }

            // Both lookups take the object of each type closest to the origin. Without a
            // settlement or a beast the region can't be played.
            var settlement = region.GetClosestObject(Vector3.zero, new []{typeof(Settlement)});
            beast = region.GetClosestObject(Vector3.zero, new []{typeof(Beast)}) as Beast;

            if (settlement == null || beast == null)
            {
                // "Try Again" regenerates as is; "Increase Grid Size" bumps `generator.gridSize`
                // first. Both resolve at once while the new `Generate` runs.
                reactionTree.Add(() =>
                {
                    var regionChoice = new RegionChoice("Map Generation Failed");
                    
                    regionChoice.AddOption("Try Again", () =>
                    {
                        Generate();
                        return Promise.Resolved();
                    });
                    
                    regionChoice.AddOption("Increase Grid Size", () =>
                    {
                        generator.gridSize++;
                        Generate();
                        return Promise.Resolved();
                    });

                    return this.choice.ResolveChoice(regionChoice);
                }, "Generation Failure.");

                // Resolved here because the early return skips the normal `GotoCoords` resolution.
                reactionTree.ResolveAsPromise(HandleException);
                
                return;
            }

            // `removeDraws` is set so each of Element, Modifier1 and Modifier2 is revealed at most
            // once. `recon` is then built from 0 and the deck's count of 3.
            revealDeck = new VoDeck<RevealDetail>();
            revealDeck.removeDraws = true;
            revealDeck.Add(RevealDetail.Element, 1);
            revealDeck.Add(RevealDetail.Modifier1, 1);
            revealDeck.Add(RevealDetail.Modifier2, 1);
            revealDeck.Shuffle();
            
            firstReveal = true;

            region.stats.crystals = new Resource(0, region.GetObjectCount<Crystal>());
            region.stats.recon    = new Resource(0, revealDeck.count);

            view.ShowRegion(region);
            statsView.SetRegion(region);
            bonusView.SetRegion(region);
            beastStatsView.SetBeastStats(beastIdentity.displayName, beastStats, beastIdentity.element);

            // The same list instance is handed to the companion view before and after loading,
            // while companions are added to it as each prefab loads.
            chosenCompanions = new List<Companion>();
            companions.SetCompanions(chosenCompanions);

            foreach (var companionData in GlobalGameData.I.avatarData.selectedCompanions)
            {
                // Companions whose addressable reference has no valid key are skipped with a log.
                if (!companionData.trackingPrefab.RuntimeKeyIsValid())
                {
                    Debug.Log($"Skipping {companionData.displayName} because it has no prefab set");
                    continue;
                }
                
                // Prefabs are instantiated one at a time; `Generate` suspends at each await.
                var trackerHandle = companionData.trackingPrefab.InstantiateAsync(null, false);
                var companion = (await trackerHandle.Task).GetComponent<Companion>();

                chosenCompanions.Add(companion);
            }

            companions.SetCompanions(chosenCompanions);

            // The first placement only counts a turn, enters the hex and checks recon. It skips
            // leaving, object activation and the beast move.
            GotoCoords(settlement.coords, true);

            // Raised only after companions exist and the first move is queued.
            // `TrackingStatTracker` hooks its handlers at this point.
            onStarted?.Invoke();
        }

        /// <summary>
        /// Queues one move as steps in a fixed order: notify leave, leave the old hex, enter the
        /// new hex, gain recon, activate the cell's object, move the beast. It then resolves the
        /// tree.
        /// </summary>
        private void GotoCoords(Vector3 coords, bool firstTime = false)
        {
            // The turn is counted as soon as the move is requested, before any step runs.
            region.stats.turns.Gain();

            if (!firstTime)
            {
                reactionTree.Add(() => PromiseHelpers.Invoke(onAvatarLeaveCell), 
                                 nameof(GotoCoords) + ": Trigger OnAvatarLeaveCell");

                // Runs while `avatarCoords` still holds the old cell. It hides the cells within
                // range 1 of that cell and then runs the old object's exit.
                reactionTree.Add(() =>
                {
                    onAvatarLeaveCell?.Invoke();

                    foreach (var c in region.GetCellsInRange(avatarCoords, 1))
                        c.SetVisible(false);

                    var obj = region.GetCell(avatarCoords).regionObject;
                    if (obj != null)
                        return obj.OnAvatarExit(region);

                    return Promise.Resolved();
                }, nameof(GotoCoords) + ": Leave Hex");
            }

            reactionTree.Add(() =>
            {
                avatar.localPosition = view.CoordsToWorld(coords);
                // `avatarCoords` changes only when this step runs, so every later step sees the
                // new cell.
                avatarCoords = coords;

                foreach (var c in region.GetCellsInRange(coords, 1))
                    c.SetVisible(true);

                return Promise.Resolved();
            }, nameof(GotoCoords) + ": Enter Hex");
            
            reactionTree.Add(async () =>
            {
                // Recon happens only with the beast within one cell. It draws a reveal while any
                // remain, marks activated but undiscovered buffs as discovered, and waits 0.2
                // seconds after a successful recon gain.
                if (region.IsObjectInRange<Beast>(avatarCoords, 1))
                {
                    if (revealDeck.count > 0)
                        PerformRecon(avatarCoords);

                    foreach (var buff in region.stats.beastBuffs)
                    {
                        if (buff.wasActivated && !buff.wasDiscovered)
                        {
                            buff.wasDiscovered = true;
                            region.stats.onUpdateBuffs?.Invoke();
                        }
                    }

                    var didGainRecon = await region.stats.recon.Gain();

                    if (didGainRecon)
                    {
                        await Await.Seconds(0.2f).ConfigureAwait(this);
                    }
                }
            }, nameof(GotoCoords) + ": Gain Recon");

            if (!firstTime)
                reactionTree.Add(() =>
                {
                    var obj = region.GetCell(avatarCoords).regionObject;
                    if (obj != null)
                        return obj.OnAvatarEnter(region);

                    return Promise.Resolved();
                }, 0.2f, nameof(GotoCoords) + ": Activate Object");

            // The beast reacts after every move except the first placement.
            if (!firstTime)
                reactionTree.Add(() => beast.PostAvatarMove(region), nameof(GotoCoords) + ": Move Beast");

            ResolveReactionTree();
        }

        /// <summary>
        /// Maps how the region ended to an outcome. A destroyed settlement is a loss. A fight
        /// copies the beast, essence, consumables and tracked stats into `TrackingData` and moves
        /// to the duel scene. Any other condition ends with a message.
        /// </summary>
        private void CompleteRegion(RegionEndCondition endCondition)
        {
            switch (endCondition)
            {
                case RegionEndCondition.SettlementDestroyed:
                    gameOver.EndFight("The beast has destroyed the settlement. You lose.");
                    return;
                case RegionEndCondition.FightInitiatedByPlayer:
                case RegionEndCondition.FightInitiatedByBeast:
                    var trackingData = new TrackingData
                    {
                        beastIdentity   = beastIdentity,
                        beastStats      = beastStats,
                        essenceType     = stats.essence,
                        essenceStrength = stats.essenceStrength,
                        consumables     = (ConsumableData[]) region.stats.consumables.Clone(),
                        didPlayerStartFight = endCondition == RegionEndCondition.FightInitiatedByPlayer,
                        stats = statTracker.allStats.ToArray()
                    };

                    SceneTransitioner.I.TransitionToScene(SceneTransitioner.SceneID.BeastsVisionDuel, expeditionData, trackingData);
                    break;
                default:
                    gameOver.EndFight("Unimplemented end condition.");
                    return;
            }
        }

        /// <summary>
        /// A `RegionCompleteException` raised by any step clears the remaining steps before ending
        /// the region. Other exceptions go to the tree's own handler.
        /// </summary>
        private async Task HandleException(Exception exception)
        {
            if (exception is RegionCompleteException completeException)
            {
                await reactionTree.Clear();
                CompleteRegion(completeException.endCondition);
            }
            else
            {
                await reactionTree.HandleException(exception);
            }
        }

        public void Stamp(string text, Vector3 coords)
        {
            // The local position is shifted 10 units along negative z, then converted to world
            // space through this transform.
            var pos = view.CoordsToWorld(coords) - Vector3.forward * 10f;

            VoStampManager.I.Stamp(text, Color.yellow, transform.TransformPoint(pos), view.stampInfo, null, null);
        }

        public void PerformRecon(Vector3 coords)
        {
            // The first recon of a region also reveals the stats panel, once.
            if (firstReveal)
            {
                beastStatsView.RevealStats();
                firstReveal = false;
            }

            var revealDetail = revealDeck.Draw();

            switch (revealDetail)
            {
                case RevealDetail.Element:
                    Stamp("Learned Element!", coords);
                    beastStatsView.RevealElement();
                    break;
                case RevealDetail.Modifier1:
                case RevealDetail.Modifier2:
                    // Modifier1 maps to index 0 and Modifier2 to index 1, the two modifiers added
                    // during generation.
                    var index = revealDetail == RevealDetail.Modifier1 ? 0 : 1;
                    var mod = beastStats.modifiers[index];

                    if (mod.type == BeastModifier.Type.Strength)
                        Stamp("Learned Strength!", coords);
                    else if (mod.type == BeastModifier.Type.Weakness)
                        Stamp("Learned Weakness!", coords);

                    beastStatsView.RevealModifier(index);
                    break;
            }

            // `TrackingStatTracker` counts these reveals, ignoring None.
            onBeastTraitRevealed?.Invoke(revealDetail);
        }

        public void ResolveReactionTree()
        {
            reactionTree.ResolveAsPromise(HandleException);
        }

        public void OnReceivedData(SceneData data)
        {
            // `TestSetup` calls this directly with data it builds itself.
            expeditionData = data.GetData<ExpeditionData>();
            Generate();
        }

        /// <summary>
        /// None is never put in the reveal deck.
        /// </summary>
        public enum RevealDetail { None, Element, Modifier1, Modifier2 }

        private VoDeck<RevealDetail> revealDeck;
        public  event Action<RevealDetail> onBeastTraitRevealed;

        private bool firstReveal;
        private ExpeditionData expeditionData;
    }

}
