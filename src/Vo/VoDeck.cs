/*
 * Draws from the top of a list of cards: Add appends copies at the bottom, and Draw takes the
 * first card. With removeDraws off, the deck cycles and its count stays fixed. Drawing from an
 * empty deck returns default.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoDeck<T> {
	List<T> cards = new List<T>();

	// When set, a drawn card leaves the deck; else it goes back under the others.
	public bool removeDraws;
	public int count { get {
		return cards.Count;
	}}

	//--------------------------------------------------------------------------------------------------
	public void Add(T item, int copies) {
		for(int i=0; i<copies; ++i) {
			cards.Add(item);
		}
	}

	//--------------------------------------------------------------------------------------------------
	public void Shuffle() {
		// Fisher–Yates: each position swaps with a random one at or below it.
		for(int i=cards.Count-1; i>0; --i) {
			int j = Random.Range(0, i+1);
			(cards[i], cards[j]) = (cards[j], cards[i]);
		}
	}

	//--------------------------------------------------------------------------------------------------
	public T Draw() {
		if(cards.Count==0) {
			return default;
		}

		var card = cards[0];
		cards.RemoveAt(0);
		if(!removeDraws) {
			cards.Add(card);
		}
		return card;
	}
}
