/*
 * Reads scene names from the ListLevels text resource on Awake, one per line, skipping empty
 * lines, and draws a button for each that loads that scene. The buttons are 150 by 40, centered
 * horizontally, and stacked 60 pixels apart from y = 20.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LevelSelector : MonoBehaviour{
	
	List<string> levelList;
	
	void Awake(){
		levelList = new List<string>();
		
		
		TextAsset levelsAsset = Resources.Load("ListLevels") as TextAsset;
        using (StringReader reader = new StringReader(levelsAsset.text))
		{
			string line = null;
			do 
			{
				line = reader.ReadLine ();
				if(line != null && line.Length>0)
					levelList.Add(line);
			}while(line!=null);
			
			reader.Close();
		}
	}
		
	
	void OnGUI(){

		int dist= 20;
		foreach(string lvl in levelList){
			if(GUI.Button(new Rect(Screen.width*0.5f-75, dist, 150,40), lvl))
			{
				Application.LoadLevel(lvl);
			}
			dist+=60;
			
		}
		
	}
}
