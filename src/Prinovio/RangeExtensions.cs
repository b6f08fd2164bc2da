/*
 * Adds an end-inclusive Last and a half-open Contains to Range (from plus count), and a cell base
 * whose reuse identifier defaults to its runtime type name.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;


namespace Prinovio
{
	static class RangeExtensions
	{
		public static int Last (this Range range)
		{
			if (range.count == 0) {
				throw new InvalidOperationException ("Empty range has no to()");
			}
			// For example, from 3 with count 4 gives 6, the last member.
			return range.from + range.count - 1;
		}

		public static bool Contains (this Range range, int num)
		{
			return num >= range.from && num < (range.from + range.count);
		}
	}
	public class TableViewCell : MonoBehaviour {

		public virtual string reuseIdentifier
		{
			get { return this.GetType().Name; }
		}

	}
}
