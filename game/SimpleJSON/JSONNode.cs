/*
 * A parsed JSON value. A key or index that is not there gives an empty value,
 * so chained lookups read "" and 0; the As* readers convert the value's text.
 */
using System;
using System.Globalization;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual JSONNode this[string key] { get { return new JSONData(""); } }

		public virtual JSONNode this[int index] { get { return new JSONData(""); } }

		public virtual string Value { get { return ""; } }

		public virtual int Count { get { return 0; } }

		public int AsInt
		{
			get
			{
				int v;
				int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
				return v;
			}
		}

		public float AsFloat
		{
			get
			{
				float v;
				float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
				return v;
			}
		}

		public bool AsBool
		{
			get
			{
				bool v;
				bool.TryParse(Value, out v);
				return v;
			}
		}

		public JSONArray AsArray { get { return this as JSONArray; } }
	}
}
