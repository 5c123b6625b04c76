/*
 * Base component for a companion ability that is active between Select and Deselect. Select stores
 * the region view controller and subscribes OnClickCoords to its click event. Deselect
 * unsubscribes and, when exhausted is true, marks the companion used and raises onUsed. Subclasses
 * override the empty hooks to react to clicks or to the avatar leaving a cell.
 */
using System;
using BeastBreaker.Data;
using UnityEngine;

namespace BeastBreaker.Expedition
{
    [DisallowMultipleComponent]
    public class Companion : MonoBehaviour
    {
        [SerializeField]
        private CompanionData companionData;
        
        public string displayName => companionData.displayName;
        public string placementHint => companionData.abilityDescription;
        public bool wasUsed { get; private set; }
        
        protected RegionViewController rvc;
        protected Vector3 coords;
        
        public event System.Action onSelect;
        public event System.Action onDeselect;
        public event System.Action onUsed;

        public virtual void Select(RegionViewController rvc)
        {
            this.rvc = rvc;
            this.rvc.onClickCoords += OnClickCoords;
            onSelect?.Invoke();
        }

        /// <summary>
        /// Depends on Select having run first, since rvc is only assigned there.
        /// </summary>
        public virtual void Deselect(bool exhausted)
        {
            if (exhausted)
            {
                wasUsed = true;
                onUsed?.Invoke();
            }

            rvc.onClickCoords -= OnClickCoords;
            onDeselect?.Invoke();
        }

        public void Reactivate()
        {
            wasUsed = false;
        }

        protected void ShowError(string message)
        {
            RegionChoice choice = new RegionChoice(message);
            choice.AddOption("OK", () =>
            {
                return RSG.Promise.Resolved();
            });

            RegionViewController.I.reactionTree.Add(() =>
            {
                return RegionViewController.I.choice.ResolveChoice(choice);
            }, "Companion: Error");

            // The error popup is handed to the reaction tree, but Deselect runs right away with
            // exhausted false, so the companion is dropped without being marked used.
            Deselect(false);
        }

        public virtual void OnClickCoords(Region region, Vector3 coords)
        {
            
        }

        public virtual void OnAvatarLeaveCell(Region region)
        {
            
        }
    }
}
