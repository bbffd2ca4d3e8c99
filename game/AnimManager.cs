/*
 * Plays a character's animations from a single string status and moves the character and camera to
 * match. recebeStatus stores the previous status and calls statusManager. Each case in
 * statusManager plays a clip through PlayEVolta, sets a face on tm, plays a sound, reports to
 * animCounter, and often starts iTween moves whose targets depend on which ShakeManager side flag
 * is set. PlayEVolta first runs testesGerais, which stops every coroutine on this component and on
 * tm and resets the camera, shadow, rain, juice and melt value. It then turns and moves the
 * character back to the base pose for its side. Update counts idle seconds in timi, fires statuses
 * from the keys f, d, s and a, and fires a random status once timi passes 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimManager : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares it. CamEspirro reads it to drop its camera steps once
	/// another status has taken over.
	/// </summary>
	public static string status;
	/// <summary>
	/// Written only by recebeStatus. Pulo, Espirro and the two dance cases do nothing when it
	/// equals status, so a repeated trigger does not restart them. CairFrente and CairTraz do
	/// nothing right after a fall-and-rise.
	/// </summary>
	public static string oldStatus;
	public Transform obvanor;
	public Renderer obvanorRender;
	public bool moving;
	public AudioClip som;
	public GameObject self;
	public TextureManager tm;
	public AnimCounter animCounter;

	public Transform pointDefault;
	public Transform pointEsquerda;
	public Transform pointDireita;
	public Transform pointCima;
	public GameObject pointBackDefault;
	public GameObject pointBackEsquerda;
	public GameObject pointBackDireita;
	public GameObject pointBackCima;
	public GameObject pointFrontDefault;
	public GameObject pointFrontEsquerda;
	public GameObject pointFrontDireita;
	public GameObject pointFrontCima;
	/// <summary>
	/// Base positions for the four sides. PlayEVolta, Cocegas, TocaTela and DarSustoDois tween the
	/// character back to the one that matches the current ShakeManager flag.
	/// </summary>
	public Vector3 orPosDefault = new Vector3 (0f, -0.3969108f, 0f);
	public Vector3 orPosEsquerda = new Vector3 (-1.606f, 1.182f, 0f);
	public Vector3 orPosDireita = new Vector3 (1.546f, 1.1769f, 0f);
	public Vector3 orPosCima = new Vector3 (0f, 2.697f, 0f);

	/// <summary>
	/// Captured in Start before anything moves the camera. testesGerais, Cocegas and CamEspirro
	/// tween the camera back to it.
	/// </summary>
	public Vector3 camOrPos;
	/// <summary>
	/// Three camera waypoints for each side, visited in order by CamEspirro.
	/// </summary>
	public Transform espDef1;
	public Transform espDef2;
	public Transform espDef3;
	public Transform espCim1;
	public Transform espCim2;
	public Transform espCim3;
	public Transform espEsq1;
	public Transform espEsq2;
	public Transform espEsq3;
	public Transform espDir1;
	public Transform espDir2;
	public Transform espDir3;

	public Vector3 orPos;
	public Vector3 orRot;
	public Vector3 rotBack;
	/// <summary>
	/// Seconds since the last reset, advanced by Update. A random status fires once it exceeds 4
	/// while HabilitarOrdemAnims is set. PlayEVolta, many cases and zerarTimiporTanto zero it.
	/// </summary>
	public float timi;
	public int nivelTedio;
	/// <summary>
	/// Playback speed Start gives most clips; the rest are fixed at 1.5.
	/// </summary>
	public float animSpeed;
	/// <summary>
	/// Cleared by the fall-and-rise cases and by setBackinUp.
	/// </summary>
	public bool backinup;
	public bool topingup;

	private string anim01 = string.Empty;
	private string anim02 = string.Empty;
	private string anim03 = string.Empty;
	private string anim04 = string.Empty;
	private string anim05 = string.Empty;
	private string anim06 = string.Empty;
	private string anim07 = string.Empty;
	private string anim08 = string.Empty;
	private string anim09 = string.Empty;
	private string anim10 = string.Empty;
	private string anim11 = string.Empty;
	private string anim12 = string.Empty;
	private string anim13 = string.Empty;
	private string anim14 = string.Empty;
	private string anim15 = string.Empty;
	private string anim16 = string.Empty;
	private string anim17 = string.Empty;
	private string anim18 = string.Empty;
	private string anim19 = string.Empty;
	private string anim20 = string.Empty;
	private string anim21 = string.Empty;
	private string anim22 = string.Empty;
	private string anim23 = string.Empty;
	private string anim24 = string.Empty;

	public GUIText textoacel;
	/// <summary>
	/// Turns on the random status picks in Update.
	/// </summary>
	public bool HabilitarOrdemAnims;
	public GameObject Juice;
	public GameObject ParticleChuva;
	public GameObject Chuva;
	public GameObject PocaDagua;
	public GameObject SombraObvanor;

	public GameObject MainCam;
	/// <summary>
	/// Cleared by crossFadeAnimation.
	/// </summary>
	public bool foraCentro;



	/// <summary>
	/// Reads the camera position first, while it is still unmoved. The Animation indexer returns
	/// null for a clip name it lacks, so every name set below must exist on obvanor or Start throws
	/// before reaching PlayEVolta.
	/// </summary>
	void Start () {

		camOrPos = MainCam.transform.position;

		obvanor.animation["Parado"].speed = animSpeed;
		obvanor.animation["TocaTela"].speed = 1.5f;
		obvanor.animation["OlhaLados"].speed = 1.5f;
		obvanor.animation["Cosquinha"].speed = animSpeed;
		obvanor.animation["CaiDireita"].speed = animSpeed;
		obvanor.animation["CaiEsquerda"].speed = animSpeed;
		obvanor.animation["Pulo"].speed = animSpeed;
		obvanor.animation["BatePe"].speed = animSpeed;
		obvanor.animation["ChamaAten"].speed = 1.5f;
		obvanor.animation["Standard"].speed = animSpeed;
		obvanor.animation["CairLevantarDir"].speed = animSpeed;
		obvanor.animation["CairLevantarEsq"].speed = animSpeed;
		obvanor.animation["RasteiraEsq"].speed = animSpeed;
		obvanor.animation["RasteiraDir"].speed = animSpeed;
		obvanor.animation["CaindoFundoDois"].speed = 1.5f;
		obvanor.animation["CaindoTelaDois"].speed = 1.5f;
		obvanor.animation["CorreDir"].speed = 1.5f;
		obvanor.animation["CorreEsq"].speed = 1.5f;
		
		// Puts the character into its base rotation and position for the current side.
		PlayEVolta("Standard");
	}


	void Update () {

	// Keeps counting even while a side change is in progress. Only the picks and the fallback
	// below are paused.
	timi += Time.deltaTime;
		  
		// Debug keys, read every frame regardless of side changes.
		if(Input.GetKeyDown("f"))
		{
			recebeStatus("TocaTela");
		}
		
		if(Input.GetKeyDown("d"))
		{
			recebeStatus("DarSusto");
		}
				if(Input.GetKeyDown("s"))
		{
			recebeStatus("Triste");
		}
		if(Input.GetKeyDown("a"))
		{
			recebeStatus("Girar");
		}
		
		// While a side change runs, there are no random picks and no fallback to Standard.
		if(!Globals.getInstance.changinSide){
		
		if(HabilitarOrdemAnims)
		{	
			// Random.Range with int arguments excludes 10, so the value is 0 to 9 and the default
			// branch is never reached. TocaTela sits on both 3 and 9, giving it 2 chances in 10.
			// Each pick runs PlayEVolta, which zeroes timi, so the next pick waits at least
			// another 4 seconds.
			if(timi>4)
				{
					switch(Random.Range(0,10))
					{
						case 0:
							recebeStatus("AndarCenario");
							break;
						case 1:
							recebeStatus("Triste");
							break;
						case 2:
							recebeStatus("CairBuraco");
							break;
						case 3:
							recebeStatus("TocaTela");
							break;
						case 4:
							recebeStatus("DarSusto");
							break;
						case 5:
							recebeStatus("DarSustoDois");
							break;
						case 6:
							recebeStatus("OlhaLados");
							break;
						case 7:
							recebeStatus("BatePe");
							break;
						case 8:
							recebeStatus("ChamaAten");
							break;
						case 9:
							recebeStatus("TocaTela");
							break;
						default:
							recebeStatus("OlhaLados");
							break;
							
					
					}
					
					
			}	
			
		}
		
		

		
		 // Once no clip is playing, falls back to Standard. It sets status directly rather than
		 // through recebeStatus, so oldStatus still holds the status before the one that just
		 // ended.
		 if(!obvanor.animation.isPlaying && !Globals.getInstance.distorcing)
		 {
		 Globals.getInstance.animating = false;
		 timi = 0;
		 status = "Standard";
		 statusManager();
		 
		 }
		 
		// Also zeroes timi while distorcing, when the fallback above is skipped.
		if(!obvanor.animation.isPlaying)
		{
			timi = 0;
		}
		
	}
	}


	/// <summary>
	/// Called by iTween when DarSusto's outward path completes. It walks the character back along
	/// the matching return path over 4 s after a 0.5 s delay. If no side flag is set, nothing
	/// moves.
	/// </summary>
	void voltarTrazCamera()
	{	
		
		
		if(ShakeManager.noDefault)
			{
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("Voltar"), "time", 4f, "easetype", "linear", "delay", 0.5f));
			}
		else if(ShakeManager.naEsquerda)
			{
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("VoltarEsq"), "time", 4f, "easetype", "linear", "delay", 0.5f));
			}
		else if(ShakeManager.naDireita)
			{
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("VoltarDir"), "time", 4f, "easetype", "linear", "delay", 0.5f));
			}
		else if(ShakeManager.noTeto)
			{
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("VoltarCim"), "time", 4f, "easetype", "linear", "delay", 0.5f));
			}
	}

	/// <summary>
	/// After 5.5 s plays OlhaLados by setting status directly, then after another 1.5 s clears
	/// animating and timi.
	/// </summary>
	IEnumerator nadaFaz()
	{
		yield return new WaitForSeconds(5.5f);
		status = "OlhaLados";
		statusManager();
		yield return new WaitForSeconds(1.5f);
		Globals.getInstance.animating = false;
		timi = 0;
	}


	/// <summary>
	/// Runs the case for the current status; an unknown status only logs an error. PlayEVolta stops
	/// every coroutine on this component and on tm, so in each case a coroutine must start after
	/// PlayEVolta or it is cut off at once.
	/// </summary>
	public void statusManager()
	{

	switch (status)
	{

		case "VoltarPosIni":
		PlayEVolta("Standard");
		break;

		case "CairFrente":
		if(oldStatus!="CairLevantarInvertido" && oldStatus!="CairLevantar")
		{
		PlayEVolta("CaindoTelaDois");
		StartCoroutine(tm.faceCaiLevanta());
		StartCoroutine(zerarTimiporTanto(2));
		animCounter.firedAnimation(status);
		// Hides the shadow for the clip's real duration, length divided by speed. For example, a 3
		// s clip at speed 1.5 keeps it hidden for 2 s before it fades back.
		fadeOutInSombra(obvanor.animation["CaindoTelaDois"].length/obvanor.animation["CaindoTelaDois"].speed);
		GameSong.PlaySoundOnce(18);
		}
		break;
		
		case "CairTraz":
		if(oldStatus!="CairLevantarInvertido" && oldStatus!="CairLevantar")
		{
		PlayEVolta("CaindoFundoDois");
		StartCoroutine(tm.faceCaiLevanta());
		StartCoroutine(zerarTimiporTanto(2));
		animCounter.firedAnimation(status);	
		fadeOutInSombra(obvanor.animation["CaindoFundoDois"].length/obvanor.animation["CaindoFundoDois"].speed);
		GameSong.PlaySoundOnce(18);
		}
		break;
		
		case "CairLevantar":
		PlayEVolta("CairLevantarDir");
		// Stop rewinds every state, so this CrossFade starts CairLevantarDir from its first frame
		// even if it was already playing.
		obvanor.animation.Stop();
		obvanor.animation.CrossFade("CairLevantarDir");
		backinup = false;
		animCounter.firedAnimation(status);
		StartCoroutine(zerarTimiporTanto(2));
		StartCoroutine(tm.faceCaiLevanta());
		GameSong.PlaySoundOnce(19);
		break;
		
		case "CairLevantarInvertido":
		PlayEVolta("CairLevantarEsq");
		obvanor.animation.Stop();
		obvanor.animation.CrossFade("CairLevantarEsq");
		backinup = false;
		animCounter.firedAnimation(status);
		StartCoroutine(zerarTimiporTanto(2));
		StartCoroutine(tm.faceCaiLevanta());
		GameSong.PlaySoundOnce(19);		
		break;	
		
		case "Pulo":
		if(oldStatus != status){
		PlayEVolta("Pulo");
		animCounter.firedAnimation(status);
		StartCoroutine(zerarTimiporTanto(2));
		tm.changeFace("Pulando");}
		break;
		
		// Skips PlayEVolta and does part of its cleanup inline: rain, juice, coroutines, camera
		// and shadow. It leaves the character's rotation and the melt value as they are.
		case "Cocegas":
		animCounter.firedAnimation(status);
		timi = 0;
		obvanor.animation.CrossFade("Cosquinha");
		timi = 0;
		iTween.Stop(obvanor.gameObject);	
		Vector3 orPosVoltaCocega = orPosDefault;
		if(ShakeManager.noTeto){ orPosVoltaCocega = orPosCima; }
		else if(ShakeManager.naDireita){ orPosVoltaCocega = orPosDireita; }
		else if(ShakeManager.naEsquerda){ orPosVoltaCocega = orPosEsquerda; }
		// The return tween is delayed by Cosquinha's current playback time. The side check runs
		// ceiling, right, left, and falls back to the default base when no flag is set.
		iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosVoltaCocega, "speed", 5f, "easetype", "linear", "delay", obvanor.animation["Cosquinha"].time));
		if(ParticleChuva.particleEmitter.emit){ParticleChuva.particleEmitter.emit = false;}
		if(Juice.renderer.enabled){Juice.renderer.enabled = false;}
		tm.StopAllCoroutines();
		StopAllCoroutines();
		iTween.MoveTo(MainCam.gameObject, iTween.Hash("position", camOrPos, "speed", 5f));
		iTween.FadeTo(SombraObvanor.gameObject, iTween.Hash("alpha", 0.2f, "time", 0.3f));
		tm.changeFace("Feliz");
		break;
		
		case "TouchEsquerda":
		PlayEVolta("CaiDireita");
		animCounter.firedAnimation(status);
		timi = 0;
		tm.changeFace("Desequilibrar");
		GameSong.PlaySoundOnce(1);
		break;
		
		case "TouchDireita":
		PlayEVolta("CaiEsquerda");
		animCounter.firedAnimation(status);
		timi = 0;
		tm.changeFace("Desequilibrar");
		GameSong.PlaySoundOnce(1);
		break;
		
		case "CorreDir":
		PlayEVolta("CorreDir");
		animCounter.firedAnimation(status);
		tm.changeFace("Feliz");
		StartCoroutine(zerarTimiporTanto(2));
		break;
		
		case "CorreEsq":
		PlayEVolta("CorreEsq");
		animCounter.firedAnimation(status);
		tm.changeFace("Feliz");
		StartCoroutine(zerarTimiporTanto(2));
		break;
		
		case "CutucoOlhoEsq":
		PlayEVolta("CutucoOlhoEsq");
		timi = 0;
		animCounter.firedAnimation(status);
		tm.changeFace("CutucoEsq");	
		GameSong.PlaySoundOnce(12);
		break;
		
		case "CutucoOlhoDir":
		PlayEVolta("CutucoOlhoDir");
		timi = 0;
		animCounter.firedAnimation(status);
		tm.changeFace("CutucoDir");
		GameSong.PlaySoundOnce(12);
		break;
		
		case "PulinhosEsq":
		timi = 0;
		animCounter.firedAnimation(status);
		tm.changeFace("Desequilibrar");
		PlayEVolta("PulinhosEsq");
		break;
		
		case "PulinhosDir":
		timi = 0;
		animCounter.firedAnimation(status);
		tm.changeFace("Desequilibrar");
		PlayEVolta("PulinhosDir");
		break;
		
		case "Girar":
		PlayEVolta("Girar");
		StartCoroutine(zerarTimiporTanto(2));
		animCounter.firedAnimation(status);
		tm.changeFace("Feliz");
		break;
		
		case "GirarEsq":
		PlayEVolta("GirarEsq");
		StartCoroutine(zerarTimiporTanto(2));
		animCounter.firedAnimation(status);
		tm.changeFace("Feliz");
		break;
		
		case "RasteiraEsq":
		PlayEVolta("RasteiraEsq");
		animCounter.firedAnimation(status);
		StartCoroutine(tm.faceCaiLevanta());
		StartCoroutine(zerarTimiporTanto(2));
		GameSong.PlaySoundOnce(12);
		break;
		
		case "RasteiraDir":
		PlayEVolta("RasteiraDir");
		animCounter.firedAnimation(status);
		StartCoroutine(tm.faceCaiLevanta());
		StartCoroutine(zerarTimiporTanto(2));
		GameSong.PlaySoundOnce(12);
		break;
		
		case "TomaSuco":
		PlayEVolta("Suco");
		StartCoroutine(zerarTimiporTanto(5));
		animCounter.firedAnimation(status);
		tm.changeFace("Standard");
		// Started after PlayEVolta so testesGerais does not stop it. Juice shows 1 s later and
		// hides 6 s later.
		StartCoroutine(ligarJuiceEFace());
		break;
		
		case "PegaFlor":
		PlayEVolta("Flor");
		StartCoroutine(zerarTimiporTanto(10));
		animCounter.firedAnimation(status);
		tm.changeFace("Standard");
		break;
		
		case "Espirro":
			if(oldStatus != status){
			PlayEVolta("Espirro");
			StartCoroutine(zerarTimiporTanto(5));
			animCounter.firedAnimation(status);
			StartCoroutine(CamEspirro());
			// Runs alongside the 5 s hold two lines up; the longer one keeps timi near zero for
			// about 7 s.
			StartCoroutine(zerarTimiporTanto(7));
			StartCoroutine(tm.espirro());
			
			}
		break;
		
		case "DarSusto":
		PlayEVolta("DarSusto");
		animCounter.firedAnimation(status);
		StartCoroutine(zerarTimiporTanto(10));
		StartCoroutine(tm.assustandoAnim());
		// Only the default-side tween has this callback; each side's path calls voltarTrazCamera
		// when it completes.
		if(ShakeManager.noDefault){iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("Ir"), "time", 2, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "voltarTrazCamera", "delay", 0.1f));}
		else if(ShakeManager.naEsquerda){iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("IrEsq"), "time", 2, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "voltarTrazCamera", "delay", 0.1f));}
		else if(ShakeManager.naDireita){iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("IrDir"), "time", 2, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "voltarTrazCamera", "delay", 0.1f));}
		else if(ShakeManager.noTeto){iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("IrCim"), "time", 2, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "voltarTrazCamera", "delay", 0.1f));} 	
		break;
		
		case "DarSustoDois":
		PlayEVolta("SairEsq");
		animCounter.firedAnimation(status);
		StartCoroutine(zerarTimiporTanto(10));
		StartCoroutine(tm.assustandoAnim());
		// Queued after SairEsq, so the jump-out and spin-back clips follow it without another
		// status call.
		obvanor.animation.PlayQueued("PuloSair");
		obvanor.animation.CrossFadeQueued("GiraVolta");	

		if(ShakeManager.noDefault)
		{
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("Ir"), "time", 2, "easetype", "linear", "delay", 0.1f));
			
			// A time of 0 makes a jump rather than a walk. Vector3.back is (0,0,-1), so at 3.6 s
			// the default base (0,-0.397,0) becomes (0,-0.397,-2.5). The tween below walks back to
			// the base over 2 s starting at 8 s.
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosDefault+Vector3.back*2.5f, "time", 0, "easetype", "linear", "delay", 3.6f));
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosDefault, "time", 2, "easetype", "linear", "delay", 8f));
			
		}
		else if(ShakeManager.naEsquerda)
		{
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("IrEsq"), "time", 2, "easetype", "linear", "delay", 0.1f));
			
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosEsquerda+Vector3.back*2.5f, "time", 0, "easetype", "linear", "delay", 3.6f));
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosEsquerda, "time", 2, "easetype", "linear", "delay", 8f));
		}
		else if(ShakeManager.naDireita)
		{
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("IrDir"), "time", 2, "easetype", "linear", "delay", 0.1f));
			
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosDireita+Vector3.back*2.5f, "time", 0, "easetype", "linear", "delay", 3.6f));
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosDireita, "time", 2, "easetype", "linear", "delay", 8f));
		}
		else if(ShakeManager.noTeto)
		{
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("path", iTweenPath.GetPath("IrCim"), "time", 2, "easetype", "linear", "delay", 0.1f));
			
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosCima+Vector3.back*2.5f, "time", 0, "easetype", "linear", "delay", 3.6f));
			iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosCima, "time", 2, "easetype", "linear", "delay", 8f));
		}	

		break;
		
		case "StopAll":
		tm.changeFace("Standard");
		obvanor.animation.Stop();
		break;
		
		case "Standard":
		PlayEVolta("Standard");
		tm.changeFace("Standard");
		break;
		
		case "BatePe":
		PlayEVolta("BatePe");
		animCounter.firedAnimation(status);
		tm.changeFace("Levantando");
		StartCoroutine(zerarTimiporTanto(2));
		GameSong.PlaySoundOnce(0);
		break;
		
		case "ChamaAten":
		PlayEVolta("ChamaAten");
		timi = 0;
		animCounter.firedAnimation(status);
		tm.changeFace("Ocioso");
		break;
		
		// Plays Parado, then runs StopAll through a nested statusManager call before clearing
		// moving.
		case "Idle":
		obvanor.animation.Play("Parado");
		status = "StopAll";
		statusManager();
		moving = false;
		break;

		case "stop":
		moving = false;
		break;
		
		case "DancaDois":
		if(oldStatus != status)
		{
			PlayEVolta("DancaTres");
			animCounter.firedAnimation(status);
			tm.changeFace("Ocioso");
			StartCoroutine(zerarTimiporTanto(5));
			fadeOutInSombra(obvanor.animation["DancaTres"].length/obvanor.animation["DancaTres"].speed);
		}
		break;
		
		case "DancaUm":
		if(oldStatus != status)
		{		
			testesGerais();
			PlayEVolta("DancaUm");	
			animCounter.firedAnimation(status);
			tm.changeFace("Ocioso");
		}
		break;
		
		case "OlhaLados":
		PlayEVolta("OlhaLados");
		animCounter.firedAnimation(status);
		tm.changeFace("Standard");
		StartCoroutine(zerarTimiporTanto(2));
		GameSong.PlaySoundOnce(1);
		break;
		
		case "TocaTela":
		PlayEVolta("TocaTela");
		StartCoroutine(zerarTimiporTanto(7));
		animCounter.firedAnimation(status);
		StartCoroutine(tm.faceTocaTela());
		fadeOutInSombra(obvanor.animation["TocaTela"].length/obvanor.animation["TocaTela"].speed);

		// Walks to the side's point in 1.5 s, then back to the base 6 s later, inside the 7 s hold
		// on timi.
		if(ShakeManager.noDefault){ iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", pointDefault.position, "time", 1.5f, "easetype", "linear"));
		iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosDefault, "time", 1.5f, "easetype", "linear", "delay", 6f));
		}
		else if(ShakeManager.naEsquerda){ iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", pointEsquerda.position, "time", 1.5f, "easetype", "linear"));
		iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosEsquerda, "time", 1.5f, "easetype", "linear", "delay", 6f));
		}
		else if(ShakeManager.naDireita){ iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", pointDireita.position, "time", 1.5f, "easetype", "linear"));
		iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosDireita, "time", 1.5f, "easetype", "linear", "delay", 6f));
		}
		else if(ShakeManager.noTeto){ iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", pointCima.position, "time", 1.5f, "easetype", "linear"));
		iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosCima, "time", 1.5f, "easetype", "linear", "delay", 6f));
		}
		break;
		
		case "CairBuraco":
		// Only the default side has this fall. The other sides do nothing for this status.
		if(ShakeManager.noDefault)
		{
		PlayEVolta("CairBuracoEsq");
		StartCoroutine(zerarTimiporTanto(10));
		fadeOutInSombra(obvanor.animation["CairBuracoEsq"].length/obvanor.animation["CairBuracoEsq"].speed);
		obvanor.animation.PlayQueued("CairTeto");
		animCounter.firedAnimation(status);
		StartCoroutine(changeFaceTimado("CaiBuraco", 2f));
		// Sets the melt effect on the first material. testesGerais puts it back to -10 on the next
		// PlayEVolta.
		obvanorRender.materials[0].SetFloat("_DistMelt",-4.5f);
		}
		break;

		case "AndarCenario":
		PlayEVolta("AndarCenario");
		StartCoroutine(zerarTimiporTanto(5));
		fadeOutInSombra(obvanor.animation["AndarCenario"].length/obvanor.animation["AndarCenario"].speed);
		animCounter.firedAnimation(status);
		tm.changeFace("Feliz");
		break;
		
		case "Triste":
		PlayEVolta("Triste");
		StartCoroutine(zerarTimiporTanto(10));
		// Rain starts 6 s in and stops 3 s later, unless a later PlayEVolta stops this coroutine
		// first.
		StartCoroutine(ativarChuva());
		animCounter.firedAnimation(status);
		tm.changeFace("Triste");
		GameSong.PlaySoundOnce(7);
		break;
		
		case "CutucoBarriga":
		PlayEVolta("CutucoBarriga");
		StartCoroutine(zerarTimiporTanto(2));
		animCounter.firedAnimation(status);
		tm.changeFace("Desequilibrar");
		fadeOutInSombra(obvanor.animation["CutucoBarriga"].length/obvanor.animation["CutucoBarriga"].speed);
		break;
		
		default:
		Debug.LogError("Este estado nao existe");
		break;
	}

	}

	/// <summary>
	/// Common start for most statuses. It clears the previous status's effects, zeroes timi, then
	/// over 0.5 s turns the character to 0, 90, 180 or 270 degrees on z for the default, left,
	/// ceiling or right side and moves it to that side's base. With no flag set it does not turn
	/// but still moves to the default base. The crossfade runs last.
	/// </summary>
	public void PlayEVolta(string animation)
	{
		testesGerais();
		timi = 0;
		
		if(ShakeManager.noDefault){iTween.RotateTo(obvanor.gameObject, iTween.Hash("rotation", new Vector3(0f,180f,0f), "time", 0.5f));}
			else if(ShakeManager.naEsquerda){iTween.RotateTo(obvanor.gameObject, iTween.Hash("rotation", new Vector3(0f,180f,90f), "time", 0.5f));}
			else if(ShakeManager.noTeto){iTween.RotateTo(obvanor.gameObject, iTween.Hash("rotation", new Vector3(0f,180f,180f), "time", 0.5f));}
			else if(ShakeManager.naDireita){iTween.RotateTo(obvanor.gameObject, iTween.Hash("rotation", new Vector3(0f,180f,270f), "time", 0.5f));}
		
		Vector3 orPosVoltaPlayNormal = orPosDefault;
		if(ShakeManager.noTeto){ orPosVoltaPlayNormal = orPosCima; }
		else if(ShakeManager.naDireita){ orPosVoltaPlayNormal = orPosDireita; }
		else if(ShakeManager.naEsquerda){ orPosVoltaPlayNormal = orPosEsquerda; }
		
		iTween.MoveTo(obvanor.gameObject, iTween.Hash("position", orPosVoltaPlayNormal, "time", 0.5f, "easetype", "linear"));
		
		obvanor.animation.CrossFade(animation);
	}

	void crossFadeAnimation(string animation)
	{
		obvanor.animation.CrossFade(animation);
		foraCentro = false;
	}

	/// <summary>
	/// Stopping all coroutines here also ends timed effects from the previous status: timi holds,
	/// rain, juice, the sneeze camera and delayed faces. The camera and shadow tweens are stopped
	/// before new ones start, so stale tweens cannot pull them elsewhere.
	/// </summary>
	void testesGerais()
	{
	  	if(ParticleChuva.particleEmitter.emit){ParticleChuva.particleEmitter.emit = false;}
		if(Juice.renderer.enabled){Juice.renderer.enabled = false;}
	  	tm.StopAllCoroutines();
		StopAllCoroutines();
		iTween.Stop(MainCam.gameObject);
		iTween.MoveTo(MainCam.gameObject, iTween.Hash("position", camOrPos, "speed", 5f));
		iTween.Stop(SombraObvanor.gameObject);
		iTween.FadeTo(SombraObvanor.gameObject, iTween.Hash("alpha", 0.2f, "time", 0.3f));
		obvanorRender.materials[0].SetFloat("_DistMelt",-10f);
	}

	/// <summary>
	/// Fades the shadow out in 0.3 s, then back to 0.2 after timetoBack seconds, the length of the
	/// clip it covers.
	/// </summary>
	void fadeOutInSombra(float timetoBack){
		iTween.FadeTo(SombraObvanor.gameObject, iTween.Hash("alpha", 0, "time", 0.3f));
		iTween.FadeTo(SombraObvanor.gameObject, iTween.Hash("alpha", 0.2f, "time", 0.3f, "delay", timetoBack));
	}

	/// <summary>
	/// Fades the shadow fully in or fully out, unlike the 0.2 alpha used elsewhere.
	/// </summary>
	void SwitchSombra(bool OnOff){
		if(OnOff)
		{
		iTween.FadeTo(SombraObvanor.gameObject, iTween.Hash("alpha", 1, "time", 0.3f));
		}
		else
		{
		iTween.FadeTo(SombraObvanor.gameObject, iTween.Hash("alpha", 0, "time", 0.3f));
		}
	}

	/// <summary>
	/// Picks the side's three waypoints, with the default set when no other flag is set. It then
	/// moves the camera at 0.2 s, 1.4 s and 2.6 s, shakes it at 2.8 s and returns it to camOrPos at
	/// 2.9 s. Each step is skipped once status is no longer Espirro.
	/// </summary>
	IEnumerator CamEspirro ()
	{
			Vector3 pos1 = espDef1.position;
			Vector3 pos2 = espDef2.position;
			Vector3 pos3 = espDef3.position;
			
			if(ShakeManager.noTeto)
			{
			pos1 = espCim1.position;
			pos2 = espCim2.position;
			pos3 = espCim3.position;
			}
			else if(ShakeManager.naEsquerda)
			{
			pos1 = espEsq1.position;
			pos2 = espEsq2.position;
			pos3 = espEsq3.position;
			}
			else if(ShakeManager.naDireita)
			{
			pos1 = espDir1.position;
			pos2 = espDir2.position;
			pos3 = espDir3.position;
			}

			yield return new WaitForSeconds(0.2f);
			if(status=="Espirro")
			{
			iTween.MoveTo(MainCam.gameObject, iTween.Hash("position", pos1, "time", 0.3f, "easetype", "linear"));
			}
			yield return new WaitForSeconds(1.2f);
			if(status=="Espirro")
			{
			iTween.MoveTo(MainCam.gameObject, iTween.Hash("position", pos2, "time", 0.3f, "easetype", "linear"));
			}
			yield return new WaitForSeconds(1.2f);
			if(status=="Espirro")
			{
			iTween.MoveTo(MainCam.gameObject, iTween.Hash("position", pos3, "time", 0.3f, "easetype", "linear"));
			}
			
			yield return new WaitForSeconds(0.2f);
			if(status=="Espirro")	
			{
			iTween.ShakeRotation(MainCam, iTween.Hash("amount", new Vector3(2f,2f,2f), "time", 1));
			}
			yield return new WaitForSeconds(0.1f);
			if(status=="Espirro")	
			{
			iTween.MoveTo(MainCam.gameObject, iTween.Hash("position", camOrPos, "time", 0.3f));
			}

	}

	/// <summary>
	/// Clears both flags 0.5 s after it starts.
	/// </summary>
	IEnumerator setBackinUp() {
	    yield return new WaitForSeconds(0.5f);
	    backinup = false;
	    topingup = false;
	}

	/// <summary>
	/// Sets the face after the given delay.
	/// </summary>
	IEnumerator changeFaceTimado(string face, float time)
	{
	yield return new WaitForSeconds(time);
	tm.changeFace(face);
	yield return new WaitForSeconds(2.5f);
	}

	/// <summary>
	/// Juice shows at 1 s, the drinking face and sound at 2 s, the Standard face at 4 s, and juice
	/// hides at 6 s.
	/// </summary>
	IEnumerator ligarJuiceEFace()
	{
	yield return new WaitForSeconds(1f);
	Juice.renderer.enabled = true;
	yield return new WaitForSeconds(1f);
	tm.changeFace("Tomando");
	GameSong.PlaySoundOnce(16);
	yield return new WaitForSeconds(2f);
	tm.changeFace("Standard");
	yield return new WaitForSeconds(2f);
	Juice.renderer.enabled = false;
	}

	/// <summary>
	/// Zeroes timi at 0, 1, up to seconds minus 1. For seconds 2 the last reset is at 1 s, so a
	/// random pick can come about 5 s after the start. With 0 or fewer seconds it does nothing.
	/// </summary>
	IEnumerator zerarTimiporTanto(int seconds)
	{
		int i = 0;
		while(i<seconds)
		{
			timi = 0;
			yield return new WaitForSeconds(1f);
			i++;
		}
	}

	IEnumerator ativarChuva()
	{
	yield return new WaitForSeconds(6f);
	ParticleChuva.particleEmitter.emit = true;
	yield return new WaitForSeconds(3f);
	ParticleChuva.particleEmitter.emit = false;
	}

	/// <summary>
	/// Clears the global movement and animation flags, re-enables the shadow renderer and schedules
	/// setBackinUp.
	/// </summary>
	void setNotAnimating()
	{
	Globals.getInstance.Movin = false;
	Globals.getInstance.animating = false;
	StartCoroutine(setBackinUp());
	SombraObvanor.renderer.enabled = true;
	timi = 0;
	}

	/// <summary>
	/// Entry point for triggering a status. oldStatus must be stored before status changes so the
	/// repeat checks in statusManager compare against the previous call.
	/// </summary>
	public void recebeStatus(string statusAtual)
	{
		oldStatus = status;
		status = statusAtual;
		statusManager();
	}
}
