/*
 * Runs a two-step background picker. In the Package state, tapping an item in the swipe list
 * chooses a room pack; this fills roomsPalette with that pack's textures and switches to the
 * Custom state. Setup must run first: it marks the basic room as owned, removes the "Spell" child
 * from items whose stored key is nonzero, and reapplies the saved background. The return button
 * goes to the game from Package, or back to Package from Custom. The static myRoom is written by
 * selectPackage and LoadSavedRoom and read by ChangeBackground.
 */
using System;
using System.Linq;
using UnityEngine;
using Zack.ZKWCore.Cryptographer;

public class CustomRoom : MonoBehaviour
{
    private CustomState RoomState;
    public ProvisionalSwipe mySwipe;
    private static string myRoom = string.Empty;
    public BasicButton btnReturn;
    public GameObject roomsPalette;
    public static bool neoSaveMe = false;
    private Texture[] bakufuu;

    public void Setup()
    {
        mySwipe.PosisionateItems();
        Resources.UnloadUnusedAssets();
        CryptoPlayerPrefs.SetInt("PckBasicRoom", 1);
        foreach(Transform child in mySwipe.transform)
        {
            // Item names are split on '-' and the part at index 1 is the stored key; a name
            // without a dash would throw here.
            string[] processName = child.name.Split('-');
            int hiddenItem = CryptoPlayerPrefs.GetInt(processName[1], 0);
            if(!hiddenItem.Equals(0))
            {
                Destroy(child.FindChild("Spell").gameObject);
            }
        }
        roomsPalette.SetActive(false);
        neoSaveMe = false;
        LoadSavedRoom();
    }

    void Update()
    {
        if (RoomState == CustomState.Package)
        {
            // While neoSaveMe is set, both package taps and the return button are ignored.
            if (neoSaveMe) { return; }
            foreach (Transform child in mySwipe.transform)
            {
                if (rayImpact(child.collider))
                {
                    string[] processName = child.name.Split('-');                    
                    selectPackage(processName[1]);
                }

            }
            if (btnReturn.state == BasicButton.State.EndPress && Mouse.GetTouch.distPosMag < 30)
            {
                EditionManager.instance.goToGame();
                // Resetting the state to Normal keeps the same EndPress from being handled again
                // on the next frame.
                btnReturn.state = BasicButton.State.Normal;
            }
        }
        else if (RoomState == CustomState.Custom)
        {
            if (btnReturn.state == BasicButton.State.EndPress && Mouse.GetTouch.distPosMag < 30)
            {
                returnToPackage();
                btnReturn.state = BasicButton.State.Normal;
            }
        }
    }

    private void returnToPackage()
    {
        RoomState = CustomState.Package;
        roomsPalette.SetActive(false);
        mySwipe.gameObject.SetActive(true);
    }

    public void selectPackage(string package)
    {
        myRoom = package + "Room";
        CryptoPlayerPrefs.SetString("PckRoom", myRoom);
        RoomState = CustomState.Custom;
        // Textures come from Resources "Spheres/<pack>Room" and fill palette children in order.
        // With 3 textures, children 0 to 2 get them and are shown, and the last child is then
        // shown whether or not it received one.
        Texture[] textures = Resources.LoadAll("Spheres/" + myRoom).Cast<Texture>().ToArray();
        foreach(Transform child in roomsPalette.transform)
        {
            child.gameObject.SetActive(false);
        }
        int index = 0;
        foreach(Texture tex in textures)
        {
            roomsPalette.transform.GetChild(index).renderer.material.mainTexture = tex;
            roomsPalette.transform.GetChild(index).gameObject.SetActive(true);
            index++;
        }
        roomsPalette.transform.GetChild(roomsPalette.transform.childCount - 1).gameObject.SetActive(true);
        roomsPalette.SetActive(true);
    }

    private void LoadSavedRoom()
    {   
        // The saved name has the form "<room>-<index>"; the default "PckBasicRoom-1" gives myRoom
        // "PckBasicRoom" and index 1. If no texture under Scenarios matches exactly, the
        // background is left unchanged.
        string textureName = CryptoPlayerPrefs.GetString("backgroundPath", "PckBasicRoom-1");
        Texture[] textures = Resources.LoadAll("Scenarios", typeof(Texture)).Cast<Texture>().ToArray();
        foreach (Texture t in textures)
        {
            if(t.name.Equals(textureName))
            {
                string[] nameParts = t.name.Split('-');
                myRoom = nameParts[0];
                ChangeBackground(int.Parse(nameParts[1]));
                break;
            }
        }
    }

    public static void ChangeBackground(int index)
    {
        GameSong.PlaySoundOnce(0);
        // For myRoom "PckBasicRoom" and index 2, this loads
        // "Scenarios/PckBasicRoom/PckBasicRoom-2".
        EditionManager.instance.background.material.mainTexture = Resources.Load("Scenarios/" + myRoom +"/"+myRoom + "-" + index, typeof(Texture2D)) as Texture2D;
        // Saving the loaded texture's name is what lets LoadSavedRoom find and reapply it on the
        // next Setup.
        CryptoPlayerPrefs.SetString("backgroundPath", EditionManager.instance.background.material.mainTexture.name);
    }
    
    private bool rayImpact(Collider element)
    {
        // True only on the frame the left button is released, with a small drag distance and a hit
        // on the given collider.
        if (Input.GetMouseButtonUp(0) && Mouse.GetTouch.distPosMag < 30 && Mouse.hasCollided(element))
        {
            return true;
        }
        return false;
    }

    private enum CustomState
    {
        Package  = 0,
        Custom = 1
    }
}
