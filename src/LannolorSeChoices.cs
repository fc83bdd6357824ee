/*
 * Holds the allowed values of a property as an ArrayList. Each constructor copies the given array
 * in order and, when isSorted is true, sorts the copy with ArrayList.Sort's default comparison, so
 * 3.5, 1.0, 2.0 becomes 1.0, 2.0, 3.5. Items returns this instance itself, so changes made through
 * it change this list.
 */
using System;
using System.Collections;

namespace LANNOLOR.SetupEditorEx.Gui
{
    [Serializable]
    public class LannolorSeChoices : ArrayList
    {
        public LannolorSeChoices(ArrayList array, bool isSorted)
        {
            base.AddRange(array);
            if (isSorted)
            {
                base.Sort();
            }
        }

        public LannolorSeChoices(ArrayList array)
        {
            base.AddRange(array);
        }

        public LannolorSeChoices(string[] array, bool isSorted)
        {
            base.AddRange(array);
            if (isSorted)
            {
                base.Sort();
            }
        }

        public LannolorSeChoices(string[] array)
        {
            base.AddRange(array);
        }

        public LannolorSeChoices(int[] array, bool isSorted)
        {
            base.AddRange(array);
            if (isSorted)
            {
                base.Sort();
            }
        }

        public LannolorSeChoices(int[] array)
        {
            base.AddRange(array);
        }

        public LannolorSeChoices(double[] array, bool isSorted)
        {
            base.AddRange(array);
            if (isSorted)
            {
                base.Sort();
            }
        }

        public LannolorSeChoices(double[] array)
        {
            base.AddRange(array);
        }

        public LannolorSeChoices(object[] array, bool isSorted)
        {
            base.AddRange(array);
            if (isSorted)
            {
                base.Sort();
            }
        }

        public LannolorSeChoices(object[] array)
        {
            base.AddRange(array);
        }

        /// <summary>
        /// Elements are added one at a time in enumeration order; this overload never sorts.
        /// </summary>
        public LannolorSeChoices(IEnumerable enumable)
        {
            IEnumerator enumerator = enumable.GetEnumerator();
            while (enumerator.MoveNext()) 
            {
                Add(enumerator.Current);
            }
        }

        public ArrayList Items
        {
            get
            {
                return this;
            }
        }
    } //End of Class
} //End of Namespace
