/*
 * Looks up objects by name through Resources.FindObjectsOfTypeAll. That call also returns inactive
 * objects and loaded assets such as prefabs, so matches are not limited to the open scene.
 */
using UnityEngine;


public class Helpers
{
    public static Object Find(string name, System.Type type)
    {
        Object[] list = Resources.FindObjectsOfTypeAll(type);

        foreach (Object item in list)
        {
            if (item.name == name)
            {
                // The first exact match wins. When several objects share a name, which one comes
                // back depends on the order of the returned array.
                return item;
            }
        }

        return null;
    }

    public static GameObject Find(string name)
    {
        Object[] list = Resources.FindObjectsOfTypeAll(typeof(GameObject));


        foreach (Object item in list)
        {
            if (item.name == name)
            {
                return item as GameObject;
            }
        }

        return null;
    }

    public static GameObject[] FindAll(string name)
    {
        Object[] list = Resources.FindObjectsOfTypeAll(typeof(GameObject));

        int num = 0;

        // A first pass counts matches to size the array and a second pass fills it. An empty name
        // matches every object, because Contains("") is true.
        foreach (Object item in list)
        {
            if (item.name.Contains(name))
            {
                num++;
            }
        }

        GameObject[] result = new GameObject[num];

        num = 0;

        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].name.Contains(name))
            {
                result[num] = list[i] as GameObject;
                num++;
            }
        }

        return result;
    }
}
