/*
 * Moves the beast one cell at a time toward the nearest crystal or lure, or toward the nearest
 * settlement when none is left, and offers fights when it meets the avatar. PostAvatarMove resets
 * the step budget from speed and calls Move. Move adds each step to the reaction tree as a
 * closure, and a step that leaves budget adds the next Move. Eating a crystal applies its buff and
 * ends the turn, while reaching a settlement destroys it and ends the region with a rejected
 * promise.
 */
using System;
using System.Collections.Generic;
using BeastBreaker.Expedition;
using UnityEngine;

namespace BeastBreaker.RegionObjects
{
    public class Beast : RegionObject
    {
        [Header("Beast")]
        public int strengthPerCrystal = 5;
        public int speed { get; set; } = 1;

        public RegionObject tracksPrefab;

        public ShakeDefinition crystalShake;
        public ShakeDefinition stepShake;

        /// <summary>
        /// Steps still allowed this turn, set from speed in PostAvatarMove and counted down by each
        /// step of Move.
        /// </summary>
        private int speedLeftThisTurn;

        public override RSG.IPromise OnAvatarEnter(Region region)
        {
            base.OnAvatarEnter(region);

            // Entering the beast's cell always calls PromptFight with wasAvatarMove true, which
            // can never produce the forced ambush.
            return PromptFight(region, wasAvatarMove: true);
        }

        public RSG.IPromise PostAvatarMove(Region region)
        {
            speedLeftThisTurn = speed;
            return Move(region);
        }

        /// <summary>
        /// Only plans the next step: the returned promise is already resolved, and the movement
        /// happens when the added reactions run.
        /// </summary>
        private RSG.IPromise Move(Region region)
        {
            Vector3 startCoords = coords;
            RegionObject closestObject = region.GetClosestObject(coords, typeof(Crystal), typeof(Lure));

            if (closestObject != null)
            {
                List<RegionCell> path = region.GetPath(region.GetCell(coords), region.GetCell(closestObject.coords), typeof(Settlement));
                // Only the second entry of the path is used, so the beast advances one cell per
                // step.
                RegionCell nextCell = path[1];

                // If that cell holds the avatar, a fight prompt is added ahead of the move, with
                // wasAvatarMove false so an ambush is possible.
                if (nextCell.coords == RegionViewController.I.avatarCoords)
                {
                    RegionViewController.I.reactionTree.Add(() =>
                    {
                        return PromptFight(region, wasAvatarMove: false);
                    }, "Beast: Stepping on Avatar");
                }

                RegionViewController.I.reactionTree.Add(() =>
                {
                    // The cell's object is read when the reaction runs, not when Move was called,
                    // so it sees any change made in between.
                    RegionObject regionObject = nextCell.regionObject;

                    if (nextCell.regionObject != null)
                    {
                        region.DestroyObject(nextCell.regionObject);
                        if (regionObject is Crystal)
                        {
                            Crystal crystal = regionObject as Crystal;
                            WorldCamera.I.shaker.Shake(crystalShake);
                            region.stats.crystals.Gain(1);
                            GetBuffed(region, crystal.crystalIndex);
                            // Setting the budget to 0 means the decrement below takes it to -1, so
                            // eating a crystal always ends the beast's movement for this turn.
                            speedLeftThisTurn = 0;
                        }
                    }

                    region.MoveObject(this, nextCell.coords);
                    region.SpawnObject(tracksPrefab, startCoords);

                    if (region.GetCell(coords).isVisible)
                        WorldCamera.I.shaker.Shake(stepShake);

                    // Example: with speed 2, the first step leaves 1 and adds another Move, and
                    // the second step leaves 0 and stops.
                    speedLeftThisTurn--;
                    if (speedLeftThisTurn > 0)
                        RegionViewController.I.reactionTree.Add(() => Move(region), 0.2f, "Beast: Move to crystal");

                    return RSG.Promise.Resolved();
                }, "Beast: Move to crystal");
            }
            else
            {
                RegionObject settlement = region.GetClosestObject(coords, typeof(Settlement));
                List<RegionCell> path = region.GetPath(region.GetCell(coords), region.GetCell(settlement.coords));
                RegionCell nextCell = path[1];

                if (nextCell.coords == RegionViewController.I.avatarCoords)
                {
                    RegionViewController.I.reactionTree.Add(() =>
                    {
                        return PromptFight(region, wasAvatarMove: false);
                    }, "Beast: Stepping on Avatar");
                }

                RegionViewController.I.reactionTree.Add(() =>
                {
                    RegionObject regionObject = nextCell.regionObject;

                    if (nextCell.regionObject != null)
                    {
                        region.DestroyObject(nextCell.regionObject);
                        if (regionObject is Settlement)
                        {
                            WorldCamera.I.shaker.Shake(crystalShake);
                            speedLeftThisTurn = 0;
                            // Destroying a settlement returns a rejected promise carrying
                            // RegionCompleteException and skips the move and track spawn below.
                            return RSG.Promise.Rejected(new RegionCompleteException(RegionEndCondition.SettlementDestroyed));
                        }
                    }

                    region.MoveObject(this, nextCell.coords);
                    region.SpawnObject(tracksPrefab, startCoords);

                    if (region.GetCell(coords).isVisible)
                        WorldCamera.I.shaker.Shake(stepShake);

                    speedLeftThisTurn--;
                    if (speedLeftThisTurn > 0)
                        RegionViewController.I.reactionTree.Add(() => Move(region), 0.2f, "Beast: Move to settlement");

                    return RSG.Promise.Resolved();
                }, "Beast: Move to settlement");
            }

            return RSG.Promise.Resolved();
        }

        private RSG.IPromise PromptFight(Region region, bool wasAvatarMove)
        {
            // The ambush chance equals the region's crystal percent. With percent 0.3, a roll of
            // 0.2 forces the fight and a roll of 0.5 does not. The roll only matters when the
            // beast moved onto the avatar.
            float crystalsChance = region.stats.crystals.percent;
            float rng = UnityEngine.Random.value;

            if (rng < crystalsChance && !wasAvatarMove)
            {
                region.stats.attackType = RegionStats.AttackType.Ambushed;

                RegionChoice choice = new RegionChoice("The Beast sees you! It charges!");

                choice.AddOption("Fight", () =>
                {
                    return RSG.Promise.Rejected(new RegionCompleteException(RegionEndCondition.FightInitiatedByBeast));
                }, true);

                return RegionViewController.I.choice.ResolveChoice(choice);
            }
            else
            {
                // An avatar move always lands here and records Ambush, while a beast move that
                // failed the roll records Normal. Avoid resolves and lets play continue.
                string message = wasAvatarMove ? "You sneak up on the beast." : "The Beast is distracted and does not see you.";
                region.stats.attackType = wasAvatarMove ? RegionStats.AttackType.Ambush : RegionStats.AttackType.Normal;

                RegionChoice choice = new RegionChoice(message);

                choice.AddOption("Fight", () =>
                {
                    return RSG.Promise.Rejected(new RegionCompleteException(RegionEndCondition.FightInitiatedByPlayer));
                }, true);

                choice.AddOption("Avoid", () =>
                {
                    return RSG.Promise.Resolved();
                }, true);

                return RegionViewController.I.choice.ResolveChoice(choice);
            }
        }

        /// <summary>
        /// Applies the buff tied to crystalIndex to the shared beast stats, or to this beast's own
        /// speed. It then marks the buff activated and notifies listeners.
        /// </summary>
        private void GetBuffed(Region region, int crystalIndex)
        {
            Beasts.BeastStats beastStats = RegionViewController.I.beastStats;

            RegionStats.BeastBuff buff = region.stats.beastBuffs[crystalIndex];

            switch (buff.type)
            {
                case RegionStats.BeastBuffType.Strength:
                    beastStats.strength.Gain(2);
                    break;
                case RegionStats.BeastBuffType.Armour:
                    beastStats.defense.Gain(3);
                    break;
                case RegionStats.BeastBuffType.Resiliance:
                    beastStats.level.Gain(1);
                    break;
                case RegionStats.BeastBuffType.Aggro:
                    // Aggro is only lowered while it is at least 1, so this path never takes it
                    // below 0.
                    if (beastStats.aggro >= 1)
                        beastStats.aggro.Lose(1);
                    else
                        Debug.LogWarning("Can't debuff aggro... it's too low.");
                    break;
                case RegionStats.BeastBuffType.Speed:
                    // Raising speed does not extend the current turn, whose budget was just set to
                    // 0. It takes effect at the next PostAvatarMove.
                    speed++;
                    break;
            }

            buff.wasActivated = true;
            region.stats.onUpdateBuffs?.Invoke();
        }
    }
}
