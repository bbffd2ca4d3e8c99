/*
 * A JSON object: its values by key.
 */
using System;
using System.Collections.Generic;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		internal Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode node;
				// A missing key falls back to the base indexer's empty value, so chained lookups
				// such as r["a"]["b"] never throw.
				return items.TryGetValue(key, out node) ? node : base[key];
			}
		}

		public override int Count { get { return items.Count; } }
	}
}
