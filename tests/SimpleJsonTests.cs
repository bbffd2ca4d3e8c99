// SimpleJSON as the game reads server answers: nested objects, arrays, numbers, missing keys.
using Xunit;
using SimpleJSON;

public class SimpleJsonTests
{
	[Fact]
	public void ReadsNestedObjectsAndArrays()
	{
		// The two scores are a fraction and a whole number, and the line at 68 reads a numeric
		// position back through Value as the text "2".
		JSONNode r = JSON.Parse("{\"tourney\":{\"users\":[{\"name\":\"Ana\",\"score\":1500.5,\"position\":1},{\"name\":\"Bo\",\"score\":900,\"position\":2}]}}");
		JSONArray users = r["tourney"]["users"].AsArray;
		Assert.Equal(2, users.Count);
		Assert.Equal("Bo", users[1]["name"].Value);
		Assert.Equal(1500.5f, users[0]["score"].AsFloat);
		Assert.Equal("2", users[1]["position"].Value);
	}

	[Fact]
	public void ConvertsIntsFloatsAndBools()
	{
		// Spaces around the braces and colons must be skipped, and the exponent form 2.5e2 must
		// read as 250.
		JSONNode n = JSON.Parse(" { \"i\" : -42, \"f\": 2.5e2, \"t\": true, \"b\": false, \"n\": null, \"s\": \"7\" } ");
		Assert.Equal(-42, n["i"].AsInt);
		Assert.Equal(250f, n["f"].AsFloat);
		Assert.True(n["t"].AsBool);
		Assert.False(n["b"].AsBool);
		Assert.Equal(7, n["s"].AsInt);
		// The string "7" converts to 7 through AsInt, while AsInt on the exponent number is
		// expected to give 0 even though AsFloat reads it as 250.
		Assert.Equal(0, n["f"].AsInt);
	}

	[Fact]
	public void MissingKeysAndIndexesGiveEmptyValues()
	{
		JSONNode n = JSON.Parse("{\"user\":{\"level\":3},\"names\":[\"a\"]}");
		// Chained lookups through a missing key, a missing field and an out-of-range index give an
		// empty Value rather than throwing.
		Assert.Equal("", n["nothing"]["deeper"].Value);
		Assert.Equal(0, n["user"]["coins"].AsInt);
		Assert.Equal("", n["names"][5].Value);
		// AsArray on a missing key is null, so code reading server answers has to check it before
		// taking Count.
		Assert.Null(n["nothing"].AsArray);
	}

	[Fact]
	public void ReadsStringEscapes()
	{
		JSONNode n = JSON.Parse("[\"a\\\"b\\\\c\\/d\\n\\u00e9\\u0041\"]");
		Assert.Equal("a\"b\\c/d\n\u00e9A", n[0].Value);
	}
}
