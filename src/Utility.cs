/*
 * Parses comma-separated text into int or float arrays for callers such as
 * DarkletEffectsStack.Make, mapping any unparsable entry to -1 and an empty string to null.
 */
using System;

static class Utility
{
    public static void SplitArrayToInts(string str, out int[] array)
    {
        string[] str_arr = str.Split(',');
        array = new int[str_arr.Length];
        // Example: "3,x,5" gives {3,-1,5}; "" gives null, which callers must handle.
        if (str_arr.Length == 0 || str == "")
            array = null;
        else
        {
            int i = 0;
            foreach (string stri in str_arr)
            {
                int result = 0;
                if (int.TryParse(stri, out result))
                    array[i++] = result;
                else
                {
                    array[i++] = -1;
                }
            }
        }
    }

    /// <summary>
    /// Same rules as SplitArrayToInts with floats: "1.5,?" gives {1.5,-1}.
    /// </summary>
    public static void SplitArrayToFloats(string str, out float[] array)
    {
        string[] str_arr = str.Split(',');
        array = new float[str_arr.Length];
        if (str_arr.Length == 0 || str == "")
            array = null;
        else
        {
            int i = 0;
            foreach (string stri in str_arr)
            {
                float result = 0;
                if (float.TryParse(stri, out result))
                    array[i++] = result;
                else
                {
                    array[i++] = -1;
                }
            }
        }
    }
}
