/*
 * Moves the character model between four positions (default, left, right, top) from device tilt
 * and plays fall animations on sharp jolts. Each frame it pushes the four static position flags to
 * Globals and keeps the last 10 raw accelerometer z readings. It compares the averages of the
 * older and newer halves: a gap over 1.25 sends "CairTraz" or "CairFrente" to AnimManager. When
 * the gap is under 0.5 and no fall status is playing, the normalized tilt (or keys r, t, y, e)
 * picks a target. The transition from the current flag then runs an iTween path and rotation, and
 * the flags are reset so only the target is set. Every move is skipped while
 * Globals.getInstance.ttt is 5.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeManager : MonoBehaviour {

    public AnimManager AnimationManager;
    /// <summary>
    /// Duration of the rotation tween in each transition; the path move always takes 0.2 seconds.
    /// </summary>
    public float tempoRot;
    public Transform model;
    //booleanos referentes à posição do obvanor na hora da edição
    public static bool naEsquerda = false;
    public static bool naDireita = false;
    public static bool noDefault = true;
    public static bool noTeto = false;
    //BG!
    public GameObject fundo;
    public Texture2D[] fundos = new Texture2D[3];
    public Texture2D[] boxes;
    public Renderer box;







    /// <summary>
    /// acelnorm and aclX/aclY/aclZ come from AccelerationHelper normalized to length 1, while
    /// accelZ is the raw Input.acceleration.z used for jolt detection.
    /// </summary>
    private Vector3 acelnorm;
    private float aclX;
    private float aclY;
    private float aclZ;
    private float accelZ;
    /// <summary>
    /// Sliding window of the last 10 accelZ readings, oldest first.
    /// </summary>
    private List<float> deltaZ = new List<float>();
    // Use this for initialization
    void Start()
    {
        // accelZ is still 0 here, so the window starts as ten zeros and the first readings are
        // compared against 0.
        for (int i = 0; i < 10; i++)
        {
            deltaZ.Add(accelZ);
        }
    }

    // Update is called once per frame
    void Update()
    {
        Globals.getInstance.posDefault = noDefault;
        Globals.getInstance.posDireita = naDireita;
        Globals.getInstance.posEsquerda = naEsquerda;
        Globals.getInstance.posCima = noTeto;



        AccelerationHelper.OnUpdate();
        acelnorm = Vector3.Normalize(AccelerationHelper.Acceleration);
        aclX = acelnorm.x;
        aclY = acelnorm.y;
        aclZ = acelnorm.z;
        accelZ = Input.acceleration.z;

        // Dropping the oldest reading and appending the newest keeps the count at 10.
        deltaZ.RemoveAt(0);
        deltaZ.Add(accelZ);
        float med1 = 0, med2 = 0;

        // med1 averages indices 0 to 4 and med2 indices 5 to 9, since 10 / 2 is 5 in integer
        // division. Example: an older half averaging -0.8 and a newer half averaging 0.6 give delt
        // 1.4, above 1.25, so CairFrente is sent.
        for (int i = 0; i < deltaZ.Count / 2; i++)
        {
            med1 += deltaZ[i];
            med2 += deltaZ[i + deltaZ.Count / 2];
        }
        med1 /= deltaZ.Count / 2;
        med2 /= deltaZ.Count / 2;

        float delt = med2 - med1;
        if (Mathf.Abs (delt)>1.25f)
        {
            // Here delt is below -1.25, a sharp drop, which sends CairTraz.
            if (delt <= 0)
            {
                AnimationManager.recebeStatus("CairTraz");
            }
            else if (delt > 0)
            {
                AnimationManager.recebeStatus("CairFrente");
            }
            // Filling the whole window with one value makes both halves start out equal, so the
            // same jolt is not counted again in the next frames. The fill value is the normalized
            // aclZ, not the raw accelZ.
            for (int i = 0; i < deltaZ.Count; i++)
            {
                deltaZ[i] = aclZ;
            }
        }
        else if ((Mathf.Abs(delt) < 0.5f)&&(AnimManager.status!= "CairTraz") && (AnimManager.status != "CairFrente"))
        {
            // Right: aclX at least 0.5 with aclY within ±0.2, or key r. Only the transition from
            // the current flag runs, so when the model is already right, no tween starts and the
            // flags end as before.
            if ((aclX >= 0.5f && aclY >= -0.2f && aclY <= 0.2f) || Input.GetKeyDown("r"))
            {
                if(Globals.getInstance.ttt != 5)
                {
                    if (noDefault)
                    {
                        padraoParaDireita();
                    }
                    if (naEsquerda)
                    {
                        esquerdaParaDireita();
                    }
                    if (noTeto)
                    {
                        cimaParaDireita();
                    }
                    falseBools();
                    naDireita = true;
                }
            }
            // Left: aclX at most -0.5 with aclY within ±0.2, or key t.
            if ((aclX <= -0.5f && aclY >= -0.2f && aclY <= 0.2f) || Input.GetKeyDown("t"))
            {
                if (Globals.getInstance.ttt != 5)
                {
                    if (noDefault)
                    {
                        padraoParaEsquerda();
                    }
                    if (naDireita)
                    {
                        direitaParaEsquerda();
                    }
                    if (noTeto)
                    {
                        cimaParaEsquerda();
                    }
                    falseBools();
                    naEsquerda = true;
                }
            }
            // Default: aclX within ±0.2 and aclY below -0.5, or key y.
            if (( aclX >= -0.2f && aclX <= 0.2f && aclY < -0.5f) || Input.GetKeyDown("y"))
            {
                if (Globals.getInstance.ttt != 5)
                {
                    if (naEsquerda)
                    {
                        esquerdaParaPadrao();
                    }
                    if (naDireita)
                    {
                        direitaParaPadrao();
                    }
                    if (noTeto)
                    {
                        cimaParaPadrao();
                    }

                    falseBools();
                    noDefault = true;
                }
            }
            // Top: aclY at least 0.5 and aclX strictly within ±0.2, or key e.
            if (( aclY >= 0.5f && aclX < 0.2f && aclX > -0.2f) || Input.GetKeyDown("e"))
            {
                if (Globals.getInstance.ttt != 5)
                {
                    if (noDefault)
                    {
                        padraoParaCima();
                    }
                    if (naEsquerda)
                    {
                        esquerdaParaCima();
                    }
                    if (naDireita)
                    {
                        direitaParaCima();
                    }
                    falseBools();
                    noTeto = true;
                }
            }
        }
        
    }


    void setToIdle() {
        AnimationManager.recebeStatus("idle");
        Globals.getInstance.changinSide = true;
    }


    /// <summary>
    /// Clears all four position flags; every move calls this just before setting its target flag.
    /// </summary>
    void falseBools() {
        naEsquerda = false;
        naDireita = false;
        noDefault = false;
        noTeto = false;
    }
    /// <summary>
    /// Each transition sends a status to AnimManager, moves the model along the named iTweenPath in
    /// 0.2 seconds and rotates it to (0, 180, z) over tempoRot. The z value is 90 for left, 270 for
    /// right, 180 for top and 0 for default. The ttt check repeats the one in Update.
    /// </summary>
    void padraoParaEsquerda()
    {
        if (Globals.getInstance.ttt != 5)
        {
            // This transition, esquerdaParaCima, direitaParaPadrao and cimaParaDireita send
            // CairLevantarInvertido; the others send CairLevantar.
            AnimationManager.recebeStatus("CairLevantarInvertido");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Default->Esquerda"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 90), "time", tempoRot));
        }

    }

    void padraoParaCima()
    {

        if (Globals.getInstance.ttt != 5)
        {
            AnimationManager.recebeStatus("CairLevantar");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Default->Cima"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 180), "time", tempoRot));
        }

    }
    void padraoParaDireita()
    {
        if (Globals.getInstance.ttt != 5)
        {


            AnimationManager.recebeStatus("CairLevantar");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Default->Direita"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 270), "time", tempoRot));
        }

    }
    void esquerdaParaPadrao()
    {

        if (Globals.getInstance.ttt != 5)
        {
            AnimationManager.recebeStatus("CairLevantar");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Esquerda->Default"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 00), "time", tempoRot));
        }

    }
    void esquerdaParaDireita()
    {
        if (Globals.getInstance.ttt != 5)
        {
            AnimationManager.recebeStatus("CairLevantar");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Esquerda->Direita"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 270), "time", tempoRot));
        }
    }
    void esquerdaParaCima()
    {
        if (Globals.getInstance.ttt != 5)
        {
            AnimationManager.recebeStatus("CairLevantarInvertido");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Esquerda->Cima"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 180), "time", tempoRot));
        }

    }
    void direitaParaPadrao()
    {

        if (Globals.getInstance.ttt != 5)
        {
            AnimationManager.recebeStatus("CairLevantarInvertido");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Direita->Default"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 00), "time", tempoRot));
        }
    }
    void direitaParaEsquerda()
    {
        if (Globals.getInstance.ttt != 5)
        {
             
            AnimationManager.recebeStatus("CairLevantar");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Direita->Esquerda"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 90), "time", tempoRot));
        }
    }
    void direitaParaCima()
    {


        if (Globals.getInstance.ttt != 5)
        {
            AnimationManager.recebeStatus("CairLevantar");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Direita->Cima"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 180), "time", tempoRot));
        }
    }
    void cimaParaPadrao()
    {

        if (Globals.getInstance.ttt != 5)
        {
            AnimationManager.recebeStatus("CairLevantar");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Cima->Default"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 00), "time", tempoRot));
        }
    }
    void cimaParaDireita()
    {
        if (Globals.getInstance.ttt != 5)
        {
            AnimationManager.recebeStatus("CairLevantarInvertido");
           
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Cima->Direita"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 270), "time", tempoRot));
        }
    }
    void cimaParaEsquerda()
    {

        if (Globals.getInstance.ttt != 5)
        {
            AnimationManager.recebeStatus("CairLevantar");
            iTween.MoveTo(this.model.gameObject, iTween.Hash("path", iTweenPath.GetPath("Cima->Esquerda"), "time", .2f));
            iTween.RotateTo(this.model.gameObject, iTween.Hash("rotation", new Vector3(0, 180, 90), "time", tempoRot));
        }
    }
}
