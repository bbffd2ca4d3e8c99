/*
 * Loads the BI text resource once, keeps its first line in a static field, and reports whether the
 * given string equals that cached line.
 */
using UnityEngine;
using System.IO;

public class BIReader 
{
    private static string bundle=null ;
    public static bool IsBI(string bi )
    {
        if (string.IsNullOrEmpty(bundle)) {
            TextAsset ta = Resources.Load("BI")as TextAsset;
            using (StringReader reader = new StringReader(ta.text)) {
                bundle = reader.ReadLine();
                reader.Close ();
            }
            
        }

        return bi == bundle;
      
    }
}
