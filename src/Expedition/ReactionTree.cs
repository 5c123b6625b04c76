/*
 * Every Add overload wraps its reaction as a Task-returning function and queues it;
 * ResolveAsPromise starts one loop and returns the same promise to every caller until the queue is
 * empty. childIndex links adding and running: -1 means append, otherwise it is the insert position
 * just after the children the running reaction has added so far. An exception ends the loop after
 * onException has run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityAsync;
using RSG;

namespace BeastBreaker.Expedition {
// Runs reactions one at a time. One added while another runs is its child: it runs right after
// it, before those that were waiting already.
public class ReactionTree {
	class Reaction {
		public string name;
		public Func<Task> run;
	}

	List<Reaction> waiting = new List<Reaction>();
	Reaction current;
	int childIndex = -1;
	Promise resolving;

	public bool isResolving { get; private set; }

	//--------------------------------------------------------------------------------------------------
	public void Add(Func<IPromise> reaction, string name, Action onComplete = null) {
		Add(async () => {
			await ToTask(reaction());
			onComplete?.Invoke();
		}, name);
	}

	//--------------------------------------------------------------------------------------------------
	public void Add(Func<IPromise> reaction, float delaySeconds, string name) {
		Add(async () => {
			await Await.Seconds(delaySeconds);
			await ToTask(reaction());
		}, name);
	}

	//--------------------------------------------------------------------------------------------------
	public void Add(Func<Task> reaction, string name) {
		var r = new Reaction { name = name, run = reaction };
		if(childIndex<0) {
			waiting.Add(r);
		}
		else {
			// Suppose A is running with B and C waiting, and A adds D and then E: D is inserted at
			// 0 and E at 1, giving the queue D, E, B, C.
			waiting.Insert(childIndex++, r);
		}
	}

	//--------------------------------------------------------------------------------------------------
	public IPromise ResolveAsPromise(Func<Exception, Task> onException) {
		if(!isResolving) {
			resolving = new Promise();
			// Resolve runs synchronously up to its first await that is not yet complete, so when
			// every reaction finishes at once the returned promise is already resolved.
			Resolve(onException);
		}
		return resolving;
	}

	//--------------------------------------------------------------------------------------------------
	async void Resolve(Func<Exception, Task> onException) {
		isResolving = true;
		while(waiting.Count>0) {
			current = waiting[0];
			waiting.RemoveAt(0);
			childIndex = 0;
			try {
				await current.run();
				// Back to -1, so reactions added between runs are appended at the end.
				childIndex = -1;
			}
			catch(Exception e) {
				childIndex = -1;
				await onException(e);
				// The reactions still waiting stay queued unless onException clears them, as
				// HandleException does.
				break;
			}
		}
		isResolving = false;
		resolving.Resolve();
	}

	//--------------------------------------------------------------------------------------------------
	public Task Clear() {
		waiting.Clear();
		return Task.CompletedTask;
	}

	//--------------------------------------------------------------------------------------------------
	public Task HandleException(Exception exception) {
		Debug.LogError("Reaction '"+current?.name+"' failed: "+exception);
		return Clear();
	}

	//--------------------------------------------------------------------------------------------------
	static Task ToTask(IPromise promise) {
		var done = new TaskCompletionSource();
		// Resolution completes the task and rejection faults it, so the await in Resolve rethrows
		// the error into its catch.
		promise.Then(done.SetResult, done.SetException);
		return done.Task;
	}
}
}
