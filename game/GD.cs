/*
 * Builds a character's look from assets loaded through Resources and saves two power-up counts.
 * RandomObvanorCustom picks a random head, body, mouth, eyes and skate from text lists with one
 * name per line, then attaches or applies each one to the given transforms and renderers, tinting
 * them with one random color. The other Obvanor methods apply the selection held in the public
 * static fields instead. AssetNeo and CombineHeadAndBody pass their picks through private static
 * fields, so they must run before those fields are read. SaveTurbo and SaveStar write through
 * CryptoPlayerPrefs and mirror the count into UserInfo.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class GD : MonoBehaviour {
	/// <summary>
	/// Stored selection read by ObvanorBody, ObvanorHead and ObvanorFace; RandomObvanorCustom
	/// neither reads nor writes these fields.
	/// </summary>
	public static Color ObvanorColor=Color.white;
	public static string Head=string.Empty;
	public static string mouth=string.Empty;
	public static string eyes=string.Empty;
	public static string BodyName=string.Empty;
	static Vector3 HeadsPosition=new Vector3(0f,0f,0f);

	
	/// <summary>
	/// Returns the random color it applied: each channel is in 0 to 1 and alpha is fixed at 1.
	/// </summary>
	public static Color RandomObvanorCustom(Renderer body,Transform head,Transform face,Transform obvanorSkatePivot) {
        Color myColor = new Color(Random.value,Random.value,Random.value,1f);

        skate = AssetNeo("ListSkates");
        eye = AssetNeo("ListEyes");
        mouths = AssetNeo("ListMouths");
        // Sets neoHead and bodies, which the head and body branches below read.
        CombineHeadAndBody();

        if (!string.IsNullOrEmpty(neoHead)) {
            GameObject headObject = Instantiate(Resources.Load("HeadsGameplay/" + neoHead, typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;

            if (headObject.transform.childCount > 0) {
                foreach (Transform child in headObject.transform) {
                    // Only direct children are visited. A child carrying SyncWithCharColor loses
                    // that component and gets myColor set directly; children without it keep their
                    // own material.
                    if (child.GetComponent<SyncWithCharColor>() != null) {
                        Destroy(child.GetComponent<SyncWithCharColor>());
                        child.renderer.material.color = myColor;
                    }
                }
            }
            if (headObject.GetComponent<SyncWithCharColor>() != null) {
                Destroy(headObject.GetComponent<SyncWithCharColor>());
                headObject.renderer.material.color = myColor;
            }
            // Parenting happens first, so the rotation, position and scale that follow are
            // relative to head.
            headObject.transform.parent = head;
            headObject.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
            headObject.transform.localPosition = HeadsPosition;
            headObject.transform.localScale = Vector3.one;
        }
        if (!string.IsNullOrEmpty(bodies)) {
            Texture bodyTexture = Resources.Load("BodiesGameplay/" + bodies, typeof(Texture)) as Texture;
            // Slot 0 takes the tint and slot 1 takes the texture, so the body renderer needs at
            // least two materials.
            body.materials[0].color = myColor;
            body.materials[1].mainTexture = bodyTexture;
        }
        if (!string.IsNullOrEmpty(mouths)) {
            Texture mouthTexture = Resources.Load("Obvanor/MouthsZX/" + mouths, typeof(Texture)) as Texture;
            if (face != null) {
                face.renderer.materials[0].mainTexture = mouthTexture;
            }
        }
        if (!string.IsNullOrEmpty(eye)) {
            Texture eyesTexture = Resources.Load("Obvanor/EyesZX/" + eye, typeof(Texture)) as Texture;
            if (face != null) {
                face.renderer.materials[1].mainTexture = eyesTexture;
            }
        }
        if (!string.IsNullOrEmpty(skate)) {
            // Child 0 is read before the new skate is parented, so it hides the pivot's existing
            // first child.
            obvanorSkatePivot.transform.GetChild(0).renderer.enabled = false;
            GameObject skateObject = Instantiate(Resources.Load("Skates/" + skate, typeof(GameObject))) as GameObject;
            skateObject.transform.parent = obvanorSkatePivot;
            skateObject.transform.localScale = Vector3.one;
            skateObject.transform.localPosition = Vector3.zero;
            skateObject.transform.localEulerAngles = new Vector3(90f, 0, 0);
        }
        return myColor;
    }
    static string skate;
    static string eye;
    static string mouths;
    static string bodies;
    static string neoHead;

    /// <summary>
    /// Collects every non-empty line of the named TextAsset and returns one at random. The integer
    /// Random.Range excludes its maximum, so three lines give an index of 0, 1 or 2. If the asset
    /// has no non-empty lines, the indexing throws.
    /// </summary>
    static string AssetNeo(string path){
        List<string> list = new List<string>();
        TextAsset textList = Resources.Load(path) as TextAsset;

        using (StringReader reader = new StringReader(textList.text)) {
            string item;
            do{
                item = reader.ReadLine();
                // ReadLine returns null at the end of the text. Empty lines are skipped, but lines
                // holding only spaces are kept.
                if (item != null && item.Length > 0){
                    list.Add(item);
                }
            } while (item != null);
            reader.Close();
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Reads ListHeads and ListBodies and uses one index for both lists, so line n of each list
    /// forms a pair. The index comes from the head count: with 5 heads, pos is 0 to 4, and
    /// ListBodies needs at least pos+1 lines.
    /// </summary>
    static void CombineHeadAndBody(){
        int pos=0;

        List<string> headNames = new List<string>();
        List<string> bodyNames = new List<string>();

        TextAsset textList = Resources.Load("ListHeads") as TextAsset;
        using (StringReader reader = new StringReader(textList.text)) {
            string item;
            do {
                item = reader.ReadLine();
                if (item != null && item.Length > 0) {
                    headNames.Add(item);
                }
            } while (item != null);
            reader.Close();
        }

        textList = Resources.Load("ListBodies") as TextAsset;
        using (StringReader reader = new StringReader(textList.text)) {
            string item;
            do {
                item = reader.ReadLine();
                if (item != null && item.Length > 0) {
                    bodyNames.Add(item);
                }
            } while (item != null);
            reader.Close();
        }

        pos = Random.Range(0, headNames.Count);
        neoHead = headNames[pos];
        bodies = bodyNames[pos];



    }
	
	/// <summary>
	/// Applies BodyName and ObvanorColor using the same material slots as the random path, then
	/// returns that color.
	/// </summary>
	public static Color ObvanorBody(Renderer obvanorBody){
		Texture bodyTexture = (Texture)Resources.Load("BodiesGameplay/"+BodyName,typeof(Texture));
		obvanorBody.materials[0].color = ObvanorColor;
		obvanorBody.materials[1].mainTexture = bodyTexture;
		
		return ObvanorColor;
	}
	
	/// <summary>
	/// Does nothing when Head is empty. With IsInterface, only the root object moves to layer 9;
	/// its children keep their layers.
	/// </summary>
	public static void ObvanorHead(Transform toonixhead,bool IsInterface){
		if(string.IsNullOrEmpty(Head)){
			return;
		}
		GameObject headObject = Instantiate(Resources.Load("HeadsGameplay/"+Head, typeof(GameObject)),Vector3.zero,Quaternion.identity) as GameObject;
		headObject.transform.parent = toonixhead;
		headObject.transform.localEulerAngles=new Vector3(90f,0f,0f);
		headObject.transform.localPosition=HeadsPosition;
		headObject.transform.localScale=Vector3.one;
		if(IsInterface){
			headObject.layer=9;
		}
	}
	
	/// <summary>
	/// Needs both mouth and eyes; if either is empty, no texture changes. Mouth goes to material 0
	/// and eyes to material 1.
	/// </summary>
	public static void ObvanorFace(Transform obvanorFace,bool IsInterface){
		if(string.IsNullOrEmpty(mouth) || string.IsNullOrEmpty(eyes) || obvanorFace==null){
			return;
		}
		Texture toonixmouth = (Texture)Resources.Load("Obvanor/MouthsZX/"+mouth, typeof(Texture));
		Texture toonixeyes = (Texture)Resources.Load("Obvanor/EyesZX/"+eyes, typeof(Texture));
		
		obvanorFace.renderer.materials[0].mainTexture=toonixmouth;
		obvanorFace.renderer.materials[1].mainTexture=toonixeyes;
		if(IsInterface){
			obvanorFace.gameObject.layer=9;
		}
	}
	
	/// <summary>
	/// The skate name comes from the CurrentSkate key, with a fixed default when the key is unset.
	/// Each call adds another skate child and never removes earlier ones.
	/// </summary>
	public static void ObvanorSkate(Transform obvanorSkatePivot){
		obvanorSkatePivot.transform.GetChild(0).renderer.enabled = false;
		GameObject skateObject = Instantiate(Resources.Load("Skates/"+CryptoPlayerPrefs.GetString("CurrentSkate","SkateBen10Generic"), typeof(GameObject))) as GameObject;
		skateObject.transform.parent = obvanorSkatePivot;
		skateObject.transform.localScale = Vector3.one;
		skateObject.transform.localPosition=Vector3.zero;
		skateObject.transform.localEulerAngles=new Vector3(90f,0,0);
	}

	/// <summary>
	/// Negative counts are ignored; zero is stored.
	/// </summary>
	public static void SaveTurbo(int quantity) {
		if(quantity<0){
			return;
		}
		CryptoPlayerPrefs.SetInt("PowerTurbo", quantity);
		UserInfo.TurboQuantity=quantity;
	}

	/// <summary>
	/// Same rule as SaveTurbo: negatives are skipped, and storage and UserInfo get the same value.
	/// </summary>
	public static void SaveStar(int quantity) {
		if(quantity<0){
			return;
		}
		CryptoPlayerPrefs.SetInt("PowerStar", quantity);
		UserInfo.StarsQuantity = quantity;
	}
}
