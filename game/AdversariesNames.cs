/*
 * Hands out adversary display names by picking keys at random from a working copy of the static
 * list, without repeats, and looks each one up through LocalizationManager. The copy is built on
 * first use and rebuilt whenever it runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdversariesNames {

    private static bool started = false;

    private static string[] ids = new string[] {
        "Valentina",
        "Mateo",
        "Benjamin",
        "Tomasin",
        "Lucia22",
        "Julian",
        "Santi",
        "Camila",
        "Camilo",
        "Federico",
        "Juan",
        "Daniel",
        "Maria",
        "Manuela",
        "Pablo07",
        "Bluejeans",
        "Frutilla",
        "Manuela",
        "Sebastian",
        "Andres",
        "JuanTennyson",
        "MateoGumball",
        "SantiWatterson",
        "Darwin",
        "Esteban",
        "Carmen",
        "Cristian",
        "RTorres"
    };

    private static List<string> idsDynamic;

    private static void Start() {
        idsDynamic = new List<string>(ids);
        started = true;
    }

    public static LocationText GetName() {
        if (!started) {
            Start();
        }
        // Once every key has been drawn, the pool is refilled from the full list, so names repeat
        // only after a whole cycle. "Manuela" is listed twice, so it can come up twice in one
        // cycle.
        if (idsDynamic.Count == 0) {
            Start();
        }
        // The integer overload leaves out the upper bound, so with all 28 keys the index is 0 to
        // 27.
        int index = Random.Range(0, idsDynamic.Count);
        string result = idsDynamic[index];
        idsDynamic.RemoveAt(index);
        return LocalizationManager.GetText(result);
    }
}
