/*
 * A JSON array: its items by index.
 */
using System;
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		internal List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			// An index below 0, or at Count and above, falls back to the base indexer's empty
			// value instead of throwing.
			get { return index >= 0 && index < items.Count ? items[index] : base[index]; }
		}

		public override int Count { get { return items.Count; } }
	}
}
