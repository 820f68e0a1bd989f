/*
 * Holds the names random opponents draw from; the list is empty until Init fills it.
 */
using System.Collections.Generic;

public static class OpponentNames
{
    private static List<string> _names = new List<string>();

    public static void Init()
    {
        // A new list replaces the old one, so calling Init more than once does not add duplicates.
        _names = new List<string> { "Alex", "Max", "Leo", "Sam", "Nick", "Tom", "Ben", "Dan" };
    }

    public static int Count
    {
        get { return _names.Count; }
    }

    public static string GetNameStringByIndex(int index)
    {
        // index must lie between 0 and Count - 1; List throws ArgumentOutOfRangeException
        // otherwise.
        return _names[index];
    }
}
