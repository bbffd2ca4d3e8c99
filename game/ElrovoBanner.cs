/*
 * Fetches a banner description from a URL and caches good replies on disk. A failed fetch, or a
 * reply that does not start with an XML declaration, falls back to the cached copy. A Root tag
 * starts the image download, and a URL tag stores the link and enables clicking. Show and Hide set
 * canShow, which decides whether an image that arrives later appears, so they work before or after
 * loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BasicButton))]
public class ElrovoBanner : MonoBehaviour
{
    /// <summary>
    /// Part of the cache file name, so two banners sharing a value overwrite each other's cache.
    /// </summary>
    public string backupID; //id used in the backup file name
    private string url;
    private string backupPath;
    private string linkUrl;

    private BasicButton button;

    private bool canShow;

		/// <summary>
		/// Starts hidden and unclickable, with Update off until a URL tag is parsed, so a click
		/// never opens an unset link.
		/// </summary>
		private	void Awake(){
		renderer.enabled = false;
		enabled = false;
		button = GetComponent<BasicButton>();
		collider.enabled = false;
				}

		private	void Update(){
        if (button.click)
        {
            // Dims the banner to three quarters brightness as click feedback.
            renderer.material.color = Color.white*0.75f;
            EtceteraAndroid.showWebView(linkUrl);
        } 
				
	}

	public void Load (string link){
        url = link;
        backupPath = Application.persistentDataPath + "/Banner" + backupID + ".xml";
        StartCoroutine(LoadBanner());
	}

    private IEnumerator LoadBanner()
    {
        string source = string.Empty;
        using (WWW w = new WWW(url))
        {
            yield return w;
            if (w.error != null)
            {
                if (!System.IO.File.Exists(backupPath))
                {
                    yield break;
                }
                source = System.IO.File.ReadAllText(backupPath); 
            }
            else
            {
                source = w.text;
                // A reply without the XML declaration is handled like a failed fetch and never
                // replaces the cache.
                if (!source.StartsWith("<?xml"))
                {
                    if (!System.IO.File.Exists(backupPath))
                    {
                        yield break;
                    }
                    source = System.IO.File.ReadAllText(backupPath); 
                }
                else
                {
                    System.IO.File.WriteAllText(backupPath, source);
                }
            }
        }

        int index = 0;
        int endIndex = 0;

        index = StringHelper.findIndexSubString(source, "<Banner>", index, 1);
        if (index < 0)
        {
            yield break;
        }
        index += 8;
        // Reads each tag name between the next < and >; for Root and URL, the text up to the next
        // < is the value. Other tags, including closing ones, are skipped, and parsing returns at
        // /Banner or where the text ends.
        while (true)
        {
            index = StringHelper.findIndexChar(source, '<', index, 1) + 1;
            endIndex = StringHelper.findIndexChar(source, '>', index, 1);
            if (index == 0 || endIndex < 0)
            {
                yield break;
            }
            string tag = source.Substring(index, endIndex - index);
            index = endIndex + 1;

            switch (tag)
            {
                case "Root":
                    endIndex = StringHelper.findIndexChar(source, '<', index, 1);
                    if (endIndex < 0) yield break;
                    StartCoroutine(LoadImage (source.Substring(index, endIndex - index)));
                    index = endIndex;
                    break;
                case "URL":
                    endIndex = StringHelper.findIndexChar(source, '<', index, 1);
                    if (endIndex < 0) yield break;
                    linkUrl = source.Substring(index, endIndex - index);
                    index = endIndex;
                    enabled = true;
                    break;
                case "/Banner":
                    yield break;
            }
        }
    }

    private IEnumerator LoadImage(string link)
    {
        // Zero-sized placeholder; LoadImage resizes it to the downloaded image.
        Texture2D tex = new Texture2D(0, 0, TextureFormat.RGB24, false);
        using (WWW w = new WWW(link))
        {
            yield return w;
            if (w.error != null)
            {
                yield break;
            }
            tex.LoadImage(w.bytes);
        }
        renderer.material.mainTexture = tex;
        // One unit per hundred pixels, e.g. a 640x200 image gives scale 6.4 x 2.
        transform.localScale = new Vector3(tex.width * 0.01f, tex.height * 0.01f, 1f); 
        if (canShow)
        {
            renderer.enabled = true;
        }
    }

    public void Show()
    {
        canShow = true;
        // Without a texture the renderer stays off, and LoadImage turns it on when the image
        // arrives because canShow is set; the collider is enabled either way.
        if (renderer.material.mainTexture != null)
        {
            renderer.enabled = true;  
        }
        collider.enabled = true;
    }

    public void Hide()
    {
        canShow = false;
                renderer.enabled = false;
        collider.enabled = false;
    }
}
