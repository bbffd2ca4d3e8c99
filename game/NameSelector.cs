/*
 * Builds a three-part player name from a localized word list. Start requests the list for the
 * current language code from the web API; on error it parses the bundled Names/<code> resource
 * instead. OnSuccess fills the list from its "names" array and shows three distinct random
 * entries. ChangeName steps one slot up or down with clamping, and Done joins the three labels
 * with spaces, stores the result and opens the play tutorial. MouseUpdate is locked while this
 * object is enabled.
 */
using UnityEngine;
using System;
using System.Collections;


public class NameSelector : MonoBehaviour {

    #region Variables
    private ArrayList nameList;
    int nameIndex1, nameIndex2, nameIndex3;

    [SerializeField] private UILabel textName1;
    [SerializeField] private UILabel textName2;
    [SerializeField] private UILabel textName3;
    #endregion



    #region Unity Methods
    void Start()
    {
        StartCoroutine(Web.QUERY(Web.baseURL + "/api/config/names_users/" + CodeLanguage(), null,
            OnSuccess, (error) => {
                Debug.Log(error);
                TextAsset nameListReader = Resources.Load("Names/" + CodeLanguage()) as TextAsset;
                Debug.Log(nameListReader.text);
                OnSuccess(nameListReader.text);
            }, Web.method.GET
        ));              
    }

    void OnEnable()
    {
        MouseUpdate.Locked = true;
    }


    void OnDisable()
    {
        MouseUpdate.Locked = false;
    }
    #endregion

    
    #region Commands
    private void OnSuccess(string response)
    {
        nameList = new ArrayList();
        SimpleJSON.JSONNode jsonNames = SimpleJSON.JSON.Parse(response);

        // The response must hold a "names" array, e.g. {"names":["Red","Fast","Fox"]}, with at
        // least three entries, since RandomNumbers keeps drawing until it has three distinct
        // indices.
        SimpleJSON.JSONArray names = jsonNames["names"].AsArray;

        for (int i = 0; i < names.Count; i++)
        {
            nameList.Add(names[i].Value);
        }

        ArrayList result = RandomNumbers(names.Count);

        nameIndex1 = (int)result[0];
        nameIndex2 = (int)result[1];
        nameIndex3 = (int)result[2];


        textName1.text = nameList[nameIndex1].ToString();
        textName2.text = nameList[nameIndex2].ToString();
        textName3.text = nameList[nameIndex3].ToString();
    }

    public void ChangeName(GameObject button)
    {
        // The slot is chosen by the parent object's name, Selectors1 to Selectors3, and the
        // direction by whether the button is named Up; any other button name steps down.
        if (button.transform.parent.name.Equals("Selectors1"))
        {
            nameIndex1 = (button.name.Equals("Up")) ? ++nameIndex1 : --nameIndex1;

            // Clamping stops at the list ends instead of wrapping: with 5 names, Up at index 4
            // gives 5, which is clamped back to 4.
            if (nameIndex1 < 0) nameIndex1 = 0;
            if (nameIndex1 > nameList.Count - 1) nameIndex1 = nameList.Count - 1;

            textName1.text = nameList[nameIndex1].ToString();
        }
        else if (button.transform.parent.name.Equals("Selectors2"))
        {
            nameIndex2 = (button.name.Equals("Up")) ? ++nameIndex2 : --nameIndex2;

            if(nameIndex2 < 0) nameIndex2 = 0;
            if(nameIndex2 > nameList.Count - 1) nameIndex2 = nameList.Count - 1;

            textName2.text = nameList[nameIndex2].ToString();
        }
        else if (button.transform.parent.name.Equals("Selectors3"))
        {
            nameIndex3 = (button.name.Equals("Up")) ? ++nameIndex3 : --nameIndex3;

            if(nameIndex3 < 0) nameIndex3 = 0;
            if(nameIndex3 > nameList.Count - 1) nameIndex3 = nameList.Count - 1;

            textName3.text = nameList[nameIndex3].ToString();
        }

    }

    public void Done() {
        UserInfo.userName = textName1.text + " " + textName2.text + " " + textName3.text;
		if (UserInfo.newInfo != null)
			UserInfo.newInfo.UserName = UserInfo.userName;
		// Saved under the MyName key, and also copied into UserInfo.newInfo when that exists.
		PlayerPrefs.SetString("MyName",UserInfo.userName);
        NGUITools.SetActive(this.gameObject, false);
		EditionManager.instance.tutorial.Show(UITutorial.Tutorial.Play);
    }

    /// <summary>
    /// Returns three distinct indices in 0..max-1: the first draw is kept, and later draws are
    /// added only when new, until two more have been added.
    /// </summary>
    private static ArrayList RandomNumbers(int max)
    {
        ArrayList list = new ArrayList();
        System.Random random = new System.Random();

        int number = random.Next(0, max);
        list.Add(number);

        int count = 0;

        do
        {
            number = random.Next(0, max);


            if (!list.Contains(number))
            {
                list.Add(number);
                count++;
            }

        } while (count < 2);


        return list;
    }

    private string CodeLanguage()
    {
        // Each code names both the API path and the resource file; Arabic and any unlisted
        // language use en.
        string name = "en";

        switch (LocalizationManager.Language)
        {
            case SystemLanguage.Spanish:
                name = "es";
                break;
            case SystemLanguage.English:
                name = "en";
                break;
            case SystemLanguage.Portuguese:
                name = "pt";
                break;
            case SystemLanguage.French:
                name = "fr";
                break;
            case SystemLanguage.Italian:
                name = "it";
                break;
            case SystemLanguage.Russian:
                name = "ru";
                break;
            case SystemLanguage.Turkish:
                name = "tr";
                break;
            default:
                name = "en";
                break;
        }

        return name;
    }
    #endregion
}
