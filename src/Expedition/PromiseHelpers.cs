/*
 * Runs an action at once, skipping a null one, and returns an already resolved promise so
 * synchronous code fits promise callbacks. An exception thrown by the action propagates instead of
 * rejecting.
 */
using System;
using RSG;

namespace BeastBreaker.Expedition {
public static class PromiseHelpers {
	//--------------------------------------------------------------------------------------------------
	public static IPromise Invoke(Action action) {
		action?.Invoke();
		return Promise.Resolved();
	}
}
}
