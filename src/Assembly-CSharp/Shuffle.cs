/*
 * Shuffles a list in place with the Fisher–Yates swap, using one shared random generator.
 */
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Shuffle class for IList
/// </summary>
public static class Shuffle
{
    private static System.Random random = new System.Random();

    public static void ShuffleList<E>(IList<E> list)
    {
        if (list.Count > 1)
        {
            // Each step swaps index i with a random index from 0 to i; at i = 0 the element swaps
            // with itself.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                E tmp = list[i];
                int randomIndex = random.Next(i + 1);

                //Swap elements
                list[i] = list[randomIndex];
                list[randomIndex] = tmp;
            }
        }
    }
}
