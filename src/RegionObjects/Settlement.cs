/*
 * Runs the settlement's crafting menu as a chain of choice promises. The base menu leads to the
 * essence shop and the item shop. Every purchase, Back or cost error returns to the base menu, so
 * the chain only resolves when Close is picked. Purchases spend region materials and raise
 * onUpdateItems.
 */
using System.Collections.Generic;
using BeastBreaker.Data;
using BeastBreaker.Expedition;
using BeastBreaker.Shared;
using UnityEngine;

namespace BeastBreaker.RegionObjects
{
    public class Settlement : RegionObject
    {
        /// <summary>
        /// Items this settlement can craft, each offered in the item shop at its own craftCost.
        /// </summary>
        [SerializeField]
        private ConsumableData[] consumables;

        public override RSG.IPromise OnAvatarEnter(Region region)
        {
            base.OnAvatarEnter(region);

            return ShowBaseShop(region);
        }

        private RSG.IPromise ShowBaseShop(Region region)
        {
            RegionChoice r = new RegionChoice("Settlement");

            r.AddOption("Craft Essence", () =>
            {
               return ShowEssenceShop(region); 
            });

            r.AddOption("Craft Items", () =>
            {
                return ShowItemShop(region); 
            });

            r.AddOption("Close", () =>
            {
                return RSG.Promise.Resolved(); 
            });

            return RegionViewController.I.choice.ResolveChoice(r);
        }

        private RSG.IPromise ShowEssenceShop(Region region)
        {
            RegionChoice r = new RegionChoice("Craft Essence");

            // Each essence type is offered twice: a weak version for 2 materials at strength 1,
            // and a strong version for 5 at strength 2.
            List<EssenceType> essenceTypes = new()
            {
                EssenceType.Attack, EssenceType.Defense, EssenceType.Heal
            };

            foreach (var essenceType in essenceTypes)
            {
                // cost is a constant inside each loop, captured by that loop's options, so the two
                // loops can reuse the name with different values.
                const int cost = 2;
                r.AddOption($"{essenceType} ({cost} materials)", () => 
                {
                    // Example: with 4 materials, the weak option leaves 2, while the strong one at
                    // 5 shows the cost error.
                    if (region.stats.materials >= cost)
                    {
                        region.stats.materials.Lose(cost);
                        // Assigning essence replaces whatever essence was held before, so only one
                        // is kept at a time.
                        region.stats.essence = essenceType;
                        region.stats.essenceStrength = 1;
                        region.stats.onUpdateItems?.Invoke();
                        return ShowBaseShop(region);
                    }
                    else
                        return ShowCostError(region);
                });
            }

            foreach (var essenceType in essenceTypes)
            {
                const int cost = 5;
                r.AddOption($"Strong {essenceType} ({cost} materials)", () =>
                {
                    if (region.stats.materials >= cost)
                    {
                        region.stats.materials.Lose(cost);
                        region.stats.essence = essenceType;
                        region.stats.essenceStrength = 2;
                        region.stats.onUpdateItems?.Invoke();
                        return ShowBaseShop(region);
                    }
                    else
                        return ShowCostError(region);
                });
            }
            
            r.AddOption("Back", () => 
            {
                return ShowBaseShop(region);
            });

            return RegionViewController.I.choice.ResolveChoice(r);
        }

        private RSG.IPromise ShowItemShop(Region region)
        {
            // Finds the first empty consumable slot. A value of -1 means every slot is filled, and
            // only the full-inventory message is shown.
            int nextItemSlot = -1;
            for (int i = 0; i < region.stats.consumables.Length; i++)
            {
                if (region.stats.consumables[i] == null)
                {
                    nextItemSlot = i;
                    break;
                }
            }

            if (nextItemSlot != -1)
            {
                RegionChoice r = new RegionChoice("Craft Items");

                foreach (var consumable in consumables)
                {
                    r.AddOption($"{consumable.displayName} ({consumable.craftCost} materials)", () =>
                    {
                        if (region.stats.materials >= consumable.craftCost)
                        {
                            region.stats.materials.Lose(consumable.craftCost);
                            // nextItemSlot was fixed before the menu opened, so the purchase
                            // always fills that first empty slot.
                            region.stats.consumables[nextItemSlot] = consumable;
                            region.stats.onUpdateItems?.Invoke();
                            return ShowBaseShop(region);
                        }
                        else
                            return ShowCostError(region);
                    });
                }

                r.AddOption("Back", () =>
                {
                    return ShowBaseShop(region);
                });

                return RegionViewController.I.choice.ResolveChoice(r);
            }
            else
            {
                RegionChoice r = new RegionChoice("You cannot carry more items!");

                r.AddOption("Back", () =>
                {
                    return ShowBaseShop(region);
                });

                return RegionViewController.I.choice.ResolveChoice(r);
            }
        }

        /// <summary>
        /// After the error, OK returns to the base menu rather than to the shop the player came
        /// from.
        /// </summary>
        private RSG.IPromise ShowCostError(Region region)
        {
            RegionChoice r = new RegionChoice("You can't afford to craft that!");

            r.AddOption("OK", () => 
            {
                return ShowBaseShop(region);
            });

            return RegionViewController.I.choice.ResolveChoice(r);
        }
    }
}
