/*
 * Drives a character customization screen with two modes. First the player taps a package box,
 * buying it through a purchase dialog if it is locked. Then the player taps the eyes, mouth, body
 * or head colliders to cycle through that package's parts. Every change is applied to a second
 * copy of the model (the fields ending in 2) and saved with CryptoPlayerPrefs under keys that
 * FillCustomParts and LoadPreviousCustom read back. Setup must run first, because it caches the
 * colliders that OnEnable and Update use, loads the part lists and restores the saved look. Update
 * reacts only when a press ends, and routes by ObvanorState, which changeCustomObvanor and
 * changeToPackageSelect switch between.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CustomObvanor : MonoBehaviour
{
    /// <summary>
    /// Package shows the list of package boxes; Custom lets taps on the model cycle its parts.
    /// </summary>
    private enum CustomState
    {
        Package,
        Custom
    }

    /// <summary>
    /// Mix replaces Body and Head while a package other than PckBasic is selected, and changes both
    /// at once.
    /// </summary>
    public enum PartCustom
    {
        Head,
        Mouth,
        Eyes,
        Body,
        Mix
    }

    private CustomState ObvanorState;

    public LivingColours colorSelector;

    public ProvisionalSwipe listSwipe;

    public BasicButton btnReturn;

    public GameObject indicators;

    /// <summary>
    /// Paired by position with the children of packageList in both Setup and Update, so the array
    /// and the boxes must have the same order, and there must be at least as many boxes as entries.
    /// </summary>
    [SerializeField]
    private UserInfo.Item[] Packages = new UserInfo.Item[6];

    public GameObject roomsPalette;

    public Renderer body;

    public Renderer body2;

    public Transform headPivot;

    public Transform headPivot2;

    public Transform Eyes;

    public Transform Eyes2;

    public Transform Mouth;

    public Transform Mouth2;

    public Transform waist;

    public Transform waist2;

    public Transform Hand;

    public Transform Hand2;

    public Transform packageList;

    private Collider collMouth;

    private Collider collEyes;

    private Collider collHead;

    private Collider collBody;

    /// <summary>
    /// For mouth and eyes the index holds the part now shown, because CustomizedPart advances
    /// before using it. For body and head it holds the next one to show, because CustomizedPart
    /// uses it and then advances.
    /// </summary>
    private int indexMouth = 1;

    /// <summary>
    /// One position shared by heads and bodiesTexture in a special package, so the head and the
    /// body at that position are applied together.
    /// </summary>
    private int indexMix;

    private int indexEyes = 1;

    private int indexHead = 1;

    private int indexBodies = 1;

    private GameObject ActualEye;

    private GameObject ActualEye2;

    private GameObject ActualMouth;

    private GameObject ActualMouth2;

    private List<Texture> bodiesTexture = new List<Texture>();

    private List<GameObject> heads = new List<GameObject>();

    private string packageSelected = string.Empty;

    /// <summary>
    /// Static, so it is shared by every instance; FillCustomParts sets it true for any package id
    /// other than PckBasic.
    /// </summary>
    private static bool specialPack;

    private int packageIndex;

    /// <summary>
    /// Hold the box and package offered for purchase, for OnUnlockedPack to use when ItemPurchase
    /// calls it back.
    /// </summary>
    private Transform _PackBox;

    private UserInfo.Item _Pack;

    public void Setup()
    {
        CryptoPlayerPrefs.SetInt("PckBasic", 1);
        collMouth = Mouth.collider;
        collEyes = Eyes.collider;
        collHead = headPivot.collider;
        collBody = body.collider;
        // The colliders start off here; OnEnable turns them on.
        collMouth.enabled = false;
        collEyes.enabled = false;
        collHead.enabled = false;
        collBody.enabled = false;
        // The return button steps back one level: from the package list it goes to the game, and
        // from part editing it goes back to the package list.
        btnReturn.onClick += () =>
        {
            if (ObvanorState.Equals(CustomState.Package))
            {
                EditionManager.instance.goToGame();
                return;
            }
            changeToPackageSelect();
        };
        int num = 0;
        UserInfo.Item[] packages = Packages;
        foreach (UserInfo.Item item in packages)
        {
            // A price of zero or less counts as unlocked, and the flag is written to the element
            // of Packages itself.
            if (item.price <= 0)
            {
                item.unlocked = true;
            }
            if (item.unlocked)
            {
                // An unlocked box loses its Spell child, which holds the price text; a locked box
                // shows its price in that child.
                Object.Destroy(packageList.GetChild(num).FindChild("Spell").gameObject);
            }
            else
            {
                packageList.GetChild(num).FindChild("Spell").FindChild("txPriceItem").GetComponent<TextMesh>().text = item.price.ToString();
            }
            num++;
        }
        // Order matters: LoadPreviousCustom searches the lists that FillCustomParts has just
        // loaded.
        FillCustomParts();
        LoadPreviousCustom();
    }

    private void FillCustomParts()
    {
        packageSelected = CryptoPlayerPrefs.GetString("PckObvanor", "PckBasic");
        heads.Clear();
        bodiesTexture.Clear();
        // Parts come from Resources folders named after the package id, for example
        // Obvanor/PckBasic/Bodies and Obvanor/PckBasic/Heads.
        bodiesTexture = Resources.LoadAll<Texture>("Obvanor/" + packageSelected + "/Bodies").Cast<Texture>().ToList();
        heads = Resources.LoadAll<GameObject>("Obvanor/" + packageSelected + "/Heads").Cast<GameObject>().ToList();
        // The basic package leaves indexMix untouched, because Mix is never used there.
        if (packageSelected.Equals("PckBasic"))
        {
            specialPack = false;
            return;
        }
        specialPack = true;
        // Starts Mix cycling at the saved head: with heads [A, B, C] and MyHead B, indexMix is 1.
        // If nothing matches, the loop ends with index equal to heads.Count and indexMix is reset
        // to 0.
        int index = 0;
        foreach (GameObject head in heads)
        {
            if (head.name.Equals(CryptoPlayerPrefs.GetString("MyHead", "6-DefaultHead")))
            {
                indexMix = index;
                break;
            }
            index++;
        }
        if (index >= heads.Count)
        {
            indexMix = 0;
        }
    }

    /// <summary>
    /// Each time the screen is shown it starts at the package list. The colliders are used here
    /// without a check, so Setup must have cached them before the component is enabled.
    /// </summary>
    private void OnEnable()
    {
        ObvanorState = CustomState.Package;
        collMouth.enabled = true;
        collEyes.enabled = true;
        collHead.enabled = true;
        collBody.enabled = true;
    }

    private void OnDisable()
    {
        // Each collider is checked first, because this can run before Setup has cached them.
        if (collBody)
        {
            collBody.enabled = false;
        }
        if (collMouth)
        {
            collMouth.enabled = false;
        }
        if (collEyes)
        {
            collEyes.enabled = false;
        }
        if (collHead)
        {
            collHead.enabled = false;
        }
    }

    /// <summary>
    /// Restores the saved colour, eyes, mouth, body texture and head onto both models, and sets the
    /// cycle indexes so that the next tap continues from the saved choice.
    /// </summary>
    private void LoadPreviousCustom()
    {
        string headName = CryptoPlayerPrefs.GetString("MyHead", "6-DefaultHead");
        string eyesName = CryptoPlayerPrefs.GetString("MyEyes", "Eye1");
        string mouthName = CryptoPlayerPrefs.GetString("MyMouth", "Mouth1");
        string bodyName = CryptoPlayerPrefs.GetString("MyBody", "10-TX_standard_NoFace");
        // Missing colour keys default to 1, which gives white; the colour goes on the first
        // material slot, while body textures go on slot 1.
        Color color = default(Color);
        color.r = CryptoPlayerPrefs.GetFloat("r", 1f);
        color.g = CryptoPlayerPrefs.GetFloat("g", 1f);
        color.b = CryptoPlayerPrefs.GetFloat("b", 1f);
        body.material.color = color;
        body2.material.color = color;
        GD.ObvanorColor = color;
        int index = 0;
        // Parts are matched by name, and the twin is the child at the same position under Eyes2 or
        // Mouth2, so both hierarchies must list parts in the same order. If no name matches,
        // ActualEye stays unset.
        foreach (Transform eye in Eyes)
        {
            if (eye.name.Equals(eyesName))
            {
                ActualEye = eye.gameObject;
                ActualEye2 = Eyes2.GetChild(index).gameObject;
                ActualEye.SetActive(true);
                ActualEye2.SetActive(true);
                GD.eyes = ActualEye.renderer.material.mainTexture.name;
                indexEyes = index;
                break;
            }
            index++;
        }
        index = 0;
        foreach (Transform mouth in Mouth)
        {
            if (mouth.name.Equals(mouthName))
            {
                ActualMouth = mouth.gameObject;
                ActualMouth2 = Mouth2.GetChild(index).gameObject;
                ActualMouth.SetActive(true);
                ActualMouth2.SetActive(true);
                GD.mouth = ActualMouth.renderer.material.mainTexture.name;
                indexMouth = index;
                break;
            }
            index++;
        }
        index = 0;
        // index is incremented before the comparison, so indexBodies ends one past the match and
        // wraps to 0 at the end. With 5 textures and the saved one at position 4, index is 5,
        // which equals Count, so it becomes 0. The first Body tap then shows the next texture.
        foreach (Texture bodyTexture in bodiesTexture)
        {
            index++;
            if (bodyTexture.name.Equals(bodyName))
            {
                body.materials[1].mainTexture = bodyTexture;
                body2.materials[1].mainTexture = bodyTexture;
                indexBodies = index;
                GD.BodyName = bodyTexture.name;
                if (indexBodies.Equals(bodiesTexture.Count))
                {
                    indexBodies = 0;
                }
            }
        }
        index = 0;
        foreach (GameObject head in heads)
        {
            // Also one-based, so indexHead ends one past the matching head and wraps to 0 after
            // the last one.
            index++;
            if (!head.name.Equals(headName))
            {
                continue;
            }
            // Removes the old head and accessories. Hand keeps its first child, and only the child
            // at position 1 is removed; here the waist accessory is looked for at position 3.
            if (headPivot.childCount > 0)
            {
                Object.Destroy(headPivot.GetChild(0).gameObject);
                Object.Destroy(headPivot2.GetChild(0).gameObject);
            }
            if (Hand.childCount > 1)
            {
                Object.Destroy(Hand.GetChild(1).gameObject);
                Object.Destroy(Hand2.GetChild(1).gameObject);
            }
            if (waist.childCount > 3)
            {
                Object.Destroy(waist.GetChild(3).gameObject);
                Object.Destroy(waist2.GetChild(3).gameObject);
            }
            // Each head is instantiated once per model and reset to zero position and rotation
            // under its pivot.
            GameObject newHead = Object.Instantiate(head, Vector3.zero, Quaternion.identity) as GameObject;
            GD.Head = head.name;
            newHead.transform.parent = headPivot;
            newHead.transform.localPosition = Vector3.zero;
            newHead.transform.localEulerAngles = Vector3.zero;
            GameObject newHead2 = Object.Instantiate(head, Vector3.zero, Quaternion.identity) as GameObject;
            newHead2.transform.parent = headPivot2;
            newHead2.transform.localPosition = Vector3.zero;
            newHead2.transform.localEulerAngles = Vector3.zero;
            // A head prefab with exactly one child carries an accessory, which is moved off the
            // head. A child with the hand name goes under Hand with a fixed local rotation. Any
            // other child goes under waist with a world rotation of (-90, 0, 0).
            if (newHead.transform.childCount > 0 && newHead.transform.childCount < 2)
            {
                Transform child = newHead.transform.GetChild(0);
                Transform child2 = newHead2.transform.GetChild(0);
                if (child.name.Equals("omnitrix"))
                {
                    if (Hand.childCount > 1)
                    {
                        Object.Destroy(Hand.GetChild(1).gameObject);
                        Object.Destroy(Hand2.GetChild(1).gameObject);
                    }
                    child.parent = Hand;
                    child.localPosition = Vector3.zero;
                    child.localEulerAngles = new Vector3(336.4297f, 270.9454f, 268.1622f);
                    child2.parent = Hand2;
                    child2.localPosition = Vector3.zero;
                    child2.localEulerAngles = new Vector3(336.4297f, 270.9454f, 268.1622f);
                }
                else
                {
                    child.parent = waist;
                    child.localPosition = Vector3.zero;
                    child.eulerAngles = Vector3.left * 90f;
                    child2.parent = waist2;
                    child2.localPosition = Vector3.zero;
                    child2.eulerAngles = Vector3.left * 90f;
                }
            }
            indexHead = index;
            if (indexHead == heads.Count)
            {
                indexHead = 0;
            }
            break;
        }
    }

    private void Update()
    {
        // Acts only on the frame in which a press ends.
        if (Mouse.State != Mouse.States.endPress)
        {
            return;
        }
        if (ObvanorState.Equals(CustomState.Package))
        {
            packageIndex = 0;
            // packageIndex counts the boxes in order, so the box that was hit is paired with the
            // Packages entry at the same position, and that entry's id is sent as a design event.
            foreach (Transform item in packageList)
            {
                if (rayImpact(item.collider))
                {
                    changeCustomObvanor(item, Packages[packageIndex]);
                    GA.API.Design.NewEvent("Home:Customization:" + Packages[packageIndex].id);
                    break;
                }
                packageIndex++;
            }
        }
        else if (ObvanorState.Equals(CustomState.Custom))
        {
            // If more than one test passes, the first in this order wins: eyes, then mouth, then
            // body, then head.
            if (rayImpact(collEyes))
            {
                CustomizedPart(PartCustom.Eyes);
            }
            else if (rayImpact(collMouth))
            {
                CustomizedPart(PartCustom.Mouth);
            }
            else if (rayImpact(collBody))
            {
                // In a special package, body and head taps both go to Mix.
                if (specialPack)
                {
                    CustomizedPart(PartCustom.Mix);
                }
                else
                {
                    CustomizedPart(PartCustom.Body);
                }
            }
            else if (rayImpact(collHead))
            {
                if (specialPack)
                {
                    CustomizedPart(PartCustom.Mix);
                }
                else
                {
                    CustomizedPart(PartCustom.Head);
                }
            }
        }
    }

    /// <summary>
    /// Puts back the head with this name from the current heads list, and saves it as both MyHead
    /// and MyUniqueHead; the body is not changed. indexHead is set to the match and then advanced,
    /// so it ends one past it. For example, a match at 2 of 3 heads becomes 3, which wraps to 0.
    /// </summary>
    private void restartOldHead(string oldHead)
    {
        GameObject newHead = null;
        GameObject newHead2 = null;
        int index = 0;
        foreach (GameObject head in heads)
        {
            if (head.name.Equals(oldHead))
            {
                newHead = Object.Instantiate(head, Vector3.zero, Quaternion.identity) as GameObject;
                newHead2 = Object.Instantiate(head, Vector3.zero, Quaternion.identity) as GameObject;
                indexHead = index;
                break;
            }
            index++;
        }
        if (newHead == null)
        {
            // An unknown name leaves the current head in place.
            return;
        }
        if (headPivot.childCount > 0)
        {
            Object.Destroy(headPivot.GetChild(0).gameObject);
            Object.Destroy(headPivot2.GetChild(0).gameObject);
        }
        if (Hand.childCount > 1)
        {
            Object.Destroy(Hand.GetChild(1).gameObject);
            Object.Destroy(Hand2.GetChild(1).gameObject);
        }
        if (waist.childCount > 0)
        {
            Object.Destroy(waist.GetChild(0).gameObject);
            Object.Destroy(waist2.GetChild(0).gameObject);
        }
        newHead.transform.parent = headPivot;
        newHead.transform.localPosition = Vector3.zero;
        newHead.transform.localEulerAngles = Vector3.zero;
        newHead2.transform.parent = headPivot2;
        newHead2.transform.localPosition = Vector3.zero;
        newHead2.transform.localEulerAngles = Vector3.zero;
        CryptoPlayerPrefs.SetString("MyHead", oldHead);
        CryptoPlayerPrefs.SetString("MyUniqueHead", oldHead);
        indexHead++;
        if (indexHead == heads.Count)
        {
            indexHead = 0;
        }
    }

    /// <summary>
    /// Puts back the body texture with this name on both models and saves it under MyBody and
    /// MyUniqueBody. indexBodies ends one past the match and wraps to 0; nothing changes if the
    /// name is not found.
    /// </summary>
    private void restoreOldBody(string oldBody)
    {
        Texture texture = null;
        int index = 0;
        foreach (Texture bodyTexture in bodiesTexture)
        {
            if (bodyTexture.name.Equals(oldBody))
            {
                texture = bodyTexture;
                indexBodies = index;
                break;
            }
            index++;
        }
        if (texture == null)
        {
            return;
        }
        body.materials[1].mainTexture = texture;
        body2.materials[1].mainTexture = texture;
        CryptoPlayerPrefs.SetString("MyBody", texture.name);
        CryptoPlayerPrefs.SetString("MyUniqueBody", texture.name);
        indexBodies++;
        if (indexBodies.Equals(bodiesTexture.Count))
        {
            indexBodies = 0;
        }
    }

    /// <summary>
    /// Applies the next option for one part to both models, saves it and advances that part's
    /// index. Every call first plays sound 0.
    /// </summary>
    public void CustomizedPart(PartCustom part)
    {
        GameSong.PlaySoundOnce(0);
        switch (part)
        {
            case PartCustom.Body:
                // Uses the index, then advances it: with 4 textures and indexBodies 3, texture 3
                // is shown and the index wraps to 0.
                body.materials[1].mainTexture = bodiesTexture[indexBodies];
                body2.materials[1].mainTexture = bodiesTexture[indexBodies];
                CryptoPlayerPrefs.SetString("MyBody", bodiesTexture[indexBodies].name);
                CryptoPlayerPrefs.SetString("MyUniqueBody", bodiesTexture[indexBodies].name);
                GD.BodyName = bodiesTexture[indexBodies].name;
                indexBodies++;
                if (indexBodies.Equals(bodiesTexture.Count))
                {
                    indexBodies = 0;
                }
                // Mix writes MyHead but never MyUniqueHead, so after a Mix the two can differ;
                // picking a body then puts back the head stored in MyUniqueHead.
                if (!CryptoPlayerPrefs.GetString("MyHead").Equals(CryptoPlayerPrefs.GetString("MyUniqueHead")))
                {
                    restartOldHead(CryptoPlayerPrefs.GetString("MyUniqueHead", "10-PapaNoel_Obvanor"));
                }
                break;
            case PartCustom.Head:
                // Here the waist accessory is removed at position 0, and the new head's accessory
                // is placed by the same rule as in LoadPreviousCustom.
                if (headPivot.childCount > 0)
                {
                    Object.Destroy(headPivot.GetChild(0).gameObject);
                    Object.Destroy(headPivot2.GetChild(0).gameObject);
                }
                if (Hand.childCount > 1)
                {
                    Object.Destroy(Hand.GetChild(1).gameObject);
                    Object.Destroy(Hand2.GetChild(1).gameObject);
                }
                if (waist.childCount > 0)
                {
                    Object.Destroy(waist.GetChild(0).gameObject);
                    Object.Destroy(waist2.GetChild(0).gameObject);
                }
                GameObject newHead = Object.Instantiate(heads[indexHead], Vector3.zero, Quaternion.identity) as GameObject;
                GameObject newHead2 = Object.Instantiate(heads[indexHead], Vector3.zero, Quaternion.identity) as GameObject;
                GD.Head = heads[indexHead].name;
                newHead.transform.parent = headPivot;
                newHead.transform.localPosition = Vector3.zero;
                newHead.transform.localEulerAngles = Vector3.zero;
                newHead2.transform.parent = headPivot2;
                newHead2.transform.localPosition = Vector3.zero;
                newHead2.transform.localEulerAngles = Vector3.zero;
                if (newHead.transform.childCount > 0 && newHead.transform.childCount < 2)
                {
                    Transform child = newHead.transform.GetChild(0);
                    Transform child2 = newHead2.transform.GetChild(0);
                    if (child.name.Equals("omnitrix"))
                    {
                        if (Hand.childCount > 1)
                        {
                            Object.Destroy(Hand.GetChild(1).gameObject);
                            Object.Destroy(Hand2.GetChild(1).gameObject);
                        }
                        child.parent = Hand;
                        child.localPosition = Vector3.zero;
                        child.localEulerAngles = new Vector3(336.4297f, 270.9454f, 268.1622f);
                        child2.parent = Hand2;
                        child2.localPosition = Vector3.zero;
                        child2.localEulerAngles = new Vector3(336.4297f, 270.9454f, 268.1622f);
                    }
                    else
                    {
                        child.parent = waist;
                        child.localPosition = Vector3.zero;
                        child.eulerAngles = Vector3.left * 90f;
                        child2.parent = waist2;
                        child2.localPosition = Vector3.zero;
                        child2.eulerAngles = Vector3.left * 90f;
                    }
                }
                CryptoPlayerPrefs.SetString("MyHead", heads[indexHead].name);
                CryptoPlayerPrefs.SetString("MyUniqueHead", heads[indexHead].name);
                indexHead++;
                if (indexHead == heads.Count)
                {
                    indexHead = 0;
                }
                // The body counterpart of the head check in the Body case: it puts back the body
                // stored in MyUniqueBody if a Mix left MyBody different.
                if (!CryptoPlayerPrefs.GetString("MyBody").Equals(CryptoPlayerPrefs.GetString("MyUniqueBody")))
                {
                    restoreOldBody(CryptoPlayerPrefs.GetString("MyUniqueBody", "9-PapaNoel"));
                }
                break;
            case PartCustom.Mouth:
                // Advances before use: with 3 mouths and indexMouth 2, it becomes 3, which wraps
                // to 0, and the old mouth is hidden before child 0 is shown.
                indexMouth++;
                if (indexMouth == Mouth.childCount)
                {
                    indexMouth = 0;
                }
                ActualMouth.SetActive(false);
                ActualMouth2.SetActive(false);
                ActualMouth = Mouth.GetChild(indexMouth).gameObject;
                ActualMouth2 = Mouth2.GetChild(indexMouth).gameObject;
                ActualMouth.SetActive(true);
                ActualMouth2.SetActive(true);
                GD.mouth = ActualMouth.renderer.material.mainTexture.name;
                CryptoPlayerPrefs.SetString("MyMouth", ActualMouth.name);
                break;
            case PartCustom.Eyes:
                // Advances and wraps the same way over the children of Eyes, and shows the twin at
                // the same position under Eyes2.
                indexEyes++;
                if (indexEyes == Eyes.childCount)
                {
                    indexEyes = 0;
                }
                ActualEye.SetActive(false);
                ActualEye2.SetActive(false);
                ActualEye = Eyes.GetChild(indexEyes).gameObject;
                ActualEye2 = Eyes2.GetChild(indexEyes).gameObject;
                ActualEye.SetActive(true);
                ActualEye2.SetActive(true);
                Eyes2.GetChild(indexEyes).gameObject.SetActive(true);
                GD.eyes = ActualEye.renderer.material.mainTexture.name;
                CryptoPlayerPrefs.SetString("MyEyes", ActualEye.name);
                break;
            case PartCustom.Mix:
                // Body and head are taken from the same position indexMix, which runs up to
                // heads.Count - 1, so a special package needs at least as many body textures as
                // heads. Only MyHead and MyBody are saved, not the MyUnique keys.
                body.materials[1].mainTexture = bodiesTexture[indexMix];
                body2.materials[1].mainTexture = bodiesTexture[indexMix];
                CryptoPlayerPrefs.SetString("MyBody", bodiesTexture[indexMix].name);
                GD.BodyName = bodiesTexture[indexMix].name;
                if (headPivot.childCount > 0)
                {
                    Object.Destroy(headPivot.GetChild(0).gameObject);
                    Object.Destroy(headPivot2.GetChild(0).gameObject);
                }
                if (Hand.childCount > 1)
                {
                    Object.Destroy(Hand.GetChild(1).gameObject);
                    Object.Destroy(Hand2.GetChild(1).gameObject);
                }
                if (waist.childCount > 0)
                {
                    Object.Destroy(waist.GetChild(0).gameObject);
                    Object.Destroy(waist2.GetChild(0).gameObject);
                }
                GameObject mixHead = Object.Instantiate(heads[indexMix], Vector3.zero, Quaternion.identity) as GameObject;
                GameObject mixHead2 = Object.Instantiate(heads[indexMix], Vector3.zero, Quaternion.identity) as GameObject;
                GD.Head = heads[indexMix].name;
                mixHead.transform.parent = headPivot;
                mixHead.transform.localPosition = Vector3.zero;
                mixHead.transform.localEulerAngles = Vector3.zero;
                mixHead2.transform.parent = headPivot2;
                mixHead2.transform.localPosition = Vector3.zero;
                mixHead2.transform.localEulerAngles = Vector3.zero;
                if (mixHead.transform.childCount > 0 && mixHead.transform.childCount < 2)
                {
                    Transform mixChild = mixHead.transform.GetChild(0);
                    Transform mixChild2 = mixHead2.transform.GetChild(0);
                    if (mixChild.name.Equals("omnitrix"))
                    {
                        if (Hand.childCount > 1)
                        {
                            Object.Destroy(Hand.GetChild(1).gameObject);
                            Object.Destroy(Hand2.GetChild(1).gameObject);
                        }
                        mixChild.parent = Hand;
                        mixChild.localPosition = Vector3.zero;
                        mixChild.localEulerAngles = new Vector3(336.4297f, 270.9454f, 268.1622f);
                        mixChild2.parent = Hand2;
                        mixChild2.localPosition = Vector3.zero;
                        mixChild2.localEulerAngles = new Vector3(336.4297f, 270.9454f, 268.1622f);
                    }
                    else
                    {
                        mixChild.parent = waist;
                        mixChild.localPosition = Vector3.zero;
                        mixChild.eulerAngles = Vector3.left * 90f;
                        mixChild2.parent = waist2;
                        mixChild2.localPosition = Vector3.zero;
                        mixChild2.eulerAngles = Vector3.left * 90f;
                    }
                }
                CryptoPlayerPrefs.SetString("MyHead", heads[indexMix].name);
                indexMix++;
                if (indexMix == heads.Count)
                {
                    indexMix = 0;
                }
                break;
        }
    }

    /// <summary>
    /// Returns to the package list. It hides the indicators (cancelling their pending timed hide),
    /// the colour selector and the rooms palette, and re-enables this object's own collider, which
    /// changeCustomObvanor turned off.
    /// </summary>
    private void changeToPackageSelect()
    {
        ObvanorState = CustomState.Package;
        packageList.gameObject.SetActive(true);
        if (IsInvoking("unactiveIndic"))
        {
            CancelInvoke("unactiveIndic");
        }
        indicators.SetActive(false);
        if (colorSelector.gameObject.activeInHierarchy)
        {
            colorSelector.gameObject.SetActive(false);
        }
        if (roomsPalette.activeInHierarchy)
        {
            roomsPalette.SetActive(false);
        }
        base.collider.enabled = true;
    }

    /// <summary>
    /// The purchase callback. It removes the bought box's price child and retries the switch.
    /// changeCustomObvanor checks unlocked again, so _Pack must be marked unlocked by then, or the
    /// dialog opens again.
    /// </summary>
    private void OnUnlockedPack()
    {
        Object.Destroy(_PackBox.FindChild("Spell").gameObject);
        changeCustomObvanor(_PackBox, _Pack);
    }

    private void changeCustomObvanor(Transform packBox, UserInfo.Item pack)
    {
        // A locked package is kept aside and offered for purchase, and the mode does not change.
        if (!pack.unlocked)
        {
            _PackBox = packBox;
            _Pack = pack;
            ItemPurchase.Show(_Pack, OnUnlockedPack, null);
            return;
        }
        // Must come before FillCustomParts, which loads the parts for whatever package id
        // PckObvanor holds.
        CryptoPlayerPrefs.SetString("PckObvanor", pack.id);
        ObvanorState = CustomState.Custom;
        FillCustomParts();
        EditionManager.instance.customizeRoom.selectPackage(pack.id);
        roomsPalette.SetActive(true);
        packageList.gameObject.SetActive(false);
        colorSelector.gameObject.SetActive(true);
        indicators.SetActive(true);
        base.collider.enabled = false;
        // The indicators stay visible for 5 seconds; changeToPackageSelect cancels this if the
        // player leaves sooner.
        Invoke("unactiveIndic", 5f);
    }

    private void unactiveIndic()
    {
        indicators.SetActive(false);
    }

    /// <summary>
    /// True only when Mouse reports this collider as the first one hit and the touch's distPosMag
    /// is under 30.
    /// </summary>
    private bool rayImpact(Collider element)
    {
        if (Mouse.hasCollidedFirst(element) && Mouse.GetTouch.distPosMag < 30f)
        {
            return true;
        }
        return false;
    }
}
