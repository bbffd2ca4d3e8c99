/*
 * Wires each hub button to load its level by name when clicked.
 */
using UnityEngine;

public class SceneHUB : MonoBehaviour 
{
	public BasicButton btnGumball;
	public BasicButton btnIceKingdom;
	public BasicButton btnBen10;
	public BasicButton btnRegular;
	
	string[] levelNames = new string[] { "Level_ben10", "Ice_kingdom", "Level_RegularS_2", "Level_gumball_2" };
		
    void Start()
    {
        // Buttons index the array out of order, e.g. Gumball uses index 3, "Level_gumball_2", so
        // reordering the array changes every destination.
        btnGumball.onClick += () => { Loader.Load( levelNames[3]); };
        btnIceKingdom.onClick += () => { Loader.Load(levelNames[1]); };
        btnBen10.onClick += () => { Loader.Load(levelNames[0]); };
        btnRegular.onClick += () => { Loader.Load(levelNames[2]); };
    }
}
