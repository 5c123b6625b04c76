/*
 * Holds an integer amount with an optional cap. Gain, Lose and SetAmount all route through Change,
 * which ignores a zero delta. So onChange fires only on real changes, and onGain only after a Gain
 * that moved the amount. Only Gain clamps to max; Lose and SetAmount accept any amount, even below
 * zero or past max.
 */
using System;
using System.Threading.Tasks;

namespace BeastBreaker.Resources {
public class Resource {
	public int current { get; private set; }
	public int? max { get; private set; }
	/// <summary>
	/// For example, 3 of a max of 4 gives 0.75. With no max, the cast to float throws
	/// InvalidOperationException.
	/// </summary>
	public float percent { get {
		return current/(float)max;
	}}

	public event Action<ResourceChangeRecord> onChange;
	public event Action<ResourceChangeRecord> onGain;

	//--------------------------------------------------------------------------------------------------
	public Resource(int current, int? max = null) {
		this.current = current;
		this.max = max;
	}

	//--------------------------------------------------------------------------------------------------
	// True when it grew; it never grows past max.
	public Task<bool> Gain(int amount = 1) {
		// Example: current 4, max 5, Gain(3) clamps the target to 5, a delta of +1, result true.
		// At 5 already, the delta is 0, no event fires and the result is false.
		int target = current+amount;
		if(max.HasValue && target>max.Value) {
			target = max.Value;
		}
		var record = Change(target-current);
		if(record!=null) {
			onGain?.Invoke(record);
		}
		return Task.FromResult(record!=null);
	}

	//--------------------------------------------------------------------------------------------------
	public void Lose(int amount) {
		Change(-amount);
	}

	//--------------------------------------------------------------------------------------------------
	public void SetAmount(int amount) {
		Change(amount-current);
	}

	//--------------------------------------------------------------------------------------------------
	ResourceChangeRecord Change(int amount) {
		if(amount==0) {
			return null;
		}

		current += amount;
		var record = new ResourceChangeRecord { changeAmount = amount };
		onChange?.Invoke(record);
		return record;
	}

	//--------------------------------------------------------------------------------------------------
	public override string ToString() {
		// Prints "3/5" when capped, else "3".
		return max.HasValue ? current+"/"+max : current.ToString();
	}

	//--------------------------------------------------------------------------------------------------
	public static implicit operator int(Resource resource) {
		return resource.current;
	}
}
}
