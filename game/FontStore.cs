/*
 * Fonts by name, shared by every text that asks: GetFont loads Resources/Fonts/<name> on the first
 * request and counts requests; ReleaseFont counts one back and unloads the font when none is left.
 */
using UnityEngine;
using System.Collections.Generic;

public static class FontStore {

	class Entry {
		public Font font;
		public int requests;
	}

	static Dictionary<string, Entry> fonts = new Dictionary<string, Entry>();

	public static Font GetFont(string name){
		Entry e;
		if(!fonts.TryGetValue(name, out e)){
			Font font = Resources.Load("Fonts/" + name, typeof(Font)) as Font;
			if(font == null){
				return null;
			}
			e = new Entry();
			e.font = font;
			fonts[name] = e;
		}
		e.requests++;
		return e.font;
	}

	public static void ReleaseFont(string name){
		Entry e;
		if(fonts.TryGetValue(name, out e) && --e.requests <= 0){
			fonts.Remove(name);
			Resources.UnloadAsset(e.font);
		}
	}
}
