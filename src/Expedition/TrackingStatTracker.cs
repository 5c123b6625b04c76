/*
 * Counts expedition statistics: companions used, beast traits revealed and materials collected.
 * The three stats are registered in `Start`, and the controller's start event is subscribed there
 * too. Event handlers are attached only when that event fires, because the controller's region,
 * stats and companion list exist only after generation. `OnDestroy` detaches them again.
 */
using System.Collections.Generic;
using BeastBreaker.Shared.StatTracking;
using UnityEngine;

namespace BeastBreaker.Expedition
{
    public class TrackingStatTracker : MonoBehaviour
    {
        private readonly StatTracker<TrackingStatId> tracker = new StatTracker<TrackingStatId>();
        
        public IEnumerable<StatData> allStats => tracker.allStats;

        private void Start()
        {
            // Relies on the controller singleton already existing when this component starts.
            RegionViewController.I.onStarted += OnStarted;
            
            tracker.RegisterStat(TrackingStatId.CompanionsUsed, "Companions Used", 0.03f, true);
            tracker.RegisterStat(TrackingStatId.BeastTraitsRevealed, "Beast Traits Discovered", 0.05f, true);
            tracker.RegisterStat(TrackingStatId.ResourcesCollected, "Resources Collected", 0.01f, true);
        }

        private void OnDestroy()
        {
            // The controller may already be destroyed during teardown; nothing is detached then.
            if (RegionViewController.I == null)
                return;

            RegionViewController.I.stats.materials.onGain -= OnMaterialsGained;
            RegionViewController.I.onBeastTraitRevealed   -= OnBeastTraitRevealed;

            foreach (var companion in RegionViewController.I.chosenCompanions)
            {
                companion.onUsed -= OnCompanionUsed;
            }
        }

        private void OnStarted()
        {
            // Unsubscribes itself, so a later start can't attach the handlers a second time.
            RegionViewController.I.onStarted              -= OnStarted;
            RegionViewController.I.stats.materials.onGain += OnMaterialsGained;
            RegionViewController.I.onBeastTraitRevealed   += OnBeastTraitRevealed;

            foreach (var companion in RegionViewController.I.chosenCompanions)
            {
                companion.onUsed += OnCompanionUsed;
            }
        }

        private void OnBeastTraitRevealed(RegionViewController.RevealDetail revealDetail)
        {
            // None carries no trait and is not counted.
            if (revealDetail == RegionViewController.RevealDetail.None)
                return;
            
            tracker.ModifyStat(TrackingStatId.BeastTraitsRevealed);
        }

        private void OnMaterialsGained(Resources.ResourceChangeRecord record)
        {
            // Adds the gained amount, not one per event. A forager's "+5 materials!" adds 5.
            tracker.ModifyStat(TrackingStatId.ResourcesCollected, record.changeAmount);
        }

        private void OnCompanionUsed()
        {
            tracker.ModifyStat(TrackingStatId.CompanionsUsed);
        }
    }
}
