using UnityEngine;
using System;
using System.Collections;


public class NameSelector : MonoBehaviour {

    #region Variables
    private ArrayList nameList;
    int num1, num2, num3;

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

        SimpleJSON.JSONArray names = jsonNames["names"].AsArray;

        for (int i = 0; i < names.Count; i++)
        {
            nameList.Add(names[i].Value);
        }

        ArrayList result = RandomNumbers(names.Count);

        num1 = (int)result[0];
        num2 = (int)result[1];
        num3 = (int)result[2];


        textName1.text = nameList[num1].ToString();
        textName2.text = nameList[num2].ToString();
        textName3.text = nameList[num3].ToString();
    }

    public void ChangeName(GameObject obj)
    {
        if (obj.transform.parent.name.Equals("Selectors1"))
        {
            num1 = (obj.name.Equals("Up")) ? ++num1 : --num1;

            if (num1 < 0) num1 = 0;
            if (num1 > nameList.Count - 1) num1 = nameList.Count - 1;

            textName1.text = nameList[num1].ToString();
        }
        else if (obj.transform.parent.name.Equals("Selectors2"))
        {
            num2 = (obj.name.Equals("Up")) ? ++num2 : --num2;

            if(num2 < 0) num2 = 0;
            if(num2 > nameList.Count - 1) num2 = nameList.Count - 1;

            textName2.text = nameList[num2].ToString();
        }
        else if (obj.transform.parent.name.Equals("Selectors3"))
        {
            num3 = (obj.name.Equals("Up")) ? ++num3 : --num3;

            if(num3 < 0) num3 = 0;
            if(num3 > nameList.Count - 1) num3 = nameList.Count - 1;

            textName3.text = nameList[num3].ToString();
        }

    }

    public void Done() {
        UserInfo.userName = textName1.text + " " + textName2.text + " " + textName3.text;
		if (UserInfo.newInfo != null)
			UserInfo.newInfo.UserName = UserInfo.userName;
		PlayerPrefs.SetString("MyName",UserInfo.userName);
        NGUITools.SetActive(this.gameObject, false);
		EditionManager.instance.tutorial.Show(UITutorial.Tutorial.Play);
    }

    private static ArrayList RandomNumbers(int max)
    {
        ArrayList list = new ArrayList();
        System.Random random = new System.Random();

        int num = random.Next(0, max);
        list.Add(num);

        int count = 0;

        do
        {
            num = random.Next(0, max);


            if (!list.Contains(num))
            {
                list.Add(num);
                count++;
            }

        } while (count < 2);


        return list;
    }

    private string CodeLanguage()
    {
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
