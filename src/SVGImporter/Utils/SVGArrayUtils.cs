/*
 * Helper that builds an array of a given length with every slot set to one value.
 */
using UnityEngine;

namespace SVGImporter.Utils
{
    public class SVGArrayUtils
    {
        public static T[] CreatePreinitializedArray<T>(T value, int length)
        {
            T[] arrayOfValues = new T[length];
            for (int i = 0; i < length; ++i)
            {
                // For reference types, every slot holds the same instance.
                arrayOfValues[i] = value;
            }
            return arrayOfValues;
        }
    }

}
