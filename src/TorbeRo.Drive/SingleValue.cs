/*
 * Wraps one value in an enumerator that yields it exactly once.
 */
using System;
using System.Collections.Generic;

static class SingleValue<T0>
{
	public static IEnumerator<T0> Single(T0 value)
	{
		yield return value;
	}
}
