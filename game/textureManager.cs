/*
 * Swaps the character's face and body textures. changeFace maps a name to one of the face textures
 * and writes it to material 0 of obvanor's renderer, falling back to Standard with an error log
 * for unknown names. The coroutines chain faces with fixed waits and must be started with
 * StartCoroutine. setTexture alternates body textures between two materials and raises
 * increase/decrease flags for them, and changeColor captures the fill material's colour and raises
 * changePreen.
 */
using UnityEngine;
using System.Collections;

public class TextureManager : MonoBehaviour {

    //faces do obvanor
    public Texture2D faceAtual;
    public GameObject obvanor;
    public Texture2D Ocioso;
    public Texture2D Feliz;
    public Texture2D Pulando;
    public Texture2D Standard;
    public Texture2D Caindo;
    public Texture2D Levantando;
    public Texture2D Desequilibrar;
    public Texture2D AssustadoDir;
    public Texture2D AssustadoEsq;
    public Texture2D CutucoOlhoDir;
    public Texture2D CutucoOlhoEsq;
    public Texture2D Triste;
    public Texture2D CaiBuraco;
    public Texture2D Tomando;
    public Texture2D Espirro;
    public Texture2D assustando;
    public Texture2D tocaTela;
    
    

    //corpo do obvanor
    public Texture2D Flores;
    public Texture2D Bolinhas;
    public Texture2D Listras;
    

    //animação do corpo
    public int tex_a_mudar = 2;
    public Material txtMaterialUm;
    public Material txtMaterialDois;



    //novo ID
    public Color corPreenchimento;
    public Material txtMaterialPreenchimento;







    void Start()
    {
        setFace();
        // Start overwrites txtMaterialBase and txtMaterialPreenchimento with the renderer's
        // materials 0 and 1, replacing whatever the inspector held.
        txtMaterialBase = obvanor.renderer.materials[0];
        txtMaterialPreenchimento = obvanor.renderer.materials[1];
    }


    //material base(onde fica a cor de base do Obvanor e citristes)
    public Material txtMaterialBase;



    //alteração da textura da base para a de preenchimento,a fim de mudar a cor dele!
    public bool changePreen = false;
    public GameObject MainCan;

    public void changeColor() {
        // Copies the current _Color of the fill material into corPreenchimento and sets
        // changePreen; this class never reads or clears that flag.
        corPreenchimento = txtMaterialPreenchimento.GetColor("_Color");
        changePreen = true;
    }

    public bool decreaseUm = false;
    public bool increaseUm = false;
    public bool decreaseDois = false;
    public bool increaseDois = false;
    
    public void changeTexture(string tex)
    {
        // Names other than these three fall through the switch and change nothing.
        switch (tex)
        {
            case "Flores":
                setTexture(Flores);
                break;
            case "Bolinhas":
                setTexture(Bolinhas);
                break;
            case "Listras":
                setTexture(Listras);
                break;
        }
    }

    public void setTexture(Texture2D tx)
    {
        // Example: starting at 2, the first call puts the texture on Dois and sets decreaseUm and
        // increaseDois. The second call puts the next texture on Um and sets decreaseDois and
        // increaseUm. The flags are only ever set here, never cleared.
        if (tex_a_mudar == 2)
        {
            txtMaterialDois.mainTexture = tx;
            decreaseUm = true;
            increaseDois = true;
            tex_a_mudar = 1;
        }
        else
        {
            txtMaterialUm.mainTexture = tx;
            decreaseDois = true;
            increaseUm = true;
            tex_a_mudar = 2;
        }
    }
    public void changeFace(string face)
    {
        // Names are matched exactly and case-sensitively. "Assustando" and "TocaTela" load the
        // lower-case fields, and "CutucoEsq" and "CutucoDir" load CutucoOlhoDir and CutucoOlhoEsq.
        switch (face)
        {
            case "Ocioso":
                faceAtual = Ocioso;
                setFace();
                break;
            case "Feliz":
                faceAtual = Feliz;
                setFace();
                break;
            case "Pulando":
                faceAtual = Pulando;
                setFace();
                break;
            case "Standard":
                faceAtual = Standard;
                setFace();
                break;
            case "Caindo":
                faceAtual = Caindo;
                setFace();
                break;
            case "Levantando":
                faceAtual = Levantando;
                setFace();
                break;
            case "Desequilibrar":
                faceAtual = Desequilibrar;
                setFace();
                break;
            case "AssustadoDir":
                faceAtual = AssustadoDir;
                setFace();
                break;
            case "AssustadoEsq":
                faceAtual = AssustadoEsq;
                setFace();
                break;
            case "CutucoEsq":
                faceAtual = CutucoOlhoDir;
                setFace();
                break;
            case "CutucoDir":
                faceAtual = CutucoOlhoEsq;
                setFace();
                break;
            case "Triste":
                faceAtual = Triste;
                setFace();
                break;
            case "CaiBuraco":
                faceAtual = CaiBuraco;
                setFace();
                break;
            case "Tomando":
                faceAtual = Tomando;
                setFace();
                break;
            case "Espirro":
                faceAtual = Espirro;
                setFace();
                break;
            case "Assustando":
                faceAtual = assustando;
                setFace();
                break;
            case "TocaTela":
                faceAtual = tocaTela;
                setFace();
                break;
            default:
                faceAtual = Standard;
                setFace();
                Debug.LogError("Nao existe Face, foi definida a Standard");
                break;
        }
    }
    public void setFace()
    {
        // Writes to material 0, the same slot Start stores as txtMaterialBase.
        obvanor.renderer.materials[0].mainTexture = faceAtual;
    }

    public IEnumerator faceCaiLevanta()
    {
        // Shows Caindo for 0.7 seconds, then Levantando, which stays until another face is set.
        changeFace("Caindo");
        
        yield return new WaitForSeconds(0.7f);
        
        changeFace("Levantando");
        
    }

    public IEnumerator faceTocaTela()
    {
        
        // Runs 5.4 seconds in all: Standard for 1.7 s and Ocioso for 1.7 s, then TocaTela with the
        // camera shake starting 0.3 s in, and Standard again 1.7 s after that.
        changeFace("Standard");
        
        yield return new WaitForSeconds(1.7f);
        
        changeFace("Ocioso");
        
        yield return new WaitForSeconds(1.7f);
        
        
        changeFace("TocaTela");
        
        yield return new WaitForSeconds(0.3f);

        tremeTela();
        
        yield return new WaitForSeconds(1.7f);
        
        changeFace("Standard");
    }

    public IEnumerator espirro()
    {
        
        // Alternates Espirro and Desequilibrar three times each, 3.5 seconds in all (0.7 + 4 × 0.5
        // + 0.8), then returns to Standard.
        changeFace("Espirro");
        
        yield return new WaitForSeconds(0.7f);
        
        changeFace("Desequilibrar");
        
        yield return new WaitForSeconds(0.5f);
        
        changeFace("Espirro");
        
        yield return new WaitForSeconds(0.5f);
        
        changeFace("Desequilibrar");
        
        yield return new WaitForSeconds(0.5f);
        
        changeFace("Espirro");
        
        yield return new WaitForSeconds(0.5f);
        
        changeFace("Desequilibrar");
        
        yield return new WaitForSeconds(0.8f);
        
        changeFace("Standard");
        
    }

    public IEnumerator assustandoAnim()
    {
        // Shows Assustando for 3 seconds and Feliz for 5, then Standard, 8 seconds in all.
        changeFace("Assustando");

        yield return new WaitForSeconds(3f);
        
        changeFace("Feliz");
        
        yield return new WaitForSeconds(5f);
        
        changeFace("Standard");
        
    }

    void tremeTela()
    {
        // Shakes MainCan's rotation by up to 0.5 on each axis for 1 second.
        iTween.ShakeRotation(MainCan, iTween.Hash("amount",new Vector3(0.5f,0.5f,0.5f),"time",1));
    }
}
