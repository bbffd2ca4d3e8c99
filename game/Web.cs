/*
 * Coroutine helper that sends a form or query-string request with a Basic Authorization header,
 * retrying up to five times and showing the Loading indicator while it runs. Callers start QUERY
 * with StartCoroutine and get the response text or the last error through the callbacks. The
 * component keeps one instance alive across scene loads and destroys later copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class Web : MonoBehaviour
{

    private static Web web;
    public enum method { POST, GET }
    public static string baseURL = "https://game-api.example/tournament_emea/web";
    public static string credentials = System.Environment.GetEnvironmentVariable("API_CREDENTIALS") ?? string.Empty;

    void Awake()
    {
        if (web == null)
        {
            web = this;
            DontDestroyOnLoad(web);
        }
        else Destroy(gameObject);

    }

    public static IEnumerator QUERY(string url, Hashtable parameters, System.Action<string> onSuccess, System.Action<string> onError, System.Enum currentMethod)
    {
        WWWForm form = new WWWForm();
        form.AddField(string.Empty, string.Empty);

        if (parameters != null)
        {
            ArrayList keys = new ArrayList();
            ArrayList values = new ArrayList();

            // Keys and values are copied in two passes. A Hashtable enumerates both in the same
            // order, so index i pairs each key with its value.
            foreach (object key in parameters.Keys)
            {
                keys.Add(key);
            }
            foreach (object value in parameters.Values)
            {
                values.Add(value);
            }
            if (currentMethod.Equals(method.POST))
                for (int i = 0; i < parameters.Count; i++)
                {
                    form.AddField(keys[i].ToString(), values[i].ToString());
                }
            else if (currentMethod.Equals(method.GET))
            {
                StringBuilder str = new StringBuilder();
                str.Append(url + "?");
                for (int i = 0; i < parameters.Count; i++)
                {
                    // Each value is URL-escaped and a trailing & is left; for example, deviceId "a
                    // b" gives url?deviceId=a%20b&.
                    str.Append(keys[i].ToString() + "=" + System.Uri.EscapeDataString(values[i].ToString()) + "&");
                }
                url = (str.ToString());
            }
        }
        Hashtable headers = form.headers;
        // GET passes no body, so WWW issues a GET; POST sends the form bytes.
        byte[] rawData = currentMethod.Equals(method.GET) ? null : form.data;

        headers["Authorization"] = "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(credentials));
        WWW www = null;


        int tries = 5;

        Loading.Show(true);

        while (tries > 0)
        {
            yield return www = new WWW(url, rawData, headers);

            if (www.error != null)
            {
                tries--;
                // onError fires only after the fifth failure; earlier failures retry at once.
                if (onError != null && tries == 0)
                {
                    Loading.Show(false);
                    onError(www.error.ToString());
                }



                Debug.Log("Error consult: " + www.error);
            }
            else
            {
                tries = 0;
                Loading.Show(false);
                if (onSuccess != null) onSuccess(www.text);

                Debug.Log(www.responseHeaders["STATUS"].ToString());
            }

        }
        Loading.Show(false);
    }
}
