/*
 * A JSON string, number, true, false or null, kept as its text.
 */
using System;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		string text;

		public JSONData(string text)
		{
			this.text = text;
		}

		public override string Value { get { return text; } }
	}
}
