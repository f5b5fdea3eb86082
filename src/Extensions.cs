/*
 * Extension helpers for lists and sequences: UnityEngine.Random drives shuffling and picking,
 * nulls are filtered out, and Except takes its items inline. Each returns a new list or lazy
 * sequence rather than editing its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public static class Extensions
{
    public static List<T> Shuffle<T>(this List<T> _List)
    {
		// Fisher–Yates shuffle on a copy. The int form of Range excludes its maximum, so
		// randomIndex stays within i..Count-1.
		List<T> translist = new List<T>(_List);

        for (int i = 0; i < translist.Count; i++)
        {
            T temp = translist[i];
            int randomIndex = UnityEngine.Random.Range(i, translist.Count);
            translist[i] = translist[randomIndex];
            translist[randomIndex] = temp;
        }

		return translist;
    }

    public static T RandomOne<T>(this IEnumerable<T> _List)
    {
        // An empty sequence has no element 0, so ElementAt throws.
        return _List.ElementAt(UnityEngine.Random.Range(0, _List.Count()));
    }

    public static IEnumerable<T> ClearNulls<T>(this IEnumerable<T> _List)
    {
        return _List.Where((T item) => { return item != null; });
    }

    public static List<T> ClearNulls<T>(this List<T> _List)
    {
        List<T> newList = new List<T>();

        foreach(T _item in _List)
        {
            if (_item != null)
            {
                newList.Add(_item);
            }
            else
            {
                Debug.Log("NULLL");
            }
        }

        return newList;
    }

    public static IEnumerable<T> Except<T>(this IEnumerable<T> inParam, params T[] exept)
    {
        return Enumerable.Except(inParam, exept);
    }
}
