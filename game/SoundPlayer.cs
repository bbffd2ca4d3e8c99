/*
 * Plays background music from Musicas, with the n key stepping through four tracks, and plays
 * named sound effects, both only while MusicStatic.Volume is above zero.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour {
	public AudioClip[] Musicas = new AudioClip[4];
	public AudioClip[] SFXs = new AudioClip[4];
	public int Qual_Musica_Inicial;
	public int idxMusics = 1;
	public AudioSource srcMusicas;
	public AudioSource srcSFX; 
	
	void Start () {
		changeMusic(Qual_Musica_Inicial);
	   
	}
	
	 void Update () {

		if(Input.GetKeyDown("n"))
		{
			idxMusics++;
			
			// The index wraps from 3 back to 0.
			if(idxMusics < 4){
				changeMusic(idxMusics);
			}else{
				idxMusics = 0;
				changeMusic(idxMusics);
			}
		}
		
		// Restarts the current track once it stops.
		if(!srcMusicas.isPlaying)
		{
			changeMusic(idxMusics);
		}
	}
	public void changeMusic(int numeroMusica)
	{
		idxMusics = numeroMusica;
		srcMusicas.clip = Musicas[numeroMusica];
		if(MusicStatic.Volume > 0)
		{
			srcMusicas.Play();		
		}  
	}			
	public void changeSFX(int numeroSFX)
	{}		
	public void changeSFX(string nomeSom)
	{		
		for(int i=0; i<SFXs.Length; i++)
		{
			// Every clip with a matching name is assigned and played.
			if(SFXs[i].name == nomeSom)
			{
				srcSFX.clip = SFXs[i];
				if(MusicStatic.Volume > 0)
				{
					srcSFX.Play();		
				} 				
			}
		}			
	}		
}
